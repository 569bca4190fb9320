/*
 * Covers the tutorial helpers. Some waits message their targets once the round ends, once the pins
 * are hit, or both. TutorialAttachToControl reparents objects under a named control and restores
 * them on detach; another helper hides renderers until a quick shot shows; a message bar cycles
 * localized texts filled from board data. HelpersScene sets up the board, the game manager and its
 * path animation, and Globals holds the pin counts the waits compare. Timing matters: messages are
 * checked across frame steps and simulated seconds against the path animation's length.
 */
using UnityEngine;
using Xunit;

public class HelpersTutorialTests
{
    public HelpersTutorialTests() { Fresh.Start(); }

    static Probe Target(string name) { return new GameObject(name).AddComponent<Probe>(); }

    [Fact]
    public void Tutorial_job_waits_attach_renderers_and_message_bar()
    {
        HelpersScene.Board(12345, 3, 7);
        // Targets per pin slot: 2 at index 2 and 1 at index 4. The gold and power-up waits fire
        // once the hit counts at those indices reach them.
        Globals.selectedBoardMaxPins = new[] { 0, 0, 2, 0, 1, 0 };
        Globals.selectedBoardHittedPins = new int[6];
        new GameObject("Localization").AddComponent<Localization>();
        HelpersScene.GameManager(0.5f);           // the path animation plays 0.5 s: no throw yet
        Probe endRound = Target("EndRoundScreen"), gold = Target("GoldScreen"), power = Target("PowerScreen");
        GameObject holder = new GameObject("Holder"), arrow = new GameObject("Arrow"), shown = new GameObject("ShotHint");
        arrow.transform.parent = holder.transform;
        shown.AddComponent<MeshRenderer>();
        var cannon = HelpersScene.Obj<CannonScript>("Cannon");
        Attributes_Label label = null;
        GameObject tutorial = null, bar = null;
        Host.Build(() =>
        {
            tutorial = new GameObject("Tutorial");
            Fresh.Add<TutorialDoWaitForEndRound>(tutorial, w => w.messageTarget = new[] { endRound.gameObject });
            Fresh.Add<TutorialDoWaitForGoldenCoins>(tutorial, w => w.messageTarget = new[] { gold.gameObject });
            Fresh.Add<TutorialDoWaitForPowerUp>(tutorial, w => w.messageTarget = new[] { power.gameObject });
            Fresh.Add<TutorialAttachToControl>(tutorial, a => { a.findControlName = "cmdShoot";
                // resetPosition with offset (0,1,0) places the arrow one unit above the control.
                a.attachList = new[] { new AttachObject { control = arrow, resetPosition = true, offset = new Vector3(0, 1, 0) } }; });
            Fresh.Add<TutorialHideRendererIfNoShotVisible>(tutorial, h => { h.target = new[] { shown }; h.checkQuickShot = true; });
            bar = new GameObject("MessageBar");
            label = bar.AddComponent<Attributes_Label>();
            Fresh.Add<MessageBar>(bar, m =>
            {
                m.objText = label;
                m.messages = new[] {
                    new MessageList { key = "Label_MessageBar_Board", paramList = new[] { "%[level]", "%[board]" } },
                    new MessageList { key = "Label_MessageBar_HighScore", paramList = new[] { "%[highScore]" } },
                    new MessageList { key = "Label_MessageBar_Rounds", paramList = new[] { "%[lowRounds]", "%[highRounds]" } } };
                m.cycling = new[] { new MessageCycle { name = "info", indexList = new[] {
                    new IndexAndTime { idxMessage = 0, timer = 1 }, new IndexAndTime { idxMessage = 1, timer = 1 },
                    new IndexAndTime { idxMessage = 2, timer = 0 } } } };
                m.currentCycle = 0;
            });
        });
        tutorial.SendMessage("DoWaitForEndRound");     // as a tutorial screen's button starts it
        tutorial.SendMessage("DoWaitForPowerUp");
        Host.Step(2);
        // The first cycle entry shows message 0 at once, with its %[...] parameters filled from
        // the board set up above.
        Assert.Equal("Chapter 1 - Board 05", label.text);
        Assert.False(shown.renderer.enabled);        // no quick shot shown yet
        var control = new GameObject("cmdShoot");
        control.transform.position = new Vector3(3, 4, 0);
        // The control only appears now, after the attach helper started, and SetShootUpActive
        // makes a quick shot visible for the renderer check.
        cannon.SetShootUpActive(true);
        Host.Step(2);
        Assert.Same(control.transform, arrow.transform.parent);
        // The control is at (3,4,0) and the offset is (0,1,0), which gives (3,5,0).
        Assert.Equal(new Vector3(3, 5, 0), arrow.transform.position);
        Assert.True(shown.renderer.enabled);
        Assert.Empty(endRound.got);                  // the path animation still plays
        Host.RunFor(0.5f);
        // Once the 0.5 s path animation ends, the end-round wait sends exactly once.
        Assert.Single(endRound.got);
        Assert.Empty(gold.got);
        Assert.Empty(power.got);
        Globals.selectedBoardHittedPins[2] = 2;      // every gold pin hit, the round already over
        Globals.selectedBoardHittedPins[4] = 1;
        Host.Step(3);
        Assert.Equal(new[] { "OnClick" }, gold.got);
        Assert.Equal(new[] { "OnClick" }, power.got);
        Host.RunFor(0.45f);                          // 1 s after the first message
        // The number 12345 is formatted with a thousands separator.
        Assert.Equal("High score: 12,345", label.text);
        Host.RunFor(1f);
        Assert.Equal("Rounds used: best 3, worst 7", label.text);
        Host.RunFor(2f);                             // a timer of 0 stops the cycle
        Assert.Equal("Rounds used: best 3, worst 7", label.text);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void Wait_started_twice_sends_once_and_can_start_again()
    {
        HelpersScene.GameManager(0.2f);
        Probe target = Target("Screen");
        var wait = HelpersScene.Obj<TutorialDoWaitForEndRound>("Tutorial");
        wait.messageTarget = new[] { target.gameObject };
        Host.Step();
        // Starting twice before the end sends only one message; once it has sent, the wait can be
        // started again.
        wait.SendMessage("DoWaitForEndRound");
        wait.SendMessage("DoWaitForEndRound");
        Host.RunFor(0.5f);
        Assert.Single(target.got);
        Assert.Empty(Host.exceptions);
        wait.SendMessage("DoWaitForEndRound");
        // The path animation is already over, so a new start sends within two frames.
        Host.Step(2);
        Assert.Equal(2, target.got.Count);
        wait.SendMessage("DoWaitForEndRound");
        // Disabling and enabling mid-wait, then starting again, still produces one more message.
        wait.gameObject.active = false;                // stopped mid-wait
        wait.gameObject.active = true;
        wait.SendMessage("DoWaitForEndRound");
        Host.Step(2);
        Assert.Equal(3, target.got.Count);
        // A single gold pin; with waitForEndRound off, the wait fires on the hit alone, without a
        // round end.
        Globals.selectedBoardMaxPins = new[] { 0, 0, 1, 0, 0, 0 };
        Globals.selectedBoardHittedPins = new int[6];
        var gold = HelpersScene.Obj<TutorialDoWaitForGoldenCoins>("Gold");
        gold.messageTarget = new[] { target.gameObject }; gold.waitForEndRound = false;
        Host.Step();
        gold.gameObject.active = false;                // stopped mid-wait, started again by OnEnable
        gold.gameObject.active = true;
        Globals.selectedBoardHittedPins[2] = 1;
        Host.Step(2);
        Assert.Equal(4, target.got.Count);
    }

    [Fact]
    public void Attach_then_detach_restores_parent_position_and_hides()
    {
        GameObject holder = new GameObject("Holder"), arrow = new GameObject("Arrow"), hand = new GameObject("Hand");
        GameObject control = new GameObject("cmdShoot");
        control.transform.position = new Vector3(5, 0, 0);
        arrow.transform.parent = holder.transform; hand.transform.parent = holder.transform;
        arrow.transform.position = new Vector3(1, 1, 0); hand.transform.position = new Vector3(2, 2, 0);
        TutorialAttachToControl attach = null;
        Host.Build(() => attach = Fresh.Add<TutorialAttachToControl>(new GameObject("Tutorial"), a =>
        {
            a.findControlName = "cmdShoot";
            a.attachList = new[] { new AttachObject { control = arrow, resetPosition = true, offset = new Vector3(0, 2, 0) },
                                   new AttachObject { control = hand } };
        }));
        Host.Step();
        // The control is at (5,0,0) and the offset is (0,2,0), which gives (5,2,0).
        Assert.Equal(new Vector3(5, 2, 0), arrow.transform.position);
        Assert.Same(control.transform, hand.transform.parent);
        Assert.Equal(new Vector3(2, 2, 0), hand.transform.position);    // kept where it was
        // Disabling detaches both objects: the holder is their parent again, the arrow is back at
        // (1,1,0), and both are switched off.
        attach.enabled = false;
        Assert.Same(holder.transform, arrow.transform.parent);
        Assert.Same(holder.transform, hand.transform.parent);
        Assert.Equal(new Vector3(1, 1, 0), arrow.transform.position);
        Assert.False(arrow.active);
        Assert.False(hand.active);
        attach.enabled = true;                         // the control found before is used again
        Host.Step();
        Assert.Same(control.transform, arrow.transform.parent);
        attach.detachOnDisable = false;                // attached again without a detach between
        attach.enabled = false; attach.enabled = true;
        Host.Step();
        // Even after two attaches with no detach between them, DoDetach still restores the first
        // saved parent and the position (1,1,0).
        attach.SendMessage("DoDetach");
        Assert.Same(holder.transform, arrow.transform.parent);
        Assert.Same(holder.transform, hand.transform.parent);
        Assert.Equal(new Vector3(1, 1, 0), arrow.transform.position);
    }
}
