/*
 * Keeps a record per id of daily challenge progress plus FUE step counters, in a form the
 * serialization library can save. At runtime items live in a dictionary, but the serializer only
 * sees a list. OnSerialize copies the dictionary values into that list, and OnDeserialize rebuilds
 * the dictionary from it, so they must bracket each save and load.
 */
using System.Collections.Generic;
using GameDevWare.Serialization;

[TypeSerializer(typeof(DCHistorySerializer))]
public class DailyChallengeHistory
{
	Dictionary<string, DailyChallengeHistoryItem> _items = new Dictionary<string, DailyChallengeHistoryItem>();

	[ExtendedDataMember("fue")]
	public int FUEStep { get; set; }

	[ExtendedDataMember("fuep")]
	public int FUEPlantStep { get; set; }

	[ExtendedDataMember("dc")]
	List<DailyChallengeHistoryItem> ItemsSerializationContainer { get; set; }

	public void AddFUEPlantFlag(DailyChallengeSystem.FUEsPlantStep add)
	{
		// Bit flags: OR keeps earlier steps, so adding 1 and then 4 leaves 5.
		FUEPlantStep |= (int)add;
	}

	public void UpdateDailyChallengeHistoryItem(string id, DailyChallengeType type, int m3Index, DailyChallengeState state, int endTime)
	{
		DailyChallengeHistoryItem item;
		// An existing id is updated in place rather than replaced; the type argument is stored in
		// neither case.
		if (_items.TryGetValue(id, out item))
			item.Update(m3Index, state, endTime);
		else
			_items.Add(id, new DailyChallengeHistoryItem(id, m3Index, state, endTime));
	}

	public void AddDailyChallengehistoryItem(string id, DailyChallengeType type, int m3Index, int stateCode, int endTime)
	{
		UpdateDailyChallengeHistoryItem(id, type, m3Index, (DailyChallengeState)stateCode, endTime);
	}

	public IEnumerable<DailyChallengeHistoryItem> GetItems()
	{
		return _items.Values;
	}

	public DailyChallengeHistoryItem GetItemById(string id)
	{
		// Returns null for an unknown id instead of throwing.
		if (_items.ContainsKey(id))
			return _items[id];

		return null;
	}

	public void RemoveById(string id)
	{
		_items.Remove(id);
	}

	public void OnDeserialize()
	{
		if (ItemsSerializationContainer == null)
			return;

		foreach (var item in ItemsSerializationContainer)
			_items.Add(item.Id, item);
	}

	public void OnSerialize()
	{
		if (ItemsSerializationContainer == null)
			ItemsSerializationContainer = new List<DailyChallengeHistoryItem>();

		// Cleared first so repeated saves do not accumulate copies of the same items.
		ItemsSerializationContainer.Clear();
		ItemsSerializationContainer.AddRange(_items.Values);
	}
}
