/*
 * Round-trips the player's save through the game's own storage. A world is started on a temporary
 * folder, changed through its controllers, saved, and then started again on the same folder to
 * read everything back. Other tests damage the file before the second start, or use the hook the
 * second start offers to write a save with only some blocks. One theory writes boosters with each
 * serializer and checks that the storage picks the matching reader from the save's version field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Assets.Scripts.Core;
using Xunit;

public class SaveTests
{
    [Fact]
    public void SaveWrittenByTheGameReadsBackTheSame()
    {
        // Each test gets its own temporary folder, so saves from other tests never reach it.
        // EconomyWorld.Start reads and writes the save file in that folder.
        string dir = Directory.CreateTempSubdirectory().FullName;
        GameController gc = EconomyWorld.Start(dir);
        StorageController storage = StorageController.Instance;
        gc.CurrencyGetter.FindForCoins().AddCoins(777);
        gc.CurrencyGetter.AddCurrency(CrossCurrency.Frendies, 4);
        gc.AddBooster(BoosterType.Swap, 3);
        // One heart is spent here, so after the reload the hearts must be the settings maximum
        // less one.
        gc.TrySubstractHeart();
        storage.SavesData.AddMail("mail_saved");
        storage.AdsHistory.AddView(AdLocation.NoLives);
        storage.SavesData.Roulette.AddFreeSpin("r1", RewardSourceType.Purchase);
        storage.IAPHistory.AddNewPurchase("pack", 4.99f, 2);
        storage.SaveAll();

        byte[] file = File.ReadAllBytes(Path.Combine(dir, StorageController.SAVE_FILENAME_MSG_PACK));
        // The mail id added above must not be findable as ASCII bytes anywhere in the written
        // file.
        Assert.DoesNotContain("mail_saved", Encoding.ASCII.GetString(file));

        // Starting again on the same folder rebuilds the game from the saved file. The storage
        // singleton is fetched again instead of reusing the one from the first run.
        gc = EconomyWorld.Start(dir);
        storage = StorageController.Instance;
        Assert.Equal(777, storage.Progress.Coins);
        Assert.Equal(4, gc.CurrencyGetter.GetCurrency(CrossCurrency.Frendies));
        Assert.Equal(3, gc.GetBoosterCount(BoosterType.Swap));
        Assert.Equal(ResourceManager.GetGameSettings().maxHearts - 1, gc.GetHearts());
        // The welcome mail comes first, ahead of the mail the test added.
        Assert.Equal(new[] { "welcome", "mail_saved" }, storage.SavesData.GetMailIds());
        Assert.Equal(1, storage.AdsHistory.GetItem(AdLocation.NoLives).DayViews);
        Assert.Equal(1, storage.SavesData.Roulette.GetFreeSpinsCount("r1"));
        Assert.True(storage.SavesData.Roulette.UseSpin("r1", out RewardSourceType source));
        Assert.Equal(RewardSourceType.Purchase, source);
        Assert.True(storage.IAPHistory.IsDepositor());
        // The single 4.99 purchase rounds up to a total of 5.
        Assert.Equal(5, storage.IAPHistory.GetTotalMoneySpentCeil());
        Assert.Equal(3, storage.SavesData.VersionX);
    }

    [Fact]
    public void DamagedSaveFileStartsANewGame()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        GameController gc = EconomyWorld.Start(dir);
        gc.CurrencyGetter.FindForCoins().AddCoins(500);
        string path = Path.Combine(dir, StorageController.SAVE_FILENAME_MSG_PACK);

        // The hook flips bits in the last byte of the saved file before the game loads it. The
        // test then expects a fresh progress instead of the 500 coins.
        gc = EconomyWorld.Start(dir, user =>
        {
            byte[] file = File.ReadAllBytes(path);
            file[file.Length - 1] ^= 0x5A;
            File.WriteAllBytes(path, file);
        });

        // A new game: none of the 500 coins survive and the hearts are back at 5.
        Assert.Equal(0, StorageController.Instance.Progress.Coins);
        Assert.Equal(5, gc.GetHearts());
    }

    [Fact]
    public void SaveOfAnOlderGameWithoutLaterBlocksLoads()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        EconomyWorld.Start(dir);

        // The hook overwrites the save with only the progress, resources and quest blocks set,
        // leaving every other block absent.
        GameController gc = EconomyWorld.Start(dir, user =>
        {
            var old = new SavesData { Progress = new ProgressData { Coins = 42, Hearts = 2 }, GR = new GameResourcesBlock(), QB = new QuestBlock() };
            old.GR.AddBooster(BoosterType.Broom, 2);
            new LocalStorage().SaveUserProgress(old);
        });

        Assert.Equal(42, StorageController.Instance.Progress.Coins);
        Assert.Equal(2, gc.GetHearts());
        Assert.Equal(2, gc.GetBoosterCount(BoosterType.Broom));
        // No mail was saved; the welcome quest, not in the old save, plays again and sends its own.
        Assert.Equal(new[] { "welcome" }, StorageController.Instance.SavesData.GetMailIds());
        // Absent blocks load as empty: there are no purchases and no recorded ad views.
        Assert.False(StorageController.Instance.IAPHistory.IsDepositor());
        Assert.Null(StorageController.Instance.AdsHistory.GetItem(AdLocation.Default));
    }

    [Theory]
    [InlineData(0, typeof(SaveSerializerV1))]
    [InlineData(1, typeof(SaveSerializerV1))]
    [InlineData(2, typeof(SaveSerializerV2))]
    [InlineData(3, typeof(SaveSerializerV3))]
    public void BoostersWrittenByEachSerializerVersionReadBack(int version, Type serializerType)
    {
        UnityEngine.EngineLoop.Reset();
        var boosters = new Dictionary<BoosterType, int> { [BoosterType.Broom] = 2, [BoosterType.Swap] = 5, [BoosterType.MixAndDouble] = 0 };
        var save = new JSONObject();
        // Version 0 writes no version field at all and must still select the first serializer.
        // Version 3 writes the VersionX key, while versions 1 and 2 write Version.
        if (version > 0)
        {
            save.AddField(version == 3 ? "VersionX" : "Version", version);
        }
        ((ISaveSerializer)Activator.CreateInstance(serializerType)).SaveBoosters(save, boosters);

        // The JSON the serializer wrote is parsed again with SimpleJSON, the form the storage's
        // selector takes.
        var json = SimpleJSON.JSONNode.Parse(save.ToString()).AsObject;
        // GetSaveSerializerByJSON is private and non-static, so it is invoked by reflection on the
        // live StorageController instance.
        var reader = (ISaveSerializer)typeof(StorageController)
            .GetMethod("GetSaveSerializerByJSON", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(StorageController.Instance, new object[] { json });

        Assert.IsType(serializerType, reader);
        // Zero counts are dropped on both sides, so the MixAndDouble entry of 0 need not survive
        // the round trip.
        var read = reader.ReadBoosters(json).Where(x => x.Value != 0).ToDictionary(x => x.Key, x => x.Value);
        Assert.Equal(boosters.Where(x => x.Value != 0), read);
    }
}
