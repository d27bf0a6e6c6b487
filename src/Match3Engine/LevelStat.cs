/*
 * Keeps per-level play records in memory, keyed by level number, each level holding a list of
 * LevelProgress entries in the order they were added. LoadCurrent replaces the map with what
 * ReadData returns for filepath, and SaveCurrent hands the map to WriteData. The nested classes
 * turn CollectProgress, LevelProgress and LevelData into SimpleJSON nodes and back, each level of
 * nesting calling the one below it for its elements.
 */
using System.Collections.Generic;

namespace Match3Engine {
	public class LevelStat : MonoSingleton<LevelStat>
	{
		public string filepath = "levelstat.txt";

		/// <summary>
		/// Shared by every method below; OnDisable empties it, so entries added but not saved are
		/// gone once the component is disabled.
		/// </summary>
		Dictionary<int, List<LevelProgress>> currData = new Dictionary<int, List<LevelProgress>>();

		#region unity

		private void OnDisable ()
		{
			currData.Clear ();
		}
		#endregion

		#region data handling

		public void LoadCurrent ()
		{
			// Replaces the whole map rather than merging, so entries added before loading are
			// dropped.
			currData = ReadData (filepath);
		}

		public void SaveCurrent ()
		{
			// Skips the write when no level has any entries.
			if (currData.Count > 0) {
				WriteData(currData, filepath);
			}
		}

		public void AddDataForLevel (int levelNum, LevelProgress progress)
		{
			// The list is created on the first entry for a level; later calls, including identical
			// ones, append to it.
			if (!currData.ContainsKey (levelNum)) {
				currData.Add (levelNum, new List<LevelProgress> ());
			}

			currData [levelNum].Add (progress);
		}

		public void RemoveDataForLevel (int levelNum)
		{
			if (currData.ContainsKey (levelNum)) {
				currData.Remove (levelNum);
			}
		}

		public List<LevelProgress> GetDataForLevel (int levelNum)
		{
			if (currData.ContainsKey (levelNum)) {
				// Returns the stored list itself, not a copy, so changes the caller makes show up
				// in the map; an unknown level gives null.
				return currData [levelNum];
			}

			return null;
		}

		#endregion

		#region writing
		
		public static void WriteData (Dictionary<int, List<LevelProgress>> data, string filepath)
		{
		}

		#endregion

		#region reading

		public static Dictionary<int, List<LevelProgress>> ReadData (string filepath)
		{
			Dictionary<int, List<LevelProgress>> res = new Dictionary<int, List<LevelProgress>> ();
			return res;
		}

		#endregion

		#region internal data classes

		public class CollectProgress
		{
			public int id;
			public int need;
			public int collected;

			public static SimpleJSON.JSONNode SerializeToJson (CollectProgress ci)
			{
				SimpleJSON.JSONClass jsonNode = new SimpleJSON.JSONClass ();
				jsonNode ["id"].AsInt = ci.id;
				jsonNode ["need"].AsInt = ci.need;
				jsonNode ["collected"].AsInt = ci.collected;
				return jsonNode;
			}

			public static CollectProgress DeserializeFromJson (SimpleJSON.JSONNode json)
			{
				CollectProgress res = new CollectProgress ();
				res.id = json ["id"].AsInt;
				res.need = json ["need"].AsInt;
				res.collected = json ["collected"].AsInt;
				return res;
			}
		}

		public class LevelProgress
		{
			public int moves;
			public int movesLimit;
			public CollectProgress[] collectData;

			public static SimpleJSON.JSONNode SerializeToJson (LevelProgress data)
			{
				SimpleJSON.JSONClass jsonNode = new SimpleJSON.JSONClass ();
				SimpleJSON.JSONArray collectData = new SimpleJSON.JSONArray ();
	
				// data.collectData is read without a null check, so it must be set before
				// serializing; elements are written at indexes 0..n-1, keeping their order.
				for (int i = 0; i < data.collectData.Length; i++) {
					collectData [i] = CollectProgress.SerializeToJson (data.collectData [i]);
				}

				jsonNode ["moves"].AsInt = data.moves;
				jsonNode ["movesLimit"].AsInt = data.movesLimit;
				jsonNode ["collectData"] = collectData;

				return jsonNode;
			}

			public static LevelProgress DeserializeFromJson (SimpleJSON.JSONNode json)
			{
				// The array length comes from the JSON array count, and entry i is rebuilt from
				// JSON element i, so order round-trips with SerializeToJson.
				CollectProgress[] cData = new CollectProgress[json ["collectData"].Count];
				for (int i = 0; i < cData.Length; i++) {
					cData [i] = CollectProgress.DeserializeFromJson (json ["collectData"] [i]);
				}
				LevelProgress res = new LevelProgress ();
				res.moves = json ["moves"].AsInt;
				res.movesLimit = json ["movesLimit"].AsInt;
				res.collectData = cData;
				return res;
			}
		}

		public class LevelData
		{
			public int level;
			public LevelProgress[] progress;

			public static SimpleJSON.JSONNode SerializeToJson (LevelData data)
			{
				SimpleJSON.JSONClass jsonNode = new SimpleJSON.JSONClass ();
				SimpleJSON.JSONArray collectData = new SimpleJSON.JSONArray ();
	
				// Same pattern one level up: each LevelProgress becomes one element of the array
				// stored under "progress".
				for (int i = 0; i < data.progress.Length; i++) {
					collectData [i] = LevelProgress.SerializeToJson (data.progress [i]);
				}

				jsonNode ["level"].AsInt = data.level;
				jsonNode ["progress"] = collectData;

				return jsonNode;
			}

			public static LevelData DeserializeFromJson (SimpleJSON.JSONNode json)
			{
				LevelProgress[] cData = new LevelProgress[json ["progress"].Count];
				for (int i = 0; i < cData.Length; i++) {
					cData [i] = LevelProgress.DeserializeFromJson (json ["progress"] [i]);
				}
				LevelData res = new LevelData ();
				res.level = json ["level"].AsInt;
				res.progress = cData;
				return res;
			}
		}
		#endregion
	}
}
