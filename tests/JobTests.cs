/*
 * Each test drives a freshly built scene through Run's text commands, then checks game state,
 * scene objects and printed output for one player-facing job: starting and pausing runs, ball
 * waves, scoring, game over and continue, wheel and turret input, modes, settings, menus and
 * leaderboards. The SceneTests constructor supplies the scene, seed 1 and an empty PlayerPrefs
 * file. So each test starts in CLASSIC mode with no saved values. The times given to "wait" bound
 * when delayed effects must happen.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

/// <summary>One test a job, run from the start's commands.</summary>
public class JobTests : SceneTests
{
    [Fact]
    public void StartPauseAndResumeARun()
    {
        // Before any run has started, unpausing leaves the game paused; only starting a run clears
        // the pause.
        Run("call GameState GameState.UnpauseGame");
        Assert.True(State.isPaused);
        Run(NewRun);
        Assert.False(State.isPaused);
        Run("call GameState GameState.PauseGame");
        Assert.True(State.isPaused);
        Run("call GameState GameState.UnpauseGame");
        Assert.False(State.isPaused);
    }

    [Fact]
    public void BallsSpawnInWavesWhileUnpausedAndGoToTheCannon()
    {
        // The long lerp duration keeps the first ball near where it appeared, so its position can
        // be read after 0.02 seconds; with seed 1 that ball is yellow, as the turret's second
        // material shows.
        Run("set GameState GameState._lerpDurationTowardsCanon 100", NewRun, "wait 0.02");
        GameObject first = GameObject.FindGameObjectsWithTag("Bullet")[0];
        Assert.Equal(7f, first.transform.position.z);
        Assert.Equal(3f, Mathf.Abs(first.transform.position.x));
        Assert.Equal("[TurretBody, Yellow]", Run("get Turret Renderer.materials").Trim());
        // At 2.92 seconds there is still one ball, and after a five-second pause only 0.2 more
        // unpaused seconds bring the second, so paused time must not count toward the next wave.
        Run("wait 2.9");
        Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
        Run("call GameState GameState.PauseGame", "wait 5");
        Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
        Run("call GameState GameState.UnpauseGame", "wait 0.2");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Bullet").Length);
    }

    [Fact]
    public void TheCannonShowsTheOldestIncomingBallsColour()
    {
        // Half-second waves in WHEEL mode give two balls within 0.6 seconds, and the cannon takes
        // the first one's colour, yellow.
        Run("set GameState GameState._baseSpawnFrequency 0.5", "set GameState GameState.gameMode WHEEL", NewRun, "wait 0.6");
        Assert.Equal("[CannonBody, Yellow]", Run("get Cannon Renderer.materials").Trim());
        // Recolouring the second ball to blue shows the cannon follows whichever incoming ball is
        // now oldest once the first has gone, 0.45 seconds later.
        GameObject.FindGameObjectsWithTag("Bullet")[1].GetComponent<BulletScript>().AssignBulletType(BulletType.BLUE);
        Run("wait 0.45");
        Assert.Equal("[CannonBody, Blue]", Run("get Cannon Renderer.materials").Trim());
        // Three more seconds without input end the run; game over must empty the cannon's incoming
        // list, and NewGame must restore its start material.
        Run("wait 3");
        Assert.True(State.isGameOver);
        Assert.Equal("0", Run("get Cannon BulletTracker._incomingBullets.Count").Trim());
        Run("call GameState GameState.NewGame");
        Assert.Equal("[CannonBody, CannonStart]", Run("get Cannon Renderer.materials").Trim());
    }

    [Fact]
    public void ABallInABasketOfItsColourScoresAndSplats()
    {
        // The tap picks the basket of the first ball's colour, so within 1.6 seconds the run
        // scores one, splats yellow and has no balls left.
        Run(NewRun, "mouse down 801 557", "wait 1.6");
        Assert.Equal(1, State.score);
        Assert.Equal("Yellow", Object.FindObjectOfType<DoSplat>().matBall.name);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
    }

    [Fact]
    public void InExplodeTheBasketGoesWithAnExtraBurst()
    {
        // In EXPLODE mode the Clockwise33 drag lines up the matching basket; scoring also prints
        // the explode sound, hides that basket and switches off its segment.
        string output = Run("set GameState GameState.gameMode EXPLODE", NewRun, Clockwise33, "wait 1.6");
        Assert.Equal(1, State.score);
        Assert.Contains("BasketExplode plays", output);
        Assert.True(Find("Basket1").GetComponent<BasketScript>().isHidden);
        Assert.False(Find("Segment1").activeSelf);
    }

    [Fact]
    public void ABallOnAnotherColourEndsTheRun()
    {
        // Switching off Segment3 leaves the first ball nothing matching to land on, and the score
        // of 2 set before the hit must become the high score.
        Run("set GameState GameState.gameMode WHEEL", NewRun, "set GameState GameState.score 2");
        Find("Segment3").SetActive(false);
        Assert.Contains("Handheld: vibrate", Run("wait 1.6"));
        Assert.True(State.isGameOver && State.isPaused);
        Assert.Equal(2, State.highScore);
        // 0.3 seconds later the balls are cleared but the panel is still hidden; 1.8 seconds after
        // that it shows, the segment is back on and the play button stays disabled.
        Run("wait 0.3");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
        Assert.False(Find("GameOverPanel").activeSelf);
        Run("wait 1.8");
        Assert.True(Find("GameOverPanel").activeSelf);
        Assert.True(Find("Segment3").activeSelf);
        Assert.False(Find("PlayButton").GetComponent<Button>().enabled);
    }

    [Fact]
    public void ARunContinuesOnce()
    {
        // Three and a half seconds without input end the run; after Continue the game stays paused
        // for at least 0.9 seconds and resumes by 1.1.
        Run("set GameState GameState.gameMode WHEEL", NewRun, "wait 3.6", "call ContinueButton Button.onClick.Invoke", "wait 0.9");
        Assert.True(State.isPaused);
        Run("wait 0.2");
        Assert.False(State.isPaused);
        // The second loss shows the game-over panel without the Continue button, so a run can
        // continue only once.
        Run("wait 4");
        Assert.True(Find("GameOverPanel").activeSelf);
        Assert.False(Find("ContinueButton").activeSelf);
    }

    [Fact]
    public void DraggingTurnsTheWheelAsTheModeAllows()
    {
        // This drag is Clockwise33 played backwards.
        string counterclockwise = "mouse down 422 638|mouse move 540 576|mouse up 540 576";
        // Each row gives the wheel yaw expected after a clockwise drag and after the reverse one:
        // WHEEL follows both, CLOCKWISE ignores the reverse, and COUNTERCLOCKWISE ignores the
        // first, ending at 360 minus 33, or 327.
        foreach ((string mode, float afterClockwise, float afterBoth) in new[] { ("WHEEL", 33f, 0f), ("CLOCKWISE", 33f, 33f), ("COUNTERCLOCKWISE", 0f, 327f) })
        {
            Run("set GameState GameState.gameMode " + mode, NewRun, Clockwise33);
            Assert.Equal(afterClockwise, Yaw("Wheel"), 0.5f);
            Run(counterclockwise);
            Assert.Equal(afterBoth, Yaw("Wheel"), 0.5f);
            // NewGame puts the wheel back at zero before the next mode is tried.
            Run("call GameState GameState.NewGame");
            Assert.Equal(0f, Yaw("Wheel"));
        }
        // In CLASSIC mode the same drag must leave the turret's wheel unturned.
        Run("set GameState GameState.gameMode CLASSIC", NewRun, Clockwise33);
        Assert.Equal(0f, Yaw("TurretWheel"));
    }

    [Fact]
    public void TappingABasketAimsTheTurretAndAGapSoundsWrong()
    {
        // Tapping the basket turns the turret to 147 degrees; a tap at a second point plays the
        // wrong-colour sound and keeps that aim, and NewGame faces the turret back to 180.
        Run(NewRun, "mouse down 801 557", "mouse up 801 557");
        Assert.Equal(147f, Yaw("Turret"), 0.01f);
        Assert.Contains("Camera plays HitWrongColor", Run("mouse down 720 515"));
        Assert.Equal(147f, Yaw("Turret"), 0.01f);
        Run("call GameState GameState.NewGame");
        Assert.Equal(180f, Yaw("Turret"));
    }

    [Fact]
    public void ChoosingAModeSwitchesLevelsAndClearsTheScore()
    {
        // A fresh scene starts in CLASSIC with only the turret level active; choosing WHEEL swaps
        // the levels and clears a score of 2.
        Assert.Equal(GameMode.CLASSIC, State.gameMode);
        Assert.True(Find("TurretLevel").activeSelf);
        Assert.False(Find("WheelLevel").activeSelf);
        Run("set GameState GameState.score 2", "set GameState GameState.gameMode WHEEL");
        Assert.True(Find("WheelLevel").activeSelf);
        Assert.False(Find("TurretLevel").activeSelf);
        Assert.Equal(0, State.score);
    }

    [Fact]
    public void SettingsApplyAtOnceAndComeBackAtTheNextLaunch()
    {
        // Turning vibration on gives one sample vibration at once, while turning it off prints
        // none.
        Assert.DoesNotContain("vibrate", Run("set GameState GameState.vibrationEnabled false"));
        Assert.Contains("Handheld: vibrate", Run("set GameState GameState.vibrationEnabled true"));
        Run("set GameState GameState.musicEnabled false", "set GameState GameState.SFXEnabled false");
        Assert.True(Find("GameState").GetComponent<AudioSource>().mute);
        // With effects off, playing a sound prints nothing.
        Assert.Empty(Run("call Camera AudioFXPlayer.PlaySound HITWRONGCOLOR"));
        // Rebuilding the scene on this test's PlayerPrefs file plays the next launch: muted music,
        // effects off and vibration on must all come back.
        PlayerPrefs.path = prefs;
        Scene.Build();
        Assert.True(Find("GameState").GetComponent<AudioSource>().mute);
        Assert.False(State.SFXEnabled);
        Assert.True(State.vibrationEnabled);
    }

    [Fact]
    public void AMenuTransitionLocksItsButtonsForItsDuration()
    {
        // The buttons are still locked 0.45 seconds into the transition and free again by 0.55.
        Run("call Menu DisableButtonsScript.DisableDuringTransition", "wait 0.45");
        Assert.False(Find("PlayButton").GetComponent<Button>().enabled);
        Run("wait 0.1");
        Assert.True(Find("PlayButton").GetComponent<Button>().enabled);
    }

    [Fact]
    public void APanelClosesBySwipeEscapeOrEventOnlyWhilePaused()
    {
        GameObject panel = Find("SettingsPanel");
        // A swipe right moves the pointer from x 200 to x 700 at the same height.
        string swipeRight = "mouse down 200 960|mouse up 700 960";
        // While a run is playing, neither Escape nor a swipe closes the panel.
        Run(NewRun, "key Escape", swipeRight);
        Assert.True(panel.activeSelf);
        // Once paused, a swipe left still leaves the panel open; a swipe right, Escape and the
        // close button's event each close it, with the panel reopened between tries.
        Run("call GameState GameState.PauseGame", "mouse down 700 960", "mouse up 200 960");
        Assert.True(panel.activeSelf);
        Run(swipeRight);
        Assert.False(panel.activeSelf);
        panel.SetActive(true);
        Run("key Escape");
        Assert.False(panel.activeSelf);
        panel.SetActive(true);
        Run("call CloseButton SwipeToClose.ClosePanelEvent");
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void TheWebLinkOpensThePage()
    {
        Assert.Contains("Application: open www.google.nl", Run("call WebLink OpenWebPageScript.LoadURLInBrowser"));
    }

    [Fact]
    public void SignInLoadsTheLocalBestAndUploadsKeepEachModesBest()
    {
        // The file is seeded with 7 under the CLASSIC board's key, so after the rebuild the
        // default CLASSIC mode must show 7 as its high score.
        File.WriteAllText(prefs, "YOUR_CLASSIC_LEADERBOARD_ID\t7\n");
        PlayerPrefs.path = prefs;
        Scene.Build();
        Assert.Equal(7, State.highScore);
        // Uploading 5 and then 2 in EXPLODE keeps 5 under that mode's key and leaves CLASSIC's 7
        // alone.
        Run("set GameState GameState.gameMode EXPLODE", "set GameState GameState.score 5", "call Leaderboards Leaderboards.UploadCurrentScore",
            "set GameState GameState.score 2", "call Leaderboards Leaderboards.UploadCurrentScore");
        Assert.Equal(5, PlayerPrefs.GetInt("YOUR_EXPLODE_LEADERBOARD_ID"));
        Assert.Equal(7, PlayerPrefs.GetInt("YOUR_CLASSIC_LEADERBOARD_ID"));
        Assert.Contains("Leaderboard YOUR_EXPLODE_LEADERBOARD_ID: best 5", Run("call Leaderboards Leaderboards.ShowCurrentLeaderboard"));
        // Only the EXPLODE board was reported this launch, and the Play Games platform prints one
        // line per reported board, so showing all boards prints just that line.
        Assert.Equal("Leaderboard YOUR_EXPLODE_LEADERBOARD_ID: best 5", Run("call Leaderboards Leaderboards.showAllLeaderboards").Trim());
    }
}
