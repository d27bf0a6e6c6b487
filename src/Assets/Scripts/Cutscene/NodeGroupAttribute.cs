/*
 * Attribute that tags a target with one group name string; the nested classes hold string
 * constants for that name, one general set and a set with timed and daily names.
 */
using System;

namespace Assets.Scripts.Cutscene
{
	public class NodeGroupAttribute : Attribute
	{
		public string groupName;

		public class GroupConstants
		{
			public const string CHARACTER = "Character";
			public const string CUT_SCENE = "CutScene";
			public const string MOVE = "Move";
			public const string BUILDING = "Building";
			public const string FUE = "Fue";
			public const string CAMERA = "Camera";
			public const string OTHER = "Other";
			public const string MATCH3 = "Match3";
            public const string QUESTS = "Quest";
            public const string MAIL = "Mail";
            public const string SHOP = "Shop";
            public const string TRAINING = "Training";
        }

		public class BusinessGroupConstants
		{
			public const string TIMED = "Timed";
			public const string DAILY = "Daily";
		}

		/// <summary>
		/// Stores the name as given; it is not checked against the constants.
		/// </summary>
		public NodeGroupAttribute(string name)
		{
			this.groupName = name;
		}
	}
}
