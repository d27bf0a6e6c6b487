/*
 * Captures journal progress for saving: UpdateBlock clears and refills the story, friend and
 * historical-photo lists from the Journal on GameController, so each save reflects current state
 * rather than adding to the last one. The same file defines the runtime journal types, and
 * HistoricalPhoto.ApplyProgress reads back the fragment bitmask that UpdateHistorical writes.
 * Stories arrive already filtered by the Journal, while friends are filtered on Unlocked here.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using GameDevWare.Serialization;
using System.Linq;

[TypeSerializer(typeof(ExtendedSaveItemSerializer<JournalBlock>))]
public class JournalBlock
{
	[ExtendedDataMember("s")]
	public List<string> stories;

	[ExtendedDataMember("f")]
	public List<string> friends;

	[ExtendedDataMember("h")]
	public List<HistoricalPhotoSaveItem> historical;

	public void UpdateBlock()
	{
		UpdateStories();
		UpdateFriends();
		UpdateHistorical();
	}

	void UpdateStories()
	{
		stories.Clear();
		var storyEnumerable = MonoSingleton<GameController>.Instance.Journal.GetUnlockedStoryPhotos();
		foreach (var story in storyEnumerable)
		{
			stories.Add(story.Id);
		}
	}

	void UpdateFriends()
	{
		friends.Clear();
		foreach (var friend in MonoSingleton<GameController>.Instance.Journal.GetAllJournalFriends())
		{
			if (friend.Unlocked)
				friends.Add(friend.Id);
		}
	}

	void UpdateHistorical()
	{
		historical.Clear();
		foreach (var historicalPhoto in MonoSingleton<GameController>.Instance.Journal.GetAllHistoricalPhotos())
		{
			// Every photo gets an entry, even with no fragments unlocked, in which case Frags
			// stays 0.
			var saveItem = new HistoricalPhotoSaveItem { Id = historicalPhoto.Id, Frags = 0 };
			foreach (var photoFragment in historicalPhoto.GetUnlockedFragments())
			{
				// Fragment Id n sets bit n - 1, so unlocked fragments 1 and 3 give 1 | 4 = 5.
				saveItem.Frags |= 1L << (photoFragment.Id - 1);
			}
			historical.Add(saveItem);
		}
	}

	public bool CheckFUEQuestByCoinsFlags()
	{
		return true;
	}
}

public class StoryPhoto
{
	public string Id  { get; set; }
	public bool Unlocked  { get; set; }
	public string TextKey  { get; set; }
	public string SpriteName  { get { return Id; }}
}

public class JournalFriend
{
	public string Id { get; set; }
	public bool Unlocked { get; set; }
	public string UnlockedSprite { get; set; }
	public string LockedSprite { get; set; }

	public string CurrentSpriteName { get { return (Unlocked ? UnlockedSprite : LockedSprite); } }
	/// <summary>
	/// Localization keys are built from Id, so friend Id "x" looks up "JournalFriends.x.Name".
	/// </summary>
	public string LocalizedName { get { return Language.Get(string.Format("JournalFriends.{0}.Name", Id), "Journal"); } }
	public string UnavailableName { get { return Language.Get("JournalFriends.Unavailable.Name", "Journal"); } }
	public string LocalizedDescription { get { return Language.Get(string.Format("JournalFriends.{0}.Desc", Id), "Journal"); } }
}

public class HistoricalPhoto
{
	public string Id { get; set; }


	public List<PhotoFragment> fragments = new List<PhotoFragment>();

	public IEnumerable<PhotoFragment> GetUnlockedFragments()
	{
		return fragments.Where(x => x.Unlocked);
	}

	/// <summary>
	/// Both this and IsAllFragmentsLocked return true for a photo with no fragments, since All on
	/// an empty sequence is true.
	/// </summary>
	public bool IsAllFragmentsUnlocked()
	{
		return fragments.All(x=> x.Unlocked);
	}

	public bool IsAllFragmentsLocked()
	{
		return fragments.All(x => !x.Unlocked);
	}

	public PhotoFragment GetRandomPhotoFragment()
	{
		// Random.Range with ints excludes the upper bound, so any locked fragment can be picked;
		// with none locked, indexing the empty array throws.
		var availableReceive = fragments.Where(x => !x.Unlocked).ToArray();
		return availableReceive[Random.Range(0, availableReceive.Length)];
	}

	/// <summary>
	/// Tests the bit at position Id - 1, so fragment Id 2 checks bit 1 (value 2). Fragments are only
	/// ever unlocked here, never relocked.
	/// </summary>
	public void ApplyProgress(long frags)
	{
		for (int i = 0; i < fragments.Count; i++)
		{
			var photoFragment = fragments[i];
			var flag = 1L << (photoFragment.Id - 1);
			if ((frags & flag) == flag)
				photoFragment.Unlocked = true;
		}
	}
}

public class PhotoFragment
{
	public int Id { get; set; }
	public string SpriteName { get; set; }
	public FragmentSize Size { get; set; }

	public int PointX { get; set; }
	public int PointY { get; set; }

	public bool Rotated { get; set; }
	public bool Unlocked { get; set; }

	public string HistoricalPhotoId { get; set; }

	public Sprite Sprite
	{
		// Calls the asset loader on every read, looking in the commonresources bundle under a
		// Photos/ path named after the parent photo's Id.
		get { return MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>("commonresources", "Photos/" + HistoricalPhotoId, SpriteName, "png", true); }
	}
}
