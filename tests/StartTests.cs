/*
 * The tests follow a game from the splash scene to the first run. They check the start-up logs and
 * fades, the reading back of the saved purchase marker, the home screen built from the saved
 * profile, the start of a run, and the goal set for each level. The purchase marker is stored with
 * BinaryFormatter, and only a file holding its own type is accepted.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashStartsTheServicesThenLoadsTheGame()
    {
        using var game = new Launch(toGame: false);
        string boot = game.Printed();
        Assert.Contains("[android] com.telbetor.promotion.Unity3d.Unity3dHelper.showPromotion()", boot);
        Assert.Contains("[ads] network started", boot);
        Assert.Contains("[analytics] initialized", boot);
        Assert.Contains("[play games] signed in", boot);
        Assert.True(Social.localUser.authenticated);

        // By 2.5 seconds the logo has faded below half opacity; by 3.9 the white fade is well up
        // but the game scene is not shown yet; by 4.2 it is loaded and the loader is gone.
        game.Do("wait 2.5");
        Assert.True(Launch.Find<Image>("LogoPage").color.a < 0.5f);
        game.Do("wait 1.4");
        Assert.False(Launch.Shown("GameManager"));
        Assert.True(Launch.Find<Image>("WhiteFadePage").color.a > 0.5f);
        game.Do("wait 0.3");
        Assert.True(Launch.Shown("GameManager"));
        Assert.False(Launch.Shown("Loader"));
        // The start-up objects are kept into the game scene together with the login status text.
        Assert.True(Launch.Shown("Telbetor_Init") && Launch.Shown("Heyzap") && Launch.Shown("loginStatusText"));
    }

    [Serializable]
    class Foreign { public bool savedPlayerIAP = true; }

    [Fact]
    public void TheIapMarkerIsReadBackAndOnlyItsOwnTypeIsAccepted()
    {
        using var game = new Launch();
        Telbetor_Init.playerIAP = true;
        Launch.Find<Telbetor_Init>("Telbetor_Init").PlayerIAPSave();
        game.Relaunch();
        Assert.True(Telbetor_Init.playerIAP);
        // With the purchase marker set, no promotion is shown at start.
        Assert.DoesNotContain("showPromotion", game.Printed());

        // This is the error the next relaunch is expected to log.
        game.ExpectedError = "Unexpected type in IAP save";
#pragma warning disable SYSLIB0011
        using (var file = File.Create(Path.Combine(game.Data, "playerIAP.dat"))) new BinaryFormatter().Serialize(file, new Foreign());
#pragma warning restore SYSLIB0011
        game.Relaunch();
        // A rejected file leaves the marker false.
        Assert.False(Telbetor_Init.playerIAP);
        Assert.Contains("Unexpected type in IAP save", game.Printed());
    }

    [Fact]
    public void HomeShowsTheSavedProfile()
    {
        using var game = new Launch();
        string home = game.Screen();
        Assert.Contains("homeCurrentLevelUI: LEVEL 1", home);
        Assert.Contains("homeDiamondsUI: 10", home);
        Assert.Contains("[ClickIAPButton]", home);
        Assert.Contains("goalUI: 100", home);
        Assert.True(Heyzap.HZBannerAd.IsShowing);
        // The chosen skin is the Ball's third child, a clone of Skin1 by default.
        Assert.Equal("Skin1(Clone)", Launch.Find<Transform>("Ball").GetChild(2).name);

        var gm = Launch.Manager;
        GameManager.currentLevel = 5;
        GameManager.diamonds = 40;
        gm.skinsUnlocked[1] = true;
        gm.currentSkinIndex = 1;
        GameManager.purchasedNoAds = true;
        gm.Save();
        game.Relaunch();
        home = game.Screen();
        Assert.Contains("homeCurrentLevelUI: LEVEL 6", home);
        Assert.Contains("homeDiamondsUI: 40", home);
        Assert.DoesNotContain("[ClickIAPButton]", home);
        // Level 5 gives a goal of 125, or 100 plus 5 for each level.
        Assert.Contains("goalUI: 125", home);
        // With no-ads bought, the IAP button is gone and the banner is hidden.
        Assert.False(Heyzap.HZBannerAd.IsShowing);
        Assert.Equal("Skin2(Clone)", Launch.Find<Transform>("Ball").GetChild(2).name);
    }

    [Fact]
    public void TappingStartBeginsARun()
    {
        using var game = new Launch();
        game.Do("tap StartButton", "wait 0.1");
        Assert.False(Launch.Shown("home_Top"));
        Assert.True(Launch.Shown("inGame_Top") && Launch.Shown("ClickPauseButton"));
        Assert.True(Launch.Find<Player>("Player").enabled);
        Assert.True(Launch.Find<CamMover>("CamRig").enabled);
        // Each run started adds one to the session count, and the analytics log records a start
        // event at score 0.
        Assert.Equal(1, Telbetor_Init.gamesPlayedInThisSession);
        Assert.Contains("progression Start Level score 0", GameAnalytics.Events);
    }

    [Fact]
    public void TheGoalGrowsWithTheLevel()
    {
        using var game = new Launch();
        // The goal grows by 5 a level up to level 20 (200), then by 2 a level, so level 21 gives
        // 202 and level 30 gives 220.
        foreach (var (level, goal) in new[] { (0, 100), (20, 200), (21, 202), (30, 220) })
        {
            GameManager.currentLevel = level;
            // Confirming a level from the cheat menu sets the goal for the level that was just
            // set.
            Launch.Manager.Cheat_Confirm_Level();
            game.Do("wait 0.1");
            Assert.Equal(goal, GameManager.currentGoal);
        }
    }
}
