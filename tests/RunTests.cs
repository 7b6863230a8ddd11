/*
 * Each test starts a game through Launch, steers it with scripted commands (waits, key presses,
 * touches and taps) given to Do, or runs it until a condition holds with Until, and then checks
 * the static game state on GameManager, Player and MapBuilder, plus the scene objects. The Player
 * property below hides the Player type, so the type's static fields are reached as global::Player.
 * Ahead and Centre set up a ring the ball is sure to meet: they pick the next ring at least three
 * units in front and pin it to the middle of the track.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    static Transform Player => Launch.Find<Transform>("Player");

    /// <summary>The nearest object of that name ahead of the ball.</summary>
    static GameObject Ahead(string name) => EngineHost.Objects.Where(g => g.name == name && g.transform.position.z > Player.position.z + 3)
        .OrderBy(g => g.transform.position.z).First();

    /// <summary>Stops a ring's sliding and puts it on the middle of the track.</summary>
    static void Centre(GameObject ring)
    {
        // With the sliding script off, the ring keeps the position set on the next line for the
        // rest of the run.
        ring.GetComponent<Ring_MoveRotate>().enabled = false;
        // x 0 and y 1 put the ring where the ball passes straight through it; z is kept so the
        // ring stays at its place along the track.
        ring.transform.position = new Vector3(0, 1, ring.transform.position.z);
    }

    [Fact]
    public void HopsScoreAPointEverySixUnits()
    {
        using var game = new Launch();
        game.Play(0.1);
        Centre(Ahead("Ring"));
        // Two hops have been scored by z 12.5, at one point for each six units travelled.
        Assert.True(game.Until(() => Player.position.z > 12.5f));
        Assert.Equal(2, GameManager.score);
        // A centred ring is met squarely, so the combo becomes 1.
        Assert.True(game.Until(() => GameManager.combo == 1));
        game.Do("wait 0.02");
        Assert.Equal(3, GameManager.score); // the ring's point came as its combo, 1
        // The progress slider carries the raw score, not a fraction of the goal.
        Assert.Equal(3f, Launch.Manager.progressSlider.value);
        Assert.Equal("3", Launch.Manager.scoreUI.text);
    }

    [Fact]
    public void TheScoreStopsAtTheGoalAndTheEndPieceComesNearIt()
    {
        using var game = new Launch();
        game.Play(0.1);
        // 89 is just below the default goal of 100, so the run soon reaches the almost-completed
        // state.
        GameManager.score = 89;
        Assert.True(game.Until(() => GameManager.goalIsAlmostCompleted));
        game.Do("wait 0.3");
        Assert.True(Launch.Find<Transform>("EndMap").position.z > Player.position.z);
        Assert.True(MapBuilder.piecesOnMap >= 10); // no more pieces
        // These four writes act out a ring scored with combo 8 at 95, which would reach 103; the
        // asserts expect the score and the slider to stop at 100 and the slider fill to turn fully
        // green.
        GameManager.score = 95;
        GameManager.combo = 8;
        GameManager.gotRing = true;
        GameManager.mustIncreaseScore = true;
        game.Do("wait 0.02");
        Assert.Equal(100, GameManager.score);
        Assert.Equal(100f, Launch.Manager.progressSlider.value);
        Assert.Equal(1f, Launch.Manager.sliderFillBG.color.g);
    }

    [Fact]
    public void DraggingSteersWithinTheBordersAndDevKeysChangeThePace()
    {
        using var game = new Launch();
        game.Play(0.5);
        // The up and down arrows step the jump level, S switches the time scale between 1 and 0.1,
        // and P pauses and resumes.
        game.Do("key UpArrow");
        Assert.Equal(2, global::Player.ballJumpLevel);
        game.Do("key DownArrow");
        Assert.Equal(1, global::Player.ballJumpLevel);
        game.Do("key S");
        Assert.Equal(0.1f, Time.timeScale);
        // S first returns the pace to normal; P then pauses.
        game.Do("key S", "key P");
        Assert.Equal(0f, Time.timeScale);
        game.Do("key P");
        Assert.Equal(1f, Time.timeScale);

        // A drag from 0.5 to 0.55 of the screen width moves the dummy to x 0.9, and the ball
        // follows it within 0.1.
        game.Do("touch 0.5", "wait 0.1", "touch 0.55", "wait 0.5");
        Assert.Equal(0.9f, Launch.Find<Transform>("PlayerDummy").position.x, 2);
        Assert.Equal(0.9f, Player.position.x, 1);
        // A drag far to the right stops at x 3, the border.
        game.Do("touch 0.95", "wait 0.1");
        Assert.Equal(3f, Launch.Find<Transform>("PlayerDummy").position.x);
    }

    [Fact]
    public void PiecesArePlacedAheadAndRemovedBehindAndZonesShortenJumps()
    {
        using var game = new Launch();
        game.Play(0.1);
        GameObject[] Pieces() => EngineHost.Objects.Where(g => g.CompareTag("MapElement")).ToArray();
        // A run opens with four track pieces.
        Assert.Equal(4, Pieces().Length);
        Assert.True(game.Until(() => Player.position.z > 200));
        Assert.False(Launch.Shown("StartPiece"));
        // Pieces behind the ball go away: each piece's far end (its z plus 42) stays within 70
        // units behind the ball.
        Assert.All(Pieces(), p => Assert.True(p.transform.position.z + 42 > Player.position.z - 70));
        Assert.Contains(Pieces(), p => p.transform.position.z > Player.position.z);
        // Pillars sit between 12.5 and 20 along their piece.
        Assert.All(EngineHost.Objects.Where(g => g.name == "Pillar"), p => Assert.InRange(p.transform.localPosition.z, 12.5f, 20f));
        Assert.Equal(1, GameManager.currentZone);
        // Passing the first switch, placed at z 263, moves the run into zone 1, and the base jump
        // time falls to 0.48.
        Assert.Equal(263f, Launch.Find<Transform>("DifficultySwitch(Clone)").position.z);
        Assert.True(game.Until(() => global::Player.jumpBaseDuration < 0.5f));
        Assert.Equal(0.48f, global::Player.jumpBaseDuration, 3);
    }

    [Fact]
    public void APerfectRingRaisesTheComboAndItsBodyResetsIt()
    {
        using var game = new Launch();
        game.Play(0.1);
        Centre(Ahead("Ring"));
        // Output printed so far is read and dropped here; the next read is checked for the combo's
        // sound, vibration and particle lines.
        game.Printed();
        Assert.True(game.Until(() => GameManager.combo == 1));
        game.Do("wait 0.05");
        string fx = game.Printed();
        Assert.Contains("[audio] SoundPlayer: combo2", fx);
        Assert.Contains("[vibrate] pattern 0,30,30,30,30,30", fx);
        Assert.Contains("DOING BOOST PARTICLE", fx);
        Assert.Equal("+1", Launch.Find<TextMesh>("comboText").text);
        Assert.Contains(EngineHost.Objects, g => g.name == "RingParticle1(Clone)" && g.GetComponent<ParticleSystem>().isPlaying);

        var ring = Ahead("Ring");
        Centre(ring);
        // Dragging to 0.5722 moves the ball sideways so it hits the ring's body rather than its
        // centre.
        game.Do("touch 0.5", "wait 0.1", "touch 0.5722");
        // Hitting the body resets the combo to 0 and plays the bump sound; the asserts expect the
        // ring to stay still and its centre part to be marked as touched.
        Assert.True(game.Until(() => GameManager.combo == 0));
        Assert.Contains("[audio] SoundPlayer: bump", game.Printed());
        Assert.False(ring.GetComponent<Ring_MoveRotate>().enabled);
        Assert.True(ring.GetComponentInChildren<Ring_Perfect>().hasBeenTouched);
    }

    [Fact]
    public void LandingOnACubeSquashesItAndRaisesTheJump()
    {
        using var game = new Launch();
        game.Play(0.1);
        Assert.True(game.Until(() => global::Player.touchedCube));
        var cube = EngineHost.Objects.Where(g => g.name == "EnemyCube").OrderBy(g => System.Math.Abs(g.transform.position.z - Player.position.z)).First();
        // The time of the squash is kept so the cube's removal can be checked to fall between 1.45
        // and 1.55 seconds after it.
        float squashed = Time.time;
        Assert.True(game.Until(() => global::Player.ballJumpLevel == 2));
        // Landing on the cube raises the jump level to 2 and turns the camera up, with the camera
        // rig at most one unit behind the ball.
        Assert.True(CamMover.mustRotCamAxisUp);
        Assert.InRange(Launch.Find<Transform>("CamRig").position.z, Player.position.z - 1, Player.position.z);
        game.Until(() => Time.time > squashed + 1.45f);
        Assert.False(cube == null);
        game.Do("wait 0.1");
        // Unity's overloaded == makes a destroyed object compare equal to null.
        Assert.True(cube == null);
    }

    [Fact]
    public void ADiamondAddsOne()
    {
        using var game = new Launch();
        game.Play(0.1);
        // Ten diamonds are the starting count, so one diamond picked up gives 11.
        Assert.True(game.Until(() => GameManager.diamonds == 11));
        Assert.Contains(EngineHost.Objects, g => g.name == "ParticleDiamondCollect(Clone)");
    }

    [Fact]
    public void ZoneSwitchesKeepJumpsAndSmoothingWithinBounds()
    {
        using var game = new Launch();
        game.Play(0.1);
        var zone = Object.Instantiate(Launch.Manager.mapBuilder.difficultySwitch).GetComponent<DifficultySwitch>();
        var ball = Launch.Find<Collider>("Player");
        // 0.36 goes down to 0.35 and no lower; the finger smoothing is set to 0.015.
        global::Player.jumpBaseDuration = 0.36f;
        zone.OnTriggerEnter(ball);
        Assert.Equal(0.35f, global::Player.jumpBaseDuration);
        Assert.Equal(0.015f, global::Player.fingerSmoothValue);
        // With difficulty 10, the asserts expect a base of 0.5 to come down into the range 0.46 to
        // 0.475.
        GameManager.difficulty = 10;
        global::Player.jumpBaseDuration = 0.5f;
        zone.OnTriggerEnter(ball);
        Assert.InRange(global::Player.jumpBaseDuration, 0.46f, 0.475f);
        GameManager.difficulty = 60;
        // A base of 2 comes down to 1, the cap.
        global::Player.jumpBaseDuration = 2f;
        zone.OnTriggerEnter(ball);
        Assert.Equal(1f, global::Player.jumpBaseDuration);
        // Only the ball's collider sets off the switch; the track destroyer's leaves the duration
        // as it was.
        zone.OnTriggerEnter(Launch.Find<Collider>("MapDestroyer"));
        Assert.Equal(1f, global::Player.jumpBaseDuration);
    }

    [Fact]
    public void TheTrackDestroyerRemovesOnlyMapBlocksInItsTrigger()
    {
        using var game = new Launch(toGame: false);
        // A 4 by 4 trigger at the origin covers the block at x 1 but not the one at x 10.
        var destroyer = new GameObject("TrackDestroyer");
        var area = destroyer.AddComponent<BoxCollider2D>();
        area.isTrigger = true;
        area.size = new Vector2(4, 4);
        destroyer.AddComponent<TrackDestroyer>();
        GameObject Block(string tag, float x)
        {
            var g = new GameObject("Block") { tag = tag };
            g.transform.position = new Vector3(x, 0, 0);
            g.AddComponent<BoxCollider2D>();
            return g;
        }
        var inside = Block("MapBlock", 1);
        // Tagged Ground, this block shares the trigger with the first one but is kept, so only the
        // MapBlock tag gets a block removed.
        var other = Block("Ground", 1);
        var away = Block("MapBlock", 10);
        game.Do("wait 0.1");
        Assert.True(inside == null);
        Assert.False(other == null || away == null);
    }
}
