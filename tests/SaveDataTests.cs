/*
 * Checks the save container across starts. Two GameWorld.Run calls that share one folder act as
 * two app starts, so data saved in the first must come back in the second. A damaged save file
 * must still let the boot reach the menu with a fresh container. An older container is brought up
 * to version 2 on load, and what gets converted depends on the version it was stored with.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
    [Fact]
    public void ProgressSavedAfterTheBootIsThereAtTheNextStart()
    {
        // Both runs use this one folder, so the second boot reads the file the first one wrote.
        string folder = GameWorld.NewSaveFolder();
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            SaveDataContainer sdc = UserProfile.SharedInstance().GetSaveData();
            sdc.playerSaveData.money.AddMoney(1234);
            sdc.itemSaveData.SetItemUnlocked(BoatConfig.BoatID.GHOSTSHIP, true);
            sdc.leagueSaveData.AddCupData(CupConfig.CupID.JUNGLE, 2);
            sdc.Save();
        }, folder);
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            SaveDataContainer sdc = UserProfile.SharedInstance().GetSaveData();
            // A fresh container starts with 2500 cents, as the damaged-file test also shows, so
            // the loaded total is 2500 + 1234 = 3734.
            Assert.Equal(2500 + 1234, sdc.playerSaveData.money.GetAllInCents());
            Assert.True(sdc.itemSaveData.GetItemUnlocked(BoatConfig.BoatID.GHOSTSHIP));
            LeagueSaveData.CupData cup = sdc.leagueSaveData.GetCupData(CupConfig.CupID.JUNGLE);
            // Adding cup data for JUNGLE with 2 is expected to come back as one finished cup,
            // counted under second.
            Assert.Equal((1, 1), (cup.finishedCups, cup.second));
        }, folder);
    }

    [Fact]
    public void ADamagedFileIsLoggedAndGivesAFreshContainer() => GameWorld.Run(() =>
    {
        // These bytes do not form a valid container. They are written under the file name the boot
        // loads from, before the boot runs.
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "dfl_savedata.bin"), new byte[] { 0, 1, 0, 0, 0, 255, 255, 255, 255, 42 });
        GameWorld.Boot();
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.Equal(2500, UserProfile.SharedInstance().GetSaveData().playerSaveData.money.GetAllInCents());
        // The load failure goes to the engine log as a serialization exception and does not stop
        // the boot.
        Assert.Contains(Engine.Log, line => line.StartsWith("Exception: ") && line.Contains("Serialization"));
    });

    [Fact]
    public void AnOldContainerIsMigratedWhenLoaded() => GameWorld.Run(() =>
    {
        SaveDataContainer old = new SaveDataContainer();
        old.savedataVersion = 0;
        old.leagueSaveData.finishedCupID = CupConfig.CupID.JAPAN;
        old.playerSaveData.fishingBox.currentBoxID = FishingBoxManager.FishingBoxID.LEVEL_3;
        // Fills twelve slots so the migration's trimming of the list to the box's slotsMax can be
        // checked.
        for (int slot = 0; slot < 12; slot++)
            old.playerSaveData.fishingBox.SetSlotData(slot, WeaponID.FRIDGE);
        old.playerSaveData.fishingBox.SetSlotData(1, WeaponID._SUPER_POWER);
        // Four boss fish give a converted total score of 100 when stored as version 0 or 1, and 0
        // when stored as version 2.
        old.playerSaveData.AddCollectedFish(FishController.FishID.BOSSFISH, 4);
        old.Save();

        GameWorld.Boot();
        SaveDataContainer sdc = UserProfile.SharedInstance().GetSaveData();
        int slotsMax = FishingBoxManager.SharedInstance().GetBoxConfig(sdc.playerSaveData.fishingBox.currentBoxID).slotsMax;
        Assert.Equal(2, sdc.savedataVersion);
        Assert.Equal(CupConfig.CupID._UNKOWN, sdc.leagueSaveData.finishedCupID);
        Assert.Equal(slotsMax, sdc.playerSaveData.fishingBox.slotDataList.Count);
        // The _SUPER_POWER in slot 1 is cleared, while the FRIDGE in slot 0 stays.
        Assert.Null(sdc.playerSaveData.fishingBox.GetSlotData(1));
        Assert.Equal(WeaponID.FRIDGE, sdc.playerSaveData.fishingBox.GetSlotData(0));
        Assert.Equal(100, sdc.playerSaveData.GetTotalScore());

        // Version 1 keeps the cup and the slots but still converts the score; version 2 converts nothing.
        foreach (int version in new[] { 1, 2 })
        {
            // The same object is saved again with only its version changed, and Load reads it
            // directly without a boot.
            old.savedataVersion = version;
            old.Save();
            SaveDataContainer loaded = SaveDataContainer.Load();
            Assert.Equal(CupConfig.CupID.JAPAN, loaded.leagueSaveData.finishedCupID);
            Assert.Equal(WeaponID._SUPER_POWER, loaded.playerSaveData.fishingBox.GetSlotData(1));
            Assert.Equal(version == 1 ? 100 : 0, loaded.playerSaveData.GetTotalScore());
            // Whatever version was stored, the loaded container reports version 2.
            Assert.Equal(2, loaded.savedataVersion);
        }
    });
}
