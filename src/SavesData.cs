/*
 * Root object of a player's save, split into blocks that each hold one area of game state and are
 * stored under short keys. After a load, Fix creates any block that is null and fills empty inner
 * lists, so the accessors and delegating methods here can dereference blocks freely. Before a
 * write, Update stamps the save time and serializer versions and asks each block to refresh itself
 * from the live game. Most other members only forward to a block.
 */
using GameUtils;
/// <summary>
/// Each ExtendedDataMember names the key its field is stored under, so MBB is stored as COLB and
/// SpecialEvents as SE. The key strings, not the field names, define the stored layout.
/// </summary>
[GameDevWare.Serialization.TypeSerializer(typeof(ExtendedSaveItemSerializer<SavesData>))]
public class SavesData
{
	/// <summary>
	/// UpdateVersions overwrites both version fields on each Update. On load, StorageController
	/// reads VersionX first and falls back to Version when VersionX is 0 to choose a serializer.
	/// </summary>
	[ExtendedDataMember("Version")]
	public int Version;
	[ExtendedDataMember("VersionX")]
	public int VersionX;
	[ExtendedDataMember("Progress")]
	public ProgressData Progress;
	[ExtendedDataMember("SB")]
	public StringsBlock SB;
	[ExtendedDataMember("CB")]
	public CharactersBlock CB;
	[ExtendedDataMember("LB")]
	public LocationBlock LB;
	[ExtendedDataMember("QB")]
	public QuestBlock QB;
	[ExtendedDataMember("JB")]
	public JournalBlock JB;
	[ExtendedDataMember("COLB")]
	public CollectionBlock MBB;
	[ExtendedDataMember("DCB")]
	public DailyChallengeHistory DCB;
	[ExtendedDataMember("IB")]
	public InputBlock IB;
	[ExtendedDataMember("IAPHistoryBlock")]
	public IAPHistory IAPHistoryBlock;
	[ExtendedDataMember("AH")]
	public AdsHistory AH;
	[ExtendedDataMember("IH")]
	public InvitationHistory IH;
	[ExtendedDataMember("ABT")]
	public ABSavesData ABT;
	[ExtendedDataMember("GR")]
	public GameResourcesBlock GR;
	[ExtendedDataMember("Roulette")]
	public RouletteBlock Roulette;
	[ExtendedDataMember("TB")]
	public TournamentBlock TB;
	[ExtendedDataMember("UF")]
	public UserFeedbackBlock UF;
	[ExtendedDataMember("SE")]
	public SpecialEventsBlock SpecialEvents;
	[ExtendedDataMember("M3")]
	public Match3Block Match3Block;

	/// <summary>
	/// Marked NonSerialized and given no key, unlike the blocks above.
	/// </summary>
	[System.NonSerialized]
	public long LastSaveDate;

	/// <summary>
	/// These accessors dereference their blocks, so they work only after Fix, or after a load that
	/// filled the block.
	/// </summary>
	public System.Collections.Generic.List<string> ScheduledFUEs
	{
		get { return SB.ScheduledFUEs; }
	}

	public System.Collections.Generic.List<string> Fixes
	{
		get { return SB.Fixes; }
	}

	public System.Collections.Generic.List<CharacterSaveItem> CharactersData
	{
		get { return CB.CharactersData; }
	}

	public JournalBlock JournalBlock
	{
		get { return JB; }
	}

	public CollectionBlock CollectionBlock
	{
		get { return MBB; }
	}

	public DailyChallengeHistory DailyChallengesBlock
	{
		get { return DCB; }
	}

	public AdsHistory AdsHistoryBlock
	{
		get { return AH; }
	}

	public InvitationHistory InviteBlock
	{
		get { return IH; }
	}

	public System.Collections.Generic.List<InputSaveItem> InputBlock
	{
		get { return IB.list; }
	}

	public void Update()
	{
		// CreateTime is backfilled from the IAP history's first launch time only while it is still
		// 0, and SignInCount is raised to at least 1.
		Progress.SaveTime = DateTimeUtils.GetCurrentTime();
		if (Progress.CreateTime == 0)
		{
			Progress.CreateTime = IAPHistoryBlock.FirstLaunchUnixTime;
		}
		if (Progress.SignInCount == 0)
		{
			Progress.SignInCount = 1;
		}
		// Versions are stamped before the blocks refresh. StorageController.SaveAll calls this
		// whole method before each local write and upload.
		UpdateVersions();
		Progress.UpdateBlock();
		UpdateCharactersData();
		UpdateLocationBlock();
		UpdateQuestsBlock();
		JournalBlock.UpdateBlock();
		CollectionBlock.UpdateBlock();
		SpecialEvents.UpdateBlock();
	}

	/// <summary>
	/// Duplicates are allowed: AddMail appends, ContainsMail is true for any copy and RemoveMail
	/// drops every copy. The id must not be null, because Exists and RemoveAll call id.Equals on
	/// it.
	/// </summary>
	public void AddMail(string id)
	{
		SB.Mails.Add(id);
	}

	public bool ContainsMail(string id)
	{
		return SB.Mails.Exists(x => id.Equals(x));
	}

	public void RemoveMail(string id)
	{
		SB.Mails.RemoveAll(x => id.Equals(x));
	}

	public System.Collections.Generic.IEnumerable<string> GetMailIds()
	{
		// Returns the live list, so callers see later changes and must not enumerate it while
		// mails are added or removed.
		return SB.Mails;
	}

	/// <summary>
	/// Follows the same rules as mail: duplicates are allowed, removal drops all copies, and a null
	/// name throws.
	/// </summary>
	public void AddScheduledFUE(string fueName)
	{
		SB.ScheduledFUEs.Add(fueName);
	}

	public bool ContainsScheduledFUE(string fueName)
	{
		return SB.ScheduledFUEs.Exists(x => fueName.Equals(x));
	}

	public void RemoveScheduledFUE(string fueName)
	{
		SB.ScheduledFUEs.RemoveAll(x => fueName.Equals(x));
	}

	public bool ContainsBooster(BoosterType type)
	{
		return GR.ContainsBooster(type);
	}

	public void AddBooster(BoosterType type, int amount)
	{
		GR.AddBooster(type, amount);
	}

	public int GetBoosterCount(BoosterType type)
	{
		return GR.GetBoosterCount(type);
	}

	public bool UseBooster(BoosterType type)
	{
		return GR.UseBooster(type);
	}

	public bool IsAnyBoosterExists()
	{
		return GR.IsAnyBoosterExists();
	}

	public void UpdateCharactersData()
	{
		CB.UpdateCharactersData();
	}

	public void AddCharactersData(ICachedCharacter chr)
	{
		CB.AddCharactersData(chr);
	}

	public bool IsCharacterInCacheByName(string name)
	{
		return CB.IsCharacterInCacheByName(name);
	}

	public void RemoveCharacterFromCache(CharacterSystem.BaseCharacter chr)
	{
		CB.RemoveCharacterFromCache(chr);
	}
	public void UpdateLocationBlock()
	{
		LB.UpdateData();
	}

	public void UpdateQuestsBlock()
	{
		QB.UpdateData();
	}

	/// <summary>
	/// Copies a quest's id, status, end time and duration. TimedBuilding is copied only when
	/// non-empty; otherwise the new item keeps its default.
	/// </summary>
	private QuestSaveItem CreateQuestSaveItem(Assets.Scripts.Quests.Quest q)
	{
		var qt = new QuestSaveItem();
		qt.Id = q.Id;
		qt.Status = q.Status;
		if (!string.IsNullOrEmpty(q.TimedBuilding)) { qt.TimedBuilding = q.TimedBuilding; }
		qt.EndTime = q.GetEndTime();
		qt.DurationTotal = q.DurationTotal;
		return qt;
	}

	public string GetUserInput(string key)
	{
		return IB.GetUserInput(key);
	}

	public void SetUserInput(string key, string value)
	{
		IB.SetUserInput(key, value);
	}

    /// <summary>
    /// Null blocks are replaced with new ones; Progress gets start values, and the character and
    /// input blocks get empty lists. SB.Fix and GR.Fix run only once those blocks are non-null, and
    /// the journal, collection and invitation blocks are repaired by their own helpers.
    /// </summary>
    public void Fix()
    {
        if (Progress == null)
        {
            Progress = new ProgressData();
            Progress.FillByStartValues();
        }
        if (SB == null)
        {
            SB = new StringsBlock();
        }
        if (CB == null)
        {
            CB = new CharactersBlock{ CharactersData = new System.Collections.Generic.List<CharacterSaveItem>() };
        }
        if (LB == null)
        {
            LB = new LocationBlock();
        }
        if (QB == null)
        {
            QB = new QuestBlock();
        }
        if (DCB == null)
        {
            DCB = new DailyChallengeHistory();
        }
        if (IB == null)
        {
            IB = new InputBlock{ list = new System.Collections.Generic.List<InputSaveItem>() };
        }
        if (IAPHistoryBlock == null)
        {
            IAPHistoryBlock = new IAPHistory();
        }
        if (AH == null)
        {
            AH = new AdsHistory();
        }
        if (ABT == null)
        {
            ABT = new ABSavesData();
        }
        if (GR == null)
        {
            GR = new GameResourcesBlock();
        }
        if (Roulette == null)
        {
            Roulette = new RouletteBlock();
        }
        if (TB == null)
        {
            TB = new TournamentBlock();
        }
        if (UF == null)
        {
            UF = new UserFeedbackBlock();
        }
        if (SpecialEvents == null)
        {
	        SpecialEvents = new SpecialEventsBlock();
        }

        if (Match3Block == null)
        {
			Match3Block = new Match3Block();
		}

        SB.Fix();
        GR.Fix();
        FixJournal();
        FixMagicBox();
        FixInvitation();
    }

    /// <summary>
    /// Repairs a missing journal, and also missing inner lists inside a loaded one.
    /// </summary>
    private void FixJournal()
    {
        if (JB == null)
        {
            JB = new JournalBlock();
        }

        if (JB.stories == null)
        {
            JB.stories = new System.Collections.Generic.List<string>();
        }

        if (JB.friends == null)
        {
            JB.friends = new System.Collections.Generic.List<string>();
        }

        if (JB.historical == null)
        {
            JB.historical = new System.Collections.Generic.List<HistoricalPhotoSaveItem>();
        }
    }

    private void FixMagicBox()
    {
        if (MBB == null)
        {
            MBB = new CollectionBlock();
        }

        if (MBB.CollectionItemSave == null)
        {
            MBB.CollectionItemSave = new System.Collections.Generic.List<CollectionItemSave>();
        }
    }

    /// <summary>
    /// UpdateFBInviterId runs only when the block is newly created, not for a loaded history.
    /// </summary>
    private void FixInvitation()
    {
        if (IH == null)
        {
            IH = new InvitationHistory();
            IH.UpdateFBInviterId();
        }
    }

    public void UpdateVersions()
    {
        // These constants decide which serializer StorageController picks when this save is read
        // back.
        Version = GameConstants.CURRENT_SAVE_SERIALIZER_VERSION;
        VersionX = GameConstants.CURRENT_SAVE_SERIALIZER_VERSION_X;
    }
}
