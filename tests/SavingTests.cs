/*
 * Each test writes the player profile to the save file and then brings the game back, by reloading
 * scene 1 or by a relaunch, to check what comes back; one test starts from a broken file and
 * checks that the new-player defaults are used. The home screen shows the saved level plus one.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SavingTests
{
    [Fact]
    public void SaveThenLoadRoundTripsTheProfile()
    {
        using var game = new Launch();
        var gm = Launch.Manager;
        GameManager.currentLevel = 6;
        gm.currentSkinIndex = 2;
        GameManager.diamonds = 33;
        gm.skinsUnlocked[2] = true;
        GameManager.settingsVibOn = false;
        GameManager.settingsSoundOn = false;
        GameManager.purchasedNoAds = true;
        gm.Save();

        // Reloading the scene creates a new manager, so gm must be looked up again before the
        // profile is read.
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        game.Do("wait 0.1");
        gm = Launch.Manager;
        Assert.Equal(6, GameManager.currentLevel);
        Assert.Equal(2, gm.currentSkinIndex);
        Assert.Equal(33, GameManager.diamonds);
        Assert.True(gm.skinsUnlocked[2]);
        // A skin that was never unlocked stays locked.
        Assert.False(gm.skinsUnlocked[1]);
        Assert.False(GameManager.settingsVibOn);
        Assert.False(GameManager.settingsSoundOn);
        Assert.True(GameManager.purchasedNoAds);
        Assert.Contains("homeCurrentLevelUI: LEVEL 7", game.Screen());
    }

    [Fact]
    public void MalformedSaveLeavesTheNewPlayerDefaults()
    {
        // The save holds JSON cut off after its first field, which cannot be parsed, so the player
        // starts at level 0 with 10 diamonds, sound on, the first skin unlocked and a goal of 100.
        using var game = new Launch(beforeStart: data => File.WriteAllText(Path.Combine(data, "playerSave.dat"), "{\"savedCurrentLevel\": 4,"));
        Assert.Equal(0, GameManager.currentLevel);
        Assert.Equal(10, GameManager.diamonds);
        Assert.True(GameManager.settingsSoundOn);
        Assert.True(Launch.Manager.skinsUnlocked[0]);
        Assert.Equal(100, GameManager.currentGoal);
    }

    [Fact]
    public void EraseRemovesTheSave()
    {
        using var game = new Launch();
        GameManager.diamonds = 50;
        Launch.Manager.Save();
        // The cheat menu opens only after its button is clicked 31 times.
        for (int i = 0; i < 31; i++) game.Do("click ClickOpenCheatMenu");
        game.Do("click EraseSaveFile");
        Assert.False(File.Exists(game.SaveFile));
        game.Relaunch();
        Assert.Equal(10, GameManager.diamonds);
    }
}
