/*
 * Serialized record of one daily challenge: its id, m3 index, state, end time and a
 * LookedChallengeStartScene flag, each saved under a short key. The state is written as an int
 * through the attribute's type argument, and CurrentStateCode exposes the same int.
 */
using GameDevWare.Serialization;

[TypeSerializer(typeof(DailyChallengeHistoryItemSerializer))]
public class DailyChallengeHistoryItem
{
	/// <summary>
	/// Empty constructor lets the serializer create an instance before filling in its properties.
	/// </summary>
	public DailyChallengeHistoryItem()
	{
	}

	public DailyChallengeHistoryItem(string id, int m3Index, DailyChallengeState state, int endTime, bool m3LevelStarted = false)
	{
		Id = id;
		M3Index = m3Index;
		CurrentState = state;
		EndTime = endTime;
	}

	[ExtendedDataMember("i")]
	public string Id { get; private set; }

	[ExtendedDataMember("t")]
	public string Type { get; private set; }

	[ExtendedDataMember("m3i")]
	public int M3Index { get; set; }

	[ExtendedDataMember("s", typeof(int))]
	public DailyChallengeState CurrentState { get; set; }

	[ExtendedDataMember("et")]
	public int EndTime { get; set; }

	[ExtendedDataMember("lchss")]
	public bool LookedChallengeStartScene { get; set; }

	public int CurrentStateCode
	{
		get { return (int)CurrentState; }
	}

	/// <summary>
	/// Overwrites index, state and end time together; Id and LookedChallengeStartScene keep their
	/// values.
	/// </summary>
	public void Update(int m3I, DailyChallengeState state, int endTime, bool m3LevelStarted = false)
	{
		M3Index = m3I;
		CurrentState = state;
		EndTime = endTime;
	}
}
