/*
 * xUnit tests that drive round play through a simulated host and check the outcomes the game
 * should produce. Each test loads a RoundScene, whose S property is a BoardScene that exposes the
 * ball manager, cannon, effects and labels. A test shoots a ball, registers pin hits, drops the
 * ball into a pot by number, and then advances simulated time with Host.RunFor or Host.Step. It
 * then checks labels, spawned clones, PlayerPrefs counters and the loaded scene. Every test ends
 * by asserting Host.exceptions is empty, so an exception raised during any simulated frame fails
 * it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J11 Pots and round end: BottomTrigger, CueManager, LookupSendMessage, FxManager.OnPotHit, KillBall, EndRound / PosEndRound.
public class RoundPotTests
{
    /// <summary>
    /// xUnit builds a new instance of the class for every Fact, so Fresh.Start runs before each
    /// test.
    /// </summary>
    public RoundPotTests() { Fresh.Start(); }

    /// <summary>
    /// Pads n to two digits, so 2 finds "Text_02". If that object is absent, GameObject.Find
    /// returns null and the GetComponent call throws.
    /// </summary>
    static Attributes_Label Prize(int n) { return GameObject.Find("Text_" + n.ToString("00")).GetComponent<Attributes_Label>(); }
    /// <summary>
    /// Unity names an instantiated copy after its template with "(Clone)" appended, so this finds a
    /// spawned copy. It returns null when none exists, which the tests check with Assert.NotNull.
    /// </summary>
    static GameObject Clone(string template) { return GameObject.Find(template + "(Clone)"); }

    [Fact]
    public void PotAddsPotTimesMultiplierAndTheLastBallEndsTheRound()
    {
        RoundScene r = RoundScene.Load();
        BoardScene s = r.S;
        // Prize label 2 shows the multiplier of pot 2, which this test later drops into.
        Assert.Equal("x2", Prize(2).text);
        GameObject bar = s.Balls.gaugeBalls.gaugeBalls;
        // The y scale is set well above one ball's 0.5, so the later check shows the gauge rebuilt
        // to one launch's height rather than left as it was.
        bar.transform.localScale = new Vector3(0.5f, 3, 1);         // one ball's square: 0.5
        GameObject ball = s.Shoot();
        // The only launch has been used, so the gauge hides.
        Assert.False(bar.active);                                    // no launch left
        GameObject pin = s.PinsOf(tPinType.Common)[0];
        // The pot starts at 10 and gains 1 for this hit, making 11.
        s.Hit(pin, ball);                                            // pot 10 + 1 per hit
        Assert.Equal(Color.white, Prize(1).color);                   // pool points lit

        // Pot 2 doubles the pot: 2 × 11 = 22. The score and the end pot both become 22.
        r.Drop(ball, 2);                                             // double pot: 2 x 11
        Assert.Equal(22, s.Balls.GetScore());
        Assert.Equal(22, s.Balls.GetEndPot());
        Assert.Equal("22", s.Label("Points").text);
        Assert.Equal("22", s.Fx.transform.Find("fxTextBig(Clone)").GetComponent<Attributes_Label>().text);
        Assert.Equal("potDouble", s.Fx.soundPot.clip.name);
        Assert.True(s.Fx.soundPot.isPlaying);
        // Unity's bool conversion of a GameObject is false once the object is destroyed, so
        // Assert.False here means the ball was destroyed.
        Assert.False(ball);                                          // killed
        Assert.False(pin);                                           // hit pin removed at the round's end
        Assert.Equal("9", Clone("msgBallsRemaining").transform.Find("txtBallsTotal").GetComponent<Attributes_Label>().text);
        Assert.Equal("2 / 9", s.Label("Rounds").text);
        // A round with a pin hit counts, so the counter stored under this key becomes 1; the
        // no-hit test shows it unset.
        Assert.Equal(1, PlayerPrefs.GetInt("BX.TRP_0"));
        // After 0.1 s, prize 2 is blinking and shows its off colour, while prize 1 stays lit.
        Host.RunFor(0.1f);
        Assert.Equal(s.Cue.colorOff, Prize(2).color);                // blinking
        Assert.Equal(Color.white, Prize(1).color);

        // At 1.6 s in total the message has expired and the next round has started: the path
        // animation plays, prize 1 turns off, and the gauge returns.
        Host.RunFor(1.5f);                                           // the message is gone: next round
        Assert.Equal(s.Cue.colorOff, Prize(1).color);
        Assert.True(s.PathAnim.isPlaying);
        Assert.True(bar.active);
        Assert.Equal(0.5f, bar.transform.localScale.y);              // one launch
        // The extra 0.6 s lets the new ball become ready to throw.
        Host.RunFor(0.6f);
        Assert.True(s.Balls.CanThrowNewBall());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ACueSetBeforeTheBallManagerIsFoundIsShown()
    {
        // No RoundScene is loaded, so SetCue runs while no ball manager exists, and the cue must
        // still be shown.
        var cue = new GameObject("Cue0");
        MenuScene.Child(MenuScene.Child(MenuScene.Child(cue, "Marcadores"), "BottomPrizes"), "Prizes");
        var manager = new GameObject("CueManager").AddComponent<CueManager>();
        manager.cue = new[] { cue };
        manager.SetCue(0);
        Assert.Equal(0, manager.cueIndex);
        Assert.True(cue.active);
    }

    [Fact]
    public void ExtraBallPotGivesALaunchButScoresOnceTheLevelIsFinished()
    {
        // The Target option set to 1 leaves a single gold pin, so one gold hit finishes the level.
        RoundScene r = RoundScene.Load(o => o.Target = 1);
        BoardScene s = r.S;
        GameObject ball = s.Shoot();
        s.Hit(s.PinsOf(tPinType.Common)[0], ball);
        // Pot 3 is the extra-ball pot. The ball is only stopped, with zero velocity, and a message
        // spawns instead of the round ending.
        r.Drop(ball, 3);
        Assert.True(ball);                                           // only put to sleep
        Assert.Equal(Vector3.zero, ball.rigidbody.velocity);
        Assert.NotNull(Clone("msgExtraBall"));
        // Once the message expires after 1.1 s, the ball is destroyed and one launch is granted.
        // The score stays 0 and the round counter does not move.
        Host.RunFor(1.1f);                                           // the message is gone: the launch is given
        Assert.False(ball);
        Assert.Equal(1, s.Balls.GetBallsToLaunch());
        Assert.Equal(0, s.Balls.GetScore());
        Assert.Equal("1 / 10", s.Label("Rounds").text);              // no round ended

        Host.RunFor(0.5f);
        ball = s.Shoot();
        // The pot still holds 11 from the first ball; the gold hit adds 100, making 111.
        s.Hit(s.PinsOf(tPinType.Target)[0], ball);                   // the only gold: level done, pot 11 + 100
        Assert.True(s.Balls.IsLevelFinished());
        // The level is now finished, so pot 3 scores the pot this time: 3 × 111 = 333. The round
        // then ends as a win.
        r.Drop(ball, 3);
        Assert.Equal(3 * 111, s.Balls.GetScore());
        Assert.False(ball);
        Assert.Equal(0, s.Balls.GetBallsToLaunch());
        Assert.NotNull(Clone("msgCongrats"));                        // the round ends, won
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void EachPointsToLevelCrossedGivesAnExtraRound()
    {
        RoundScene r = RoundScene.Load();
        BoardScene s = r.S;
        // Lowers the level threshold to 10 points, so one pot can cross several levels.
        s.Balls.pointsToLevel = 10;
        GameObject ball = s.Shoot();
        s.Hit(s.PinsOf(tPinType.Common)[0], ball);
        // Pot 2 gives 2 × 11 = 22 points, which crosses 10 and 20, so two levels are gained. Each
        // adds a round: 10 − 1 + 2 = 11.
        r.Drop(ball, 2);                                             // 22 points: two levels crossed
        Assert.Equal(11, s.Balls.TotalRounds());                     // 10 - 1 played + 2
        Assert.Equal("2", s.Label("Level").text);
        Assert.NotNull(Clone("msgExtraRound"));
        // The level gauge shows progress within the current level: 22 % 10 / 10 = 0.2, compared to
        // three decimals.
        Assert.Equal(0.2f, s.Balls.gaugeLevel.sliderValue, 3);       // 22 % 10 / 10
        Host.RunFor(1.6f);
        Assert.Equal("2 / 11", s.Label("Rounds").text);
        Assert.Equal(2, PlayerPrefs.GetInt("BX.TERG_0"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ARoundCountsOnlyWithAPinHitUnlessTheBoardSaysSo()
    {
        RoundScene r = RoundScene.Load();
        BoardScene s = r.S;
        // A trigger box collider carrying DeathTrigger acts as the place where balls are lost.
        var death = new GameObject("Death"); death.AddComponent<BoxCollider>().isTrigger = true; death.AddComponent<DeathTrigger>();
        GameObject ball = s.Shoot();
        // The ball falls into the death trigger with no pin hit; one Step lets the trigger
        // handling run.
        Host.Trigger(death, ball);                                   // lost without a hit
        Host.Step();
        Assert.False(ball);
        Assert.NotNull(Clone("msgTryAgain"));
        Host.RunFor(1.6f);
        // With no hit, the round is not spent: the total stays 10 and the counter key is never
        // written.
        Assert.Equal(10, s.Balls.TotalRounds());
        Assert.False(PlayerPrefs.HasKey("BX.TRP_0"));
        Assert.True(s.Balls.CanThrowNewBall());

        // With this flag set, a lost ball without a hit still costs a round, and a caution message
        // spawns instead of try-again.
        s.Balls.chuaRoundDecrease = true;                            // this board counts every round
        ball = s.Shoot();
        Host.Trigger(death, ball);
        Host.Step();
        Assert.NotNull(Clone("msgCaution"));
        Assert.Equal(9, s.Balls.TotalRounds());
        Assert.Equal(1, PlayerPrefs.GetInt("BX.TRP_0"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheLastRoundLostEndsTheBoardWithAReportWithoutAdvance()
    {
        RoundScene r = RoundScene.Load();
        BoardScene s = r.S;
        // With a single round, losing this ball ends the board.
        s.Balls.SetMaxRounds(1);
        GameObject ball = s.Shoot();
        // Hits one of the board's two gold pins, which does not finish the level.
        s.Hit(s.PinsOf(tPinType.Target)[0], ball);                   // one gold of two
        r.Drop(ball, 1);
        Assert.NotNull(Clone("msgLose"));
        Assert.False(r.Finish.IsShowingScores());
        Host.RunFor(2.6f);
        Assert.True(r.Finish.IsShowingScores());
        Assert.True(r.Finish.gameObject.active);
        Assert.Equal("1/2", r.Report["txtTarget"].text);
        // Pot 1 is a normal pot, so the pot of 100 + 1 is scored once: 101.
        Assert.Equal("101", r.Report["txtTotal"].text);              // pot 100 + 1 into a normal pot
        Assert.Equal("101", r.Report["txtEndPot"].text);
        Assert.Equal("0", r.Report["txtRemainBalls"].text);
        // A lost board shows no advance button, no medal and no new-record badge.
        Assert.False(r.Advance.active);
        Assert.False(r.Finish.transform.Find("medal").gameObject.active);
        Assert.False(r.NewRecord.active);
        Assert.Equal(1, PlayerPrefs.GetInt("BX.TPTE_0"));
        Assert.Equal(0, PlayerPrefs.GetInt("BX.TW_0"));
        // A lost board stores no high score and does not unlock the next board.
        Assert.False(PlayerPrefs.HasKey("BHScr_0"));
        Assert.False(Globals.IsBoardUnlocked(0, 1));
        Assert.Empty(Host.exceptions);
    }
}

// J12 Board end: BallManager.LevelFinish, FrameFinish.DoFinalReport, DoAdvanceLevelAndLoad.
public class RoundBoardEndTests
{
    public RoundBoardEndTests() { Fresh.Start(); }

    /// <summary>One ball hits every gold pin and falls into the double pot; the win message runs out.</summary>
    static void HitAllGold(RoundScene r)
    {
        BoardScene s = r.S;
        GameObject ball = s.Shoot();
        foreach (GameObject gold in s.PinsOf(tPinType.Target))
        {
            // Checked before each hit, so only the last gold finishes the level.
            Assert.False(s.Balls.IsLevelFinished());
            s.Hit(gold, ball);
        }
        Assert.True(s.Balls.IsLevelFinished());                      // the last gold ends the level
        Assert.Equal("0", s.Label("GoldLeft").text);
        r.Drop(ball, 2);
        Assert.False(r.Finish.IsShowingScores());
        Host.RunFor(3.1f);
    }

    [Fact]
    public void AllGoldHitAddsTheRoundsLeftSavesTheRecordsAndAdvancesToTheNextBoard()
    {
        // Sets the bonus for each remaining ball to 2500 before the board is won.
        RoundScene r = RoundScene.Load(o => o.ScoreRemainBall = 2500);
        // The pot is 100 + 1 + 100 = 201 from the two gold pins and the pot itself. Pot 2 doubles
        // it to 402, and 25000 + 402 gives the 25402 total.
        HitAllGold(r);                                               // pot 100 + 1 + 100, doubled
        Assert.True(r.Finish.IsShowingScores());
        var expected = new[] { "2/2", "0/1", "0/1", "0/1", "0/9", "25000", "402", "25402", "14.3%" };
        Assert.Equal(expected, RoundScene.ReportLabels.Select(n => r.Report[n].text).ToArray());
        Assert.True(r.NewRecord.active);
        Assert.True(r.Advance.active);
        Assert.True(r.Finish.transform.Find("medal").gameObject.active);
        Assert.False(r.BackToGame.active);
        Assert.False(r.Finish.transform.Find("Labels/lblTitlePause").gameObject.active);
        // A won board saves its high score, sets the stored flags shown, and unlocks board 1.
        Assert.Equal(25402, PlayerPrefs.GetInt("BHScr_0"));
        Assert.Equal(1, PlayerPrefs.GetInt("BLBU_0"));
        Assert.Equal(14, PlayerPrefs.GetInt("BHP_0"));
        Assert.Equal(1, PlayerPrefs.GetInt("BX.TW_0"));
        Assert.Equal(2, PlayerPrefs.GetInt("BX.HtT_0"));
        Assert.True(Globals.IsBoardUnlocked(0, 1));
        Assert.Equal(1, PlayerPrefs.GetInt("BUnlck_0_1"));
        Assert.Empty(Host.exceptions);

        // Clicking Advance reloads the game scene with board 1 selected and end credits off.
        r.Advance.SendMessage("OnClick");
        Assert.Equal("4_2D Game", Application.loadedLevelName);
        Assert.Equal(1, Globals.GetSelectedBoard());
        Assert.False(Globals.IsEndCredits());
    }

    [Fact]
    public void AdvanceAfterTheLastBoardShowsStatisticsAndTheEndCredits()
    {
        // Here board 1 is the board being won, so Advance goes to the statistics scene with the
        // end-credits flag set. The selected board stays 1.
        RoundScene r = RoundScene.Load(o => o.Board = 1);
        HitAllGold(r);
        r.Advance.SendMessage("OnClick");
        Assert.Equal("9_Statistics", Application.loadedLevelName);
        Assert.True(Globals.IsEndCredits());
        Assert.Equal(1, Globals.GetSelectedBoard());
        Assert.Equal(20402, PlayerPrefs.GetInt("BHScr_1"));
        Assert.Empty(Host.exceptions);
    }
}

// J13 Pause panel: QuitApp (Escape), DoOpenFrameFinish, DoCloseFrameFinish, CheckShowIfFrameFinishHide, DoCheckGameIsFinished, DoLoadLevelCleanup.
public class RoundPauseTests
{
    public RoundPauseTests() { Fresh.Start(); }

    /// <summary>Records the OnClick it gets.</summary>
    public class Clicked : MonoBehaviour { public int clicks; void OnClick() { clicks++; } }

    /// <summary>
    /// Presses Escape and then steps three frames so the key handling can act.
    /// </summary>
    static void Escape() { Host.PressKey(KeyCode.Escape); Host.Step(3); }

    [Fact]
    public void EscapeOpensThePausedReportAndClosesIt()
    {
        RoundScene r = RoundScene.Load();
        BoardScene s = r.S;
        // One common hit gives the pause report something to show: "1/9".
        s.Hit(s.PinsOf(tPinType.Common)[0], s.Shoot());
        Escape();
        // Escape during play opens the report as a pause: time stops, Back to Game shows, and the
        // final title, advance button and new-record badge stay hidden.
        Assert.True(r.Finish.IsShowingScores());
        Assert.Equal(0f, Time.timeScale);
        Assert.True(r.BackToGame.active);
        Assert.False(r.Advance.active);
        Assert.False(r.NewRecord.active);
        Assert.False(r.Finish.transform.Find("Labels/lblTitleFinal").gameObject.active);
        Assert.False(r.Hidden.active);
        Assert.Equal("1/9", r.Report["txtCommon"].text);
        // Closing restores time scale 1 and reactivates the object the pause panel had hidden.
        Escape();                                                    // back closes the pause panel
        Assert.False(r.Finish.IsShowingScores());
        Assert.False(r.Finish.gameObject.active);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(r.Hidden.active);

        // The open command is handed the ball manager directly and pauses the same way Escape
        // does.
        var open = new GameObject("cmdPause").AddComponent<DoOpenFrameFinish>();
        open.objBallManager = s.Balls;
        open.SendMessage("OnClick");
        Assert.Equal(0f, Time.timeScale);
        r.BackToGame.SendMessage("OnClick");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(r.Finish.IsShowingScores());
        Host.PressKey(KeyCode.Menu); Host.Step(2);                   // the menu key opens the options
        Assert.Equal(tScreenType.ScreenOptions, Globals.GetActiveScreen());
        Assert.True(Globals.screenOptions.active);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void CloseCanKeepThePauseAndLeavingClosesItAndLoads()
    {
        RoundScene r = RoundScene.Load();
        BoardScene s = r.S;
        s.Balls.ShowScores();
        // With unpause false, closing the panel leaves time stopped. The test resets it by hand
        // before going on.
        r.BackToGame.GetComponent<DoCloseFrameFinish>().unpause = false;
        r.BackToGame.SendMessage("OnClick");
        Assert.False(r.Finish.IsShowingScores());
        Assert.Equal(0f, Time.timeScale);
        Time.timeScale = 1f;

        s.Balls.ShowScores();
        // Leaving through this command restores time scale 1, loads the given level and removes
        // the GameManager.
        var leave = new GameObject("cmdLeave").AddComponent<DoLoadLevelCleanup>();
        leave.levelToLoad = "3_BoardSelect";
        leave.SendMessage("OnClick");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("3_BoardSelect", Application.loadedLevelName);
        Assert.Null(GameObject.Find("GameManager"));
        // A second leave in a scene that has no GameManager must still load without throwing.
        leave = new GameObject("cmdLeave").AddComponent<DoLoadLevelCleanup>();   // a scene with no GameManager
        leave.levelToLoad = "2_MainMenu";
        leave.SendMessage("OnClick");
        Assert.Equal("2_MainMenu", Application.loadedLevelName);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AClickGoesToTheFinishedTargetWhileThePotIsEmptyOrTheBoardIsOver()
    {
        RoundScene r = RoundScene.Load();
        BoardScene s = r.S;
        var check = new GameObject("cmdCheck").AddComponent<DoCheckGameIsFinished>();
        Clicked playing = (check.targetIsPlaying = new GameObject("playing")).AddComponent<Clicked>();
        Clicked finished = (check.targetIsFinished = new GameObject("finished")).AddComponent<Clicked>();
        // An empty pot sends the click to the finished target.
        check.SendMessage("OnClick");                                // nothing in the pot yet
        Assert.Equal(new[] { 0, 1 }, new[] { playing.clicks, finished.clicks });
        GameObject ball = s.Shoot();
        s.Hit(s.PinsOf(tPinType.Common)[0], ball);
        // After a hit puts points in the pot, the click goes to the playing target.
        check.SendMessage("OnClick");
        Assert.Equal(new[] { 1, 1 }, new[] { playing.clicks, finished.clicks });
        s.Balls.SetMaxRounds(1);
        r.Drop(ball, 1);
        // Once the board is over, the click goes to the finished target even though the pot still
        // holds points.
        Host.RunFor(2.6f);                                           // board over, pot still full
        Assert.True(s.Balls.IsBoardFinished());
        check.SendMessage("OnClick");
        Assert.Equal(new[] { 1, 2 }, new[] { playing.clicks, finished.clicks });
        // Escape does not close the report once the board is final.
        Escape();                                                    // back leaves the final report up
        Assert.True(r.Finish.IsShowingScores());
        Assert.Empty(Host.exceptions);
    }
}

// J14 Power-ups: DoPowerUpPerfectPreview, DoPowerUpKineticBall.
public class RoundPowerUpTests
{
    public RoundPowerUpTests() { Fresh.Start(); }

    /// <summary>
    /// Finds the power-up buttons cmdPwrUp01 and cmdPwrUp02 under the power-ups frame.
    /// </summary>
    static GameObject Button(BoardScene s, int n) { return s.FramePowerUps.transform.Find("cmdPwrUp0" + n).gameObject; }

    [Fact]
    public void EachPowerUpUsesOneCollectedForTheNextShot()
    {
        // Two special pins are placed. Each one hit collects one power-up, so the counter reaches
        // 2.
        RoundScene r = RoundScene.Load(o => o.Special = 2);
        BoardScene s = r.S;
        GameObject ball = s.Shoot();
        foreach (GameObject pin in s.PinsOf(tPinType.Special)) s.Hit(pin, ball);
        Assert.Equal("2", s.Label("Powerups").text);
        r.Drop(ball, 1);
        Host.RunFor(2.5f);                                           // next round, buttons slid in
        // While power-ups are held, the buttons slide in to x −7.2 and 7.7. At −20 they are off
        // screen.
        Assert.Equal(-7.2f, Button(s, 1).transform.position.x, 2);
        Assert.Equal(7.7f, Button(s, 2).transform.position.x, 2);

        // The kinetic ball adds a launch, making 2, and uses one power-up.
        Button(s, 2).SendMessage("OnClick");                         // kinetic ball: one more launch
        Host.Step();
        Assert.True(s.Cannon.kineticBall);
        Assert.Equal(2, s.Balls.GetBallsToLaunch());
        Assert.Equal("1", s.Label("Powerups").text);
        // The perfect preview sets the extended preview and uses the last power-up. The buttons
        // then slide out to −20.
        Button(s, 1).SendMessage("OnClick");                         // perfect preview: physics preview balls
        Assert.True(s.Cannon.extendedPreview);
        Assert.Equal("0", s.Label("Powerups").text);
        Host.RunFor(1f);
        GameObject[] previews = GameObject.FindGameObjectsWithTag("BallPreview");
        Assert.NotEmpty(previews);
        // The extended preview's balls are tagged BallPreview and each carries a rigidbody.
        Assert.All(previews, p => Assert.NotNull(p.rigidbody));      // no static dots shown
        Assert.Equal(-20f, Button(s, 1).transform.position.x, 2);    // none left: buttons out

        // The next shot clears both flags.
        Assert.NotNull(s.Shoot());
        Assert.False(s.Cannon.extendedPreview);
        Assert.False(s.Cannon.kineticBall);
        Assert.True(s.Balls.CanThrowNewBall());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void WithNoneCollectedThePowerUpButtonsChangeNothing()
    {
        RoundScene r = RoundScene.Load();
        BoardScene s = r.S;
        Host.RunFor(0.5f);
        // With nothing collected, the buttons stay off screen, and clicks change neither the
        // flags, the launches nor the counter.
        Assert.Equal(-20f, Button(s, 1).transform.position.x, 2);    // never slid in
        Button(s, 1).SendMessage("OnClick");
        Button(s, 2).SendMessage("OnClick");
        Assert.False(s.Cannon.extendedPreview);
        Assert.False(s.Cannon.kineticBall);
        Assert.Equal(1, s.Balls.GetBallsToLaunch());
        Assert.Equal(0, s.Balls.GetPowerUpCounter());
        Assert.Empty(Host.exceptions);
    }
}

// J15 Camera zoom: BallManager frames the balls in flight.
public class RoundZoomTests
{
    public RoundZoomTests() { Fresh.Start(); }

    [Fact]
    public void TheCameraZoomsOnTheBallInFlightAndRestsWithZoomOff()
    {
        RoundScene r = RoundScene.Load();
        BoardScene s = r.S;
        GameObject ball = s.Shoot();
        // Moves the ball away from the camera's start so the zoom has to follow it.
        ball.transform.position = new Vector3(1, 20, 0);
        Host.RunFor(0.5f);
        // Half a second in, the size is still between its resting 17.8 and its zoomed 12.
        Assert.InRange(s.MainCam.orthographicSize, 12.5f, 17.5f);    // on its way
        Host.RunFor(2f);
        // At rest, the camera is centred on the ball's x and y, keeping its z of −50.
        Assert.Equal(12f, s.MainCam.orthographicSize, 3);
        Assert.Equal(new Vector3(1, 20, -50), s.MainCam.transform.position);
        // Turning zoom off returns the camera to size 17.8 at (0, 17.8) within one step.
        Globals.SetZoomEnabled(false);
        Host.Step();
        Assert.Equal(17.8f, s.MainCam.orthographicSize);
        Assert.Equal(new Vector3(0, 17.8f, -50), s.MainCam.transform.position);
        Assert.Empty(Host.exceptions);
    }
}

// J16 Unstuck: hints while balls fly without a pin hit; DoUnstuckBall gives the launches back.
public class RoundUnstuckTests
{
    public RoundUnstuckTests() { Fresh.Start(); }

    [Fact]
    public void HintsAfterTenAndFortySecondsWithoutAHitAndTheButtonResetsTheBalls()
    {
        RoundScene r = RoundScene.Load();
        BoardScene s = r.S;
        GameObject ball = s.Shoot();
        Host.RunFor(10.5f);
        Assert.True(r.UnstuckText.gameObject.active);
        // With help due at 40 s and 10.5 s elapsed, 29.5 s remain, and the text shows 29.
        Assert.Equal("Ball stuck? Help arrives in 29 s", r.UnstuckText.text);
        Assert.True(GameObject.Find("bgUnstuck"));
        Assert.False(r.UnstuckButton.active);
        // A pin hit hides the hint and restarts the count from zero.
        s.Hit(s.PinsOf(tPinType.Common)[0], ball);                   // a hit restarts the count
        Host.Step();
        Assert.False(r.UnstuckText.gameObject.active);
        // 40.2 s after the hit, the unstuck button replaces the text hint.
        Host.RunFor(40.2f);
        Assert.True(r.UnstuckButton.active);
        Assert.False(r.UnstuckText.gameObject.active);

        // The button destroys the ball in flight and gives its launch back. The path animation
        // restarts and no round is spent.
        r.UnstuckButton.SendMessage("OnClick");
        Host.Step();
        Assert.False(ball);
        Assert.Equal(1, s.Balls.GetBallsToLaunch());
        Assert.True(s.PathAnim.isPlaying);
        Assert.False(r.UnstuckButton.active);
        Host.RunFor(0.6f);
        Assert.True(s.Balls.CanThrowNewBall());
        Assert.Equal(10, s.Balls.TotalRounds());                     // no round spent
        Assert.Empty(Host.exceptions);
    }
}
