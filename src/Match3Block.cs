/*
 * Saves match-3 session state: whether a level is running, its type and key, a losing-streak
 * counter, and per-type, per-promo level progress in additionalMatch3Levels. The constructor seeds
 * that list from the match-3 settings, and GetMatch3Data and SaveMatch3Data read or upsert entries
 * by the pair of type and promoType, creating missing ones at level 1 by default.
 */
using System;
using System.Collections.Generic;
using GameDevWare.Serialization;
using Match3Engine;

[TypeSerializer(typeof(ExtendedSaveItemSerializer<Match3Block>))]
public class Match3Block
{
	[ExtendedDataMember("s")]
	public bool LevelStarted { get; set; }

    [ExtendedDataMember("t", typeof(int))]
    public Match3Type CurrentMatch3Type { get; set; }

    [ExtendedDataMember("k")]
	public string CurrentMatch3Key { get; set; }

	[ExtendedDataMember("lcomp")]
	public int DefaultLevelLosingStreak { get; set; }

	[ExtendedDataMember("am3")]
	public List<AdditionalMatch3Data> additionalMatch3Levels = new List<AdditionalMatch3Data>();

    public Match3Block()
	{
		Match3Settings settings = ResourceManager.GetMatch3Settings();

		foreach (AdditionalMatch3Data match3 in settings.match3List)
		{
			// Only type is compared here, so when settings list a type twice only the first
			// entry's promoType and level are seeded.
			if (additionalMatch3Levels.Find(x => x.type == match3.type) == null)
			{
				AddMatch3Data(match3.type, match3.promoType, match3.level);
			}
		}
	}

	public void SetMatch3LevelStarted(bool value)
	{
		LevelStarted = value;
		// Passing false leaves the last recorded type and key in place.
		if (value)
		{
			Match3LevelType lvl = MonoSingleton<Match3Engine.LevelLoadController>.Instance.Match3LevelType;
			CurrentMatch3Type = lvl.match3Type;
			CurrentMatch3Key = lvl.key;
		}
	}

	public AdditionalMatch3Data GetMatch3Data(Match3Type type, string promoType)
	{
		AdditionalMatch3Data data = additionalMatch3Levels.Find(x => x.promoType == promoType && x.type == type);
		if (data == null)
		{
			// A missing pair is created at level 1 and kept, so reading also grows the list.
			data = AddMatch3Data(type, promoType);
		}

		return data;
	}

	public void CleanMatch3Data()
	{
		additionalMatch3Levels.Clear();
	}
	
	public void SaveMatch3Data(Match3Type type, string promoType, int level)
	{
		// Matches on both promo type and type, so an entry found here keeps its type.
		AdditionalMatch3Data data = additionalMatch3Levels.Find(x => x.promoType == promoType && x.type == type);
		if (data == null)
		{
			AddMatch3Data(type, promoType, level);
		}
		else
		{
			data.type = type;
			data.promoType = promoType;
			data.level = level;
		}
	}

	private AdditionalMatch3Data AddMatch3Data(Match3Type type, string promoType, int level = 1)
	{
		AdditionalMatch3Data data = new AdditionalMatch3Data()
		{
			type = type,
			promoType = promoType,
			level= level
		};
		additionalMatch3Levels.Add(data);
		return data;
	}
}

[Serializable]
public class AdditionalMatch3Data
{
	public Match3Type type;
	public string promoType;
	public int level;
}
