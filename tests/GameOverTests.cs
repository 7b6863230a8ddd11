/*
 * Plays a run to its end through Launch and checks what the game-over flow shows and saves: the
 * continue offer and its countdown, a revive after a rewarded video, the try-again screen,
 * rewarded diamonds, interstitials on restart, level completion with sharing, and pause. Each test
 * opens its own Launch in a using block, starts a run with Play and ends it with Die. It then
 * feeds scripted clicks and waits through Do and reads the result from Screen, Printed, the save
 * file and static fields of GameManager and Telbetor_Init. Several tests set those statics first
 * to force a branch, such as no continues left or an interstitial timer that has run out.
 */
using System.IO;
using System.Linq;
using GameAnalyticsSDK;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverTests
{
    static Transform Player => Launch.Find<Transform>("Player");

    [Fact]
    public void LandingOffTheGroundEndsTheRunWithAContinueOffer()
    {
        using var game = new Launch();
        game.Play(1).Die();
        string screen = game.Screen();
        Assert.Contains("[ClickContinueButton]", screen);
        Assert.Matches(@"endLevelText: \d+ %", screen);
        Assert.False(Launch.Find<Player>("Player").enabled);
        Assert.True(Launch.Shown("RespawnPosFinder"));
        // No save exists while the continue offer stands; the save appears only once the offer has
        // lapsed.
        Assert.False(File.Exists(game.SaveFile));
        // Four seconds in, the countdown image is about half full, so the offer lasts about eight
        // seconds; after 8.2 s in total it has run out.
        game.Do("wait 4");
        Assert.InRange(Launch.Find<Image>("countdownImage").fillAmount, 0.4f, 0.6f);
        game.Do("wait 4.2");
        screen = game.Screen();
        Assert.Contains("endLevelText: TRY AGAIN!", screen);
        Assert.Contains("[ClickRestartButton]", screen);
        Assert.DoesNotContain("[ClickContinueButton]", screen);
        Assert.True(File.Exists(game.SaveFile));
    }

    [Fact]
    public void WithoutAContinueLeftDeathGoesStraightToTryAgain()
    {
        using var game = new Launch();
        game.Play(1);
        // With continuesLeft at zero before the death, the continue offer is skipped altogether.
        GameManager.continuesLeft = 0;
        game.Die();
        Assert.Contains("endLevelText: TRY AGAIN!", game.Screen());
    }

    [Fact]
    public void TheContinueOfferShowsTheProgress()
    {
        using var game = new Launch();
        game.Play(0.5);
        GameManager.score = 45;
        GameManager.currentGoal = 110;
        // 45 of 110 is 40.9 % and the text reads 41 %, so the percentage is not truncated.
        Launch.Manager.GameOverContinue();
        Assert.Equal("41 %", Launch.Manager.endLevelText.text);
        // Once goalIsAlmostCompleted is set, the same call shows ALMOST THERE! split across the
        // two text fields in place of the percentage.
        GameManager.goalIsAlmostCompleted = true;
        Launch.Manager.GameOverContinue();
        Assert.Equal("ALMOST THERE!", Launch.Manager.endLevelText.text + " " + Launch.Manager.endLevelText_Complete.text);
    }

    [Fact]
    public void AWatchedVideoRevivesThePlayerAfterACountdown()
    {
        using var game = new Launch();
        game.Play(1).Die();
        Vector3 respawn = Launch.Manager.respawnPosFinder.bestSpawnPos;
        int score = GameManager.score;
        Assert.Equal(-1f, respawn.x);
        game.Do("click ClickContinueButton", "wait 1.05");
        Assert.Contains("[ads] rewarded video completed", game.Printed());
        Assert.Equal(respawn, Player.position);
        Assert.Equal(0.54f, global::Player.jumpBaseDuration, 3);
        Assert.Equal(0, GameManager.continuesLeft);
        // About 1.05 s after the click the countdown still reads 3 and the player is held; 0.6 s
        // later control is back.
        Assert.Equal("3", Launch.Find<TextMesh>("cdText").text);
        Assert.False(Launch.Find<Player>("Player").enabled);
        game.Do("wait 0.6");
        Assert.True(Launch.Find<Player>("Player").enabled);
        Assert.False(Launch.Shown("CountdownFeedback"));
        Assert.Equal(score, GameManager.score); // the ground already passed scores no points again
        game.Do("wait 1");
        // A further second of play moves the player forward along z from the respawn point.
        Assert.True(Player.position.z > respawn.z);
    }

    [Fact]
    public void AVideoClosedEarlyGivesNoRevive()
    {
        using var game = new Launch();
        // After skipad the video counts as not finished, so there is no revive, the one continue
        // is kept, and home shows after the offer closes.
        game.Play(1).Die().Do("skipad", "click ClickContinueButton", "wait 1.1");
        Assert.Equal("YOU DIDN'T\nFINISH THE AD :(", Launch.Find<Text>("rewardGemsText").text);
        Assert.Equal(1, GameManager.continuesLeft);
        Assert.False(Launch.Shown("CountdownFeedback"));
        game.Do("wait 2.5");
        Assert.True(Launch.Shown("home_Top"));

        // The TEST variant of the continue button revives without a video: the continue is used up
        // and the countdown starts at once.
        game.Play(1).Die().Do("click ClickContinueButtonTEST", "wait 0.1");
        Assert.Equal(0, GameManager.continuesLeft);
        Assert.True(Launch.Shown("CountdownFeedback"));
    }

    [Fact]
    public void AWatchedVideoGivesFiveDiamonds()
    {
        using var game = new Launch();
        Telbetor_Init.gamesPlayedInThisSession = 1; // this run is the session's second game
        // disableContinueEnableRestart ends the offer so the free gems button can be clicked; 15
        // diamonds after a 5-gem reward means the run began with 10.
        game.Play(1).Die().Do("click disableContinueEnableRestart", "click ClickFreeGemsButton", "wait 1.1");
        Assert.Equal("YOU EARNED\n5 GEMS!", Launch.Find<Text>("rewardGemsText").text);
        Assert.Equal(15, GameManager.diamonds);
        Assert.Contains("\"savedDiamonds\":15", File.ReadAllText(game.SaveFile));
        game.Do("wait 2.6");
        Assert.Contains("homeDiamondsUI: 15", game.Screen());
    }

    [Fact]
    public void TheFreeGemsOfferFollowsTheGameCount()
    {
        using var game = new Launch();
        // Each pair is the game count set before the run and whether the free gems button stays
        // active after GameOverFinished: 2 hides it, 0 and 13 keep it; Relaunch gives each case a
        // fresh game.
        foreach (var (gamesBefore, stays) in new[] { (2, false), (0, true), (13, true) })
        {
            Telbetor_Init.gamesPlayedInThisSession = gamesBefore;
            game.Play(0.2);
            Launch.Manager.freeGemsButton.SetActive(true);
            Launch.Manager.GameOverFinished();
            Assert.Equal(stays, Launch.Manager.freeGemsButton.activeSelf);
            game.Relaunch();
        }
    }

    [Fact]
    public void RestartShowsAnInterstitialOnlyWhenItsTimeHasCome()
    {
        using var game = new Launch();
        // With the interstitial timer not run out, restart goes straight home.
        game.Play(1).Die().Do("click disableContinueEnableRestart", "click ClickRestartButton", "wait 0.05");
        Assert.DoesNotContain("[ads] interstitial shown", game.Printed());
        Assert.True(Launch.Shown("home_Top"));

        // With the timer at 1 the restart shows an interstitial, home stays hidden until it
        // closes, and the timer starts again from 30.
        Telbetor_Init.timerToNextInter = 1;
        game.Play(1).Die().Do("click disableContinueEnableRestart", "click ClickRestartButton", "wait 0.5");
        Assert.Contains("[ads] interstitial shown", game.Printed());
        Assert.False(Launch.Shown("home_Top"));
        Assert.Equal(30f, Telbetor_Init.timerToNextInter);
        game.Do("wait 0.6");
        Assert.True(Launch.Shown("home_Top"));

        // A bought no-ads outranks a timer already past zero, so no interstitial shows.
        GameManager.purchasedNoAds = true;
        Telbetor_Init.timerToNextInter = -5;
        game.Play(1).Die().Do("click disableContinueEnableRestart", "click ClickRestartButton", "wait 0.05");
        Assert.DoesNotContain("[ads] interstitial shown", game.Printed());
        Assert.True(Launch.Shown("home_Top"));
    }

    /// <summary>
    /// Sets score 88 during the run, then steps the game until arrivedAtEnd turns true; the assert
    /// fails the test if that never happens.
    /// </summary>
    static void CompleteLevel(Launch game)
    {
        game.Play(0.5);
        GameManager.score = 88;
        Assert.True(game.Until(() => GameManager.arrivedAtEnd));
    }

    [Fact]
    public void ReachingTheEndCompletesTheLevel()
    {
        using var game = new Launch();
        CompleteLevel(game);
        // Completing the first level moves currentLevel from 0 to 1 and reports it to the save,
        // the level leaderboard and analytics.
        Assert.Equal(1, GameManager.currentLevel);
        Assert.Contains("\"savedCurrentLevel\":1", File.ReadAllText(game.SaveFile));
        Assert.Equal(1, PlayGamesPlatform.Scores[HighHoopsGameServices.leaderboard_level]);
        Assert.Equal("progression Complete Level_01", GameAnalytics.Events.Last());
        Assert.True(Launch.Shown("whiteFade"));
        // The end screen follows the white fade within 3.1 s, and the player is hidden by then.
        game.Do("wait 3.1");
        string screen = game.Screen();
        Assert.Contains("endLevelText: LEVEL 1", screen);
        Assert.Contains("endLevelText_Complete: COMPLETED!", screen);
        Assert.Contains("[ShareScreenshotAndRestart]", screen);
        Assert.False(Launch.Shown("Player"));
    }

    [Fact]
    public void SharingSendsTheScreenshotAndSkippingChecksForAnInterstitial()
    {
        using var game = new Launch();
        CompleteLevel(game);
        game.Do("wait 3.1");
        // Calling Printed here drops earlier output, so the next call holds only what the share
        // produces.
        game.Printed();
        game.Do("click ShareScreenshotAndRestart", "wait 0.05");
        string png = Path.Combine(game.Data, "cache", "SharedScreen.png");
        // Only the first four PNG signature bytes are compared, since the captured screen is
        // blank.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png).Take(4));
        string shared = game.Printed();
        Assert.Contains("[share] text: OMG! I just completed Level 1 ", shared);
        Assert.Contains("[share] file: " + png, shared);
        Assert.True(Launch.Shown("home_Top"));

        // A second completion tests the skip path with the interstitial timer already at zero.
        CompleteLevel(game);
        game.Do("wait 3.1");
        Telbetor_Init.timerToNextInter = 0;
        game.Do("click ClickSkipShareAndCheckInter", "wait 0.05");
        Assert.Contains("[ads] interstitial shown", game.Printed());
    }

    [Fact]
    public void PauseStopsTimeAndResumesAfterACountdown()
    {
        using var game = new Launch();
        // Pause is clicked one second into the run; while timeScale is 0, another second must
        // leave z unchanged.
        game.Play(1).Do("click ClickPauseButton", "wait 1");
        float z = Player.position.z;
        game.Do("wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(z, Player.position.z);
        Assert.True(Launch.Shown("pausedImage"));
        // Unpausing starts a countdown rather than resuming at once: it shows 3 and hides the
        // pause button. Within half a second timeScale is back to 1 and the countdown object is
        // gone, and the button returns only about three seconds later.
        game.Do("click ClickPauseButton", "wait 0.05");
        Assert.Equal("3", Launch.Find<TextMesh>("cdText").text);
        Assert.DoesNotContain("[ClickPauseButton]", game.Screen());
        game.Do("wait 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(global::Player.paused || Launch.Shown("PauseCountdown(Clone)"));
        game.Do("wait 1");
        Assert.True(Player.position.z > z);
        game.Do("wait 3");
        Assert.Contains("[ClickPauseButton]", game.Screen());
    }
}
