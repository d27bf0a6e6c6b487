/*
 * Holds the journal's story photos, friends and historical photos, loaded from the journal
 * settings XML, and tracks which ones are unlocked. ReadXml fills the collections first, and
 * ApplyProgress then overlays the unlocks stored in save data. Each unlock method sets a flag,
 * asks StorageController to save everything and marks a UI notifier as not viewed. Historical
 * photos keep document order, which decides which photo is current and which one supplies random
 * fragments.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

public class JournalController
{
	private const string XML_NAME = "journal";
	
	/// <summary>
	/// This is a list so that document order is kept; story photos and friends are keyed by id
	/// instead.
	/// </summary>
	private List<HistoricalPhoto> _historicalPhotos = new List<HistoricalPhoto>();
    private Dictionary<string, JournalFriend> _friends = new Dictionary<string, JournalFriend>();
	private Dictionary<string, StoryPhoto> _storyPhotos = new Dictionary<string, StoryPhoto>();
	
	public IEnumerable<HistoricalPhoto> GetAllHistoricalPhotos()
	{
		return _historicalPhotos;
	}

	public IEnumerable<JournalFriend> GetAllJournalFriends()
	{
		return _friends.Values;
	}

	public IEnumerable<StoryPhoto> GetAllStoryPhotos()
	{
		return _storyPhotos.Values;
	}

	public IEnumerable<StoryPhoto> GetUnlockedStoryPhotos()
	{
		return _storyPhotos.Values.Where(x => x.Unlocked);
	}

	public void UnlockPhotoFragments(IEnumerable<PhotoFragment> photoFragments)
	{
		// Each fragment triggers its own full save.
		foreach (var fragment in photoFragments)
		{
			UnlockPhotoFragment(fragment);
		}
	}
	
	public string GetCurrentHistoricalPhotoId()
	{
		// The current photo is the first, in load order, that still has a locked fragment. Once
		// every photo is complete it falls back to the last one, so at least one photo must be
		// loaded or Last throws.
		var historicalPhoto = _historicalPhotos.FirstOrDefault(x => !x.IsAllFragmentsUnlocked());
		if (historicalPhoto == null)
		{
			historicalPhoto = _historicalPhotos.Last();
		}
		
		return historicalPhoto.Id;
	}
	
	public PhotoFragment GetRandomPhotoFragment()
	{
		// Only the first incomplete photo supplies a fragment; null means every fragment of every
		// photo is unlocked.
		foreach (var historicalPhoto in _historicalPhotos)
		{
			if (!historicalPhoto.IsAllFragmentsUnlocked())
			{
				return historicalPhoto.GetRandomPhotoFragment();
			}
		}
		
		return null;
	}

	public void UnlockPhotoFragment(PhotoFragment photoFragment)
	{
		photoFragment.Unlocked = true;
		
		// The notifier is changed only once every photo is complete; with no photos loaded, All
		// returns true.
		if (_historicalPhotos.All((x) => { return x.IsAllFragmentsUnlocked(); }))
		{
			MonoSingleton<GameController>.Instance.UINotifications.SetViewedNotifier("HistoricalPhotos", false);
		}
		
		MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll();
	}

	public void UnlockJournalFriend(string id)
	{
		JournalFriend friend;
		// An unknown id changes nothing, but the method still saves and flags the notifier.
		if (_friends.TryGetValue(id, out friend))
		{
			friend.Unlocked = true;
		}

		MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll();
		
		// Set dirty flag
		MonoSingleton<GameController>.Instance.UINotifications.SetViewedNotifier("Friends", false);
	}

	public void UnlockStoryPhoto(string id)
	{
		StoryPhoto storyPhoto;
		// As with friends, an unknown id still causes a save and flags the notifier.
		if (_storyPhotos.TryGetValue(id, out storyPhoto))
		{
			storyPhoto.Unlocked = true;
		}

		MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll();
		
		// Set dirty flag
		MonoSingleton<GameController>.Instance.UINotifications.SetViewedNotifier("StoryPhotos", false);
	}

	public bool ReadXml()
	{
		TextAsset textAsset = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsXMLAsset(null, XML_NAME);
		if (!textAsset)
		{
			Debug.Log("Problem loading journal XML");
			return false;
		}

		System.IO.MemoryStream stream = new System.IO.MemoryStream(textAsset.bytes);
		XmlReader xmlReader = XmlReader.Create(stream);

		try
		{
			// Each section is read through a subtree reader, so each ReadToFollowing search stops
			// at the end of its section instead of running into the next one.
			xmlReader.MoveToContent();
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					switch (xmlReader.Name)
					{
						case "story":
							XmlReader storyReader = xmlReader.ReadSubtree();
							storyReader.MoveToContent();
							_storyPhotos.Clear();
							while (storyReader.ReadToFollowing("photo"))
							{
								StoryPhoto storyPhoto = new StoryPhoto();
								storyPhoto.Id = storyReader.GetAttribute("id");
								// Convert.ToBoolean turns a missing attribute (null) into false,
								// so photos default to locked.
								storyPhoto.Unlocked = System.Convert.ToBoolean(storyReader.GetAttribute("unlocked"));
								storyPhoto.TextKey = storyReader.GetAttribute("textkey");

								// When ids repeat, the first entry is kept and later ones are
								// dropped.
								if (!_storyPhotos.ContainsKey(storyPhoto.Id))
								{
									_storyPhotos.Add(storyPhoto.Id, storyPhoto);
								}
							}
							break;
						case "friends":
							XmlReader friendsReader = xmlReader.ReadSubtree();
							friendsReader.MoveToContent();
							_friends.Clear();
							while (friendsReader.ReadToFollowing("photo"))
							{
								JournalFriend friend = new JournalFriend();
								friend.Id = friendsReader.GetAttribute("id");
								friend.Unlocked = System.Convert.ToBoolean(friendsReader.GetAttribute("unlocked"));
								friend.LockedSprite = friendsReader.GetAttribute("lockedsprite");
								friend.UnlockedSprite = friendsReader.GetAttribute("unlockedsprite");
								
								if (!_friends.ContainsKey(friend.Id))
								{
									_friends.Add(friend.Id, friend);
								}
							}
							break;
						case "historicalphotos":
							XmlReader historyReader = xmlReader.ReadSubtree();
							historyReader.MoveToContent();
							// Historical photos have no duplicate check; every photo element is
							// appended.
							_historicalPhotos.Clear();
							while (historyReader.ReadToFollowing("photo"))
							{
								HistoricalPhoto photo = new HistoricalPhoto();
								photo.Id = historyReader.GetAttribute("id");

								XmlReader fragmentReader = historyReader.ReadSubtree();
								while (fragmentReader.ReadToFollowing("fragment"))
								{
									PhotoFragment fragment = new PhotoFragment();
									// A missing numeric attribute converts to 0. A non-numeric one
									// throws, which ends the load through the catch below.
									fragment.Id = System.Convert.ToInt32(fragmentReader.GetAttribute("id"));
									fragment.SpriteName = fragmentReader.GetAttribute("spritename");
									FragmentSize _size = new FragmentSize
									{
										Width = System.Convert.ToInt32(fragmentReader.GetAttribute("width")),
										Height = System.Convert.ToInt32(fragmentReader.GetAttribute("height"))
									};
									fragment.Size = _size;
									fragment.PointX = System.Convert.ToInt32(fragmentReader.GetAttribute("pointx"));
									fragment.PointY = System.Convert.ToInt32(fragmentReader.GetAttribute("pointy"));
									fragment.Rotated = System.Convert.ToBoolean(fragmentReader.GetAttribute("rotated"));
									fragment.Unlocked = System.Convert.ToBoolean(fragmentReader.GetAttribute("unlocked"));
									fragment.HistoricalPhotoId = photo.Id;
									photo.fragments.Add(fragment);
								}
								
								_historicalPhotos.Add(photo);
							}
							break;
					}
				}
			}
		}
		catch (System.Exception e)
		{
			// Collections filled before the failure keep their entries; the method only reports
			// false.
			Debug.LogError(e.Message);
			return false;
		}
		finally
		{
			xmlReader.Close();
			stream.Close();
		}

		return true;
	}
	
	public void ApplyProgress()
	{
		var progress = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData.JournalBlock;

		// Saved progress can only unlock items and never relocks one that the XML marks unlocked.
		// Ids not present in the loaded XML are ignored, so this must run after ReadXml.
		foreach (var id in progress.stories)
		{
			if (_storyPhotos.ContainsKey(id))
			{
				_storyPhotos[id].Unlocked = true;
			}
		}
		
		foreach (var id in progress.friends)
		{
			if (_friends.ContainsKey(id))
			{
				_friends[id].Unlocked = true;
			}
		}
		
		foreach (var hpsi in progress.historical)
		{
			var photo = _historicalPhotos.FirstOrDefault(x => x.Id.Equals(hpsi.Id));
			photo?.ApplyProgress(hpsi.Frags);
		}
	}
}
