/*
 * Checks the home menu's side screens through Launch: the settings toggles and outside links, the
 * skin selector with buying, selecting, snapping and a spare slot, the no-ads purchase against a
 * failing and then a paying store, leaderboard sign-in, and the hidden cheat menu. Tests act with
 * scripted clicks, swipes and waits through Do. They read back the screen text, printed output,
 * the save file and static state. OpenCheatMenu clicks the hidden button 31 times, the count the
 * cheat menu test shows is needed, since 30 leaves the panel closed.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static Launch OpenCheatMenu(Launch game)
    {
        for (int i = 0; i < 31; i++) game.Do("click ClickOpenCheatMenu");
        return game;
    }

    [Fact]
    public void SettingsSilenceSoundAndVibrationAndOpenTheLinks()
    {
        using var game = new Launch();
        game.Do("click OpenSettings", "click ChangeVibrationSetting", "click ChangeSoundSetting");
        // Both settings start on, so one click of each turns both off and hides their on sprites.
        Assert.False(GameManager.settingsVibOn || GameManager.settingsSoundOn);
        string screen = game.Screen();
        Assert.DoesNotContain("(spriteVibOn)", screen);
        Assert.DoesNotContain("(spriteSoundOn)", screen);
        Assert.DoesNotContain("[ShowGDPRWindow]", screen);
        game.Do("click RateApp", "click ClickFacebookButton", "click ClickInstagramButton");
        string links = game.Printed();
        Assert.Contains("[url] market://details?id=" + Application.identifier, links);
        Assert.Contains("[url] https://www.facebook.com/telbetorgames?fref=ts", links);
        Assert.Contains("[url] https://www.instagram.com/telbetor", links);

        // A three-second run must score and build a combo yet print no vibration or sound line, so
        // the settings hold during play.
        game.Do("click CloseSettings").Play(3);
        string run = game.Printed();
        Assert.True(GameManager.score > 3 && GameManager.combo > 0);
        Assert.DoesNotContain("[vibrate]", run);
        Assert.DoesNotContain("[audio] SoundPlayer", run);
    }

    [Fact]
    public void ASkinIsBoughtSelectedAndWornButNotWithTooFewDiamonds()
    {
        using var game = new Launch();
        var gm = Launch.Manager;
        // The -400 swipe brings the skin at index 2 into view at price 25; with the starting 10
        // diamonds the first buy fails, leaves 10 and tints the button red.
        game.Do("click ClickOpenSkinSelector", "wait 0.3", "swipe -400", "wait 0.5");
        string screen = game.Screen();
        Assert.Contains("[BuySkin]", screen);
        Assert.Contains("priceText: 25", screen);
        game.Do("click BuySkin", "wait 0.1");
        Assert.Equal(10, GameManager.diamonds);
        Assert.False(gm.skinsUnlocked[2]);
        Assert.Equal(Color.red.g, Launch.Find<Image>("BuySkin").color.g);

        // With 30 diamonds the buy leaves 30 - 25 = 5 and unlocks index 2, saved before any
        // confirm.
        GameManager.diamonds = 30;
        game.Do("click BuySkin", "wait 0.1");
        Assert.Equal(5, GameManager.diamonds);
        Assert.True(gm.skinsUnlocked[2]);
        Assert.Contains("\"savedDiamonds\":5", File.ReadAllText(game.SaveFile));
        Assert.True(Launch.Find<MeshRenderer>("Skin3").enabled);
        // Confirming makes index 2 current and puts a Skin3 clone on the ball in place of the
        // Skin1 one.
        game.Do("click ClickOkSelectSkin", "wait 0.1");
        Assert.Equal(2, gm.currentSkinIndex);
        Assert.Contains("\"savedCurrentSkinIndex\":2", File.ReadAllText(game.SaveFile));
        var worn = Launch.Find<Transform>("Ball").Cast<Transform>().Select(t => t.name).ToList();
        Assert.Contains("Skin3(Clone)", worn);
        Assert.DoesNotContain("Skin1(Clone)", worn);
        Assert.True(Launch.Shown("home_Top") && Camera.main.name == "Main Camera");

        // While the selector is open no camera counts as main; going back restores the main
        // canvas.
        game.Do("click ClickOpenSkinSelector", "wait 0.1");
        Assert.Null(Camera.main);
        game.Do("click ClickBackButton");
        Assert.False(Launch.Shown("SkinSelectCanvas"));
        Assert.True(Launch.Shown("MainCanvas"));
    }

    [Fact]
    public void TheSkinListSnapsToTheNearestSlotWithinItsEnds()
    {
        using var game = new Launch();
        game.Do("click ClickOpenSkinSelector", "wait 0.1");
        var list = Launch.Find<RectTransform>("SkinList");
        // Each pair is a swipe distance and the x the list must settle on a second later; results
        // snap to a slot and stay between 0 and -400 however far the swipe goes.
        foreach (var (swipe, slot) in new[] { (-250, -200), (-100, -400), (-300, -400), (500, 0), (-300, -400), (450, 0) })
        {
            game.Do("swipe " + swipe, "wait 1");
            Assert.Equal(slot, list.anchoredPosition.x, 0);
        }
    }

    [Fact]
    public void ASpareSlotDoesNotStopTheHighlight()
    {
        // The scene is built by hand: with toGame false, the private Game builder found by
        // reflection is registered for scene 1, and a fourth slot is added at x 600, past the
        // list's end.
        using var game = new Launch(toGame: false);
        var build = typeof(Scenes).GetMethod("Game", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        EngineHost.Register(1, () =>
        {
            build.Invoke(null, null);
            var selector = Launch.Find<SkinSelector>("SkinSelector");
            var spare = new GameObject("SkinSlot4", typeof(RectTransform));
            spare.transform.SetParent(Launch.Find<Transform>("SkinList"));
            ((RectTransform)spare.transform).anchoredPosition = new Vector2(600, 0);
            selector.skinSlots = selector.skinSlots.Append(spare).ToArray();
        });
        // Even with the spare slot present, a -350 swipe must still land on a skin that offers
        // BuySkin.
        game.Do("wait 4.5", "click ClickOpenSkinSelector", "wait 0.3", "swipe -350");
        Assert.Contains("[BuySkin]", game.Screen());
    }

    [Fact]
    public void TheNoAdsPurchaseFailsUnpaidAndRemovesAdsWhenPaid()
    {
        using var game = new Launch();
        // The first store attempt shows a waiting message and hides the button, then reports
        // PurchasingUnavailable and brings the button back.
        game.Do("click ClickIAPButton");
        Assert.Equal("CONTACTING STORE...", Launch.Find<Text>("homeMessageText").text);
        Assert.DoesNotContain("[ClickIAPButton]", game.Screen());
        game.Do("wait 0.05");
        string screen = game.Screen();
        Assert.Contains("homeMessageText: YOUR PURCHASE COULD NOT BE COMPLETED.  Reason: PurchasingUnavailable", screen);
        Assert.Contains("[ClickIAPButton]", screen);
        Assert.False(GameManager.purchasedNoAds);

        // After AnswerPaidInTest the next attempt succeeds: both no-ads flags are set and saved,
        // playerIAP.dat is written, and the banner and message are gone.
        UnityEngine.Purchasing.Store.AnswerPaidInTest();
        game.Do("click ClickIAPButton", "wait 0.05");
        Assert.True(GameManager.purchasedNoAds && Telbetor_Init.playerIAP);
        Assert.Contains("\"savedPurchasedNoAds\":true", File.ReadAllText(game.SaveFile));
        Assert.True(File.Exists(Path.Combine(game.Data, "playerIAP.dat")));
        Assert.False(Heyzap.HZBannerAd.IsShowing);
        Assert.False(Launch.Shown("home_Message"));
        Assert.DoesNotContain("[ClickIAPButton]", game.Screen());
    }

    [Fact]
    public void TheLeaderboardIsShownSigningInFirstWhenNeeded()
    {
        using var game = new Launch();
        game.Do("click ClickShowLeaderboard");
        Assert.Contains("[play games] leaderboards:", game.Printed());
        ((PlayGamesPlatform)Social.Active).SignOut();
        game.Printed();
        game.Do("click ClickShowLeaderboard");
        string shown = game.Printed();
        Assert.InRange(shown.IndexOf("[play games] signed in"), 0, shown.IndexOf("[play games] leaderboards:"));
    }

    [Fact]
    public void TheCheatMenuChangesTheLevelAndTheNoAdsState()
    {
        using var game = new Launch();
        // Thirty clicks leave the panel closed and the 31st opens it; from level 0, +10, +1 and -1
        // give 10, shown as LV 11 because the display adds one.
        for (int i = 0; i < 30; i++) game.Do("click ClickOpenCheatMenu");
        Assert.False(Launch.Shown("debugPanel"));
        game.Do("click ClickOpenCheatMenu", "click Cheat_Level_PlusTen", "click Cheat_Level_Plus", "click Cheat_Level_Minus");
        Assert.Contains("homeCurrentLevelUI: GO TO LV: 11", game.Screen());
        // Confirming shows the new level, saves 10 and posts it to the level leaderboard.
        game.Do("click Cheat_Confirm_Level", "wait 0.05");
        Assert.Contains("homeCurrentLevelUI: LEVEL 11", game.Screen());
        Assert.Contains("\"savedCurrentLevel\":10", File.ReadAllText(game.SaveFile));
        Assert.Equal(10, PlayGamesPlatform.Scores[HighHoopsGameServices.leaderboard_level]);

        // The toggle reveals the no-ads switch, which flips both flags together on each click;
        // CheatNoAdsCompleted sets no-ads and hides the banner.
        OpenCheatMenu(game).Do("click clickToggleCheatBtn", "click Cheat_SwitchNoAdsStatus");
        Assert.True(GameManager.purchasedNoAds && Telbetor_Init.playerIAP);
        Assert.Equal("No Ads =\nTrue", Launch.Find<Text>("testNoAdsStatusText").text);
        game.Do("click Cheat_SwitchNoAdsStatus");
        Assert.False(GameManager.purchasedNoAds || Telbetor_Init.playerIAP);
        game.Do("click CheatNoAdsCompleted");
        Assert.True(GameManager.purchasedNoAds);
        Assert.False(Heyzap.HZBannerAd.IsShowing);
    }

    [Fact]
    public void CheatLevelsNeverGoBelowTheFirst()
    {
        using var game = new Launch();
        var gm = Launch.Manager;
        // Each triple is a start level, a step and the expected result: minus one from 1 gives 0
        // and from 2 gives 1, minus ten from 10 gives 0 and from 15 gives 5.
        foreach (var (from, step, to) in new (int, Action, int)[] { (1, gm.Cheat_Level_Minus, 0), (2, gm.Cheat_Level_Minus, 1), (10, gm.Cheat_Level_MinusTen, 0), (15, gm.Cheat_Level_MinusTen, 5) })
        {
            GameManager.currentLevel = from;
            step();
            Assert.Equal(to, GameManager.currentLevel);
        }
    }
}
