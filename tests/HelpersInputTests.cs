/*
 * Exercises the input helpers against probes that record the messages they receive. A Button3D
 * highlights while pressed and sends OnStartClick, then OnClick on release over it. NGUI dispatch
 * cancels a click after a drag past a threshold. The tests also cover click and key senders,
 * trigger show/hide, movers, rotators and lookups by name, tag or type. Screen positions depend on
 * the main camera from HelpersScene, which puts world (2,0) at screen (496,240).
 */
using UnityEngine;
using Xunit;

public class HelpersInputTests
{
    public HelpersInputTests() { Fresh.Start(); }

    /// <summary>
    /// OnButton hits the button; OffButton at x 100 misses it, which is used for releases away from
    /// the button.
    /// </summary>
    static readonly Vector3 OnButton = new Vector3(496, 240, 0), OffButton = new Vector3(100, 240, 0);

    /// <summary>A Button3D at world (2,0) (screen 496,240) sending to a probe.</summary>
    static Button3D Button(Probe target)
    {
        HelpersScene.MainCamera();
        var go = HelpersScene.Box("Button", new Vector3(2, 0, 0));
        go.AddComponent<MeshRenderer>();
        var b = go.AddComponent<Button3D>();
        b.customMessageTarget = new[] { new CustomMessage { target = target.gameObject } };
        // One frame lets the button set itself up before any input arrives.
        Host.Step();
        return b;
    }

    [Fact]
    public void Input_helpers_job_clicks_keys_triggers_messages_moves()
    {
        Probe probe = HelpersScene.Obj<Probe>("Probe", new Vector3(0.5f, 0, 0)), far = HelpersScene.Obj<Probe>("Far", new Vector3(9, 0, 0));
        probe.gameObject.AddComponent<BoxCollider>(); far.gameObject.AddComponent<BoxCollider>();
        var button = Button(probe);
        Host.MouseDown(OnButton); Host.Step();
        Assert.Equal(new[] { "OnStartClick" }, probe.got);
        Assert.Equal(new Vector3(2, 2, 1), button.transform.localScale);      // highlighted
        Assert.Equal(button.selectedColor, button.renderer.material.color);
        Host.MouseUp(OnButton); Host.Step();
        Assert.Equal(new[] { "OnStartClick", "OnClick" }, probe.got);
        // Releasing restores both the scale and the normal colour.
        Assert.Equal(Vector3.one, button.transform.localScale);
        Assert.Equal(button.normalColor, button.renderer.material.color);
        // the NGUI camera is found by its layer
        Host.SetLayerName(8, "NGUI");
        var nguiCam = HelpersScene.Obj<Camera>("UICamera"); nguiCam.gameObject.layer = 8;
        button.gameObject.AddComponent<FindNGUICamera>(); Host.Step();
        Assert.Same(nguiCam, button.customCamera);
        // Cleared so the next expected list starts from the UI object's own messages.
        probe.got.Clear();

        GameObject panel = new GameObject("Panel"), child = new GameObject("PanelChild"), hidden = new GameObject("Hidden");
        child.transform.parent = panel.transform;
        GameObject parent = new GameObject("Frame"), mover = new GameObject("Mover"), turner = new GameObject("Turner");
        parent.transform.position = new Vector3(1, 1, 0);
        mover.transform.parent = parent.transform;
        GameObject trigger = HelpersScene.Box("Trigger", new Vector3(20, 0, 0)), ball = HelpersScene.Box("Ball", new Vector3(20, 0, 0));
        GameObject ui = null;
        Host.Build(() =>
        {
            ui = new GameObject("UI");
            // The message names are empty, yet the probe receives OnStartClick and OnClick, so
            // empty names fall back to those.
            Fresh.Add<_NGUIButtonDispatch>(ui, d => d.customMessageTarget = new[] { new BaboonSendMessage { target = probe.gameObject, messageOnClick = "", messageOnStartClick = "" } });
            Fresh.Add<SendMessageOnClick>(ui, s => { s.message = "Hit"; s.subMessage = "extra"; s.targetList = new[] { probe.gameObject }; });
            Fresh.Add<DoActivateDeactivate>(ui, d => d.target = panel);
            Fresh.Add<DoMove>(mover, d => { d.doMoveX = true; d.moveX = 2; });
            Fresh.Add<DoMoveObject>(ui, d => { d.objList = new[] { turner.transform }; d.moveTo = new Vector3(0, 3, 0); d.time = 0.5f; });
            Fresh.Add<DoRotateObject>(ui, d => { d.objList = new[] { turner.transform }; d.rotateTo = new Vector3(0, 0, 90); d.time = 0.5f; });
            Fresh.Add<KeySendMessage>(ui, k => { k.key = KeyCode.Space; k.target = new[] { probe.gameObject }; });
            Fresh.Add<TriggerShowHide>(trigger, t => { t.target = hidden; t.collideWith = new[] { ball }; t.action = ShowHideToggle.hide; });
            Fresh.Add<DisableComponentsAtStart>(ui, d => d.objToDisable = new[] { child });
            Fresh.Add<SetAttribute>(ui, s => { s.target = probe.gameObject; s.atributeName = "Hit"; });
            var relay = new GameObject("Relay");
            Fresh.Add<RedirectGameMessage>(relay, r => r.targetList = new[] { relay, ui });
            ui.AddComponent<SphereCollider>();
            Fresh.Add<SendMessageToCollidingTriggers>(ui, s => s.radius = 1);
        });
        // The child is off before any frame runs, so DisableComponentsAtStart acts as soon as it
        // is built.
        Assert.False(child.active);                              // disabled at start
        Host.Step();
        ui.SendMessage("OnPress", true);                         // NGUI: press, then click
        ui.SendMessage("OnClick");                               // also the Do* scripts' click
        // Press and click give the first two messages; SendMessageOnClick adds Hit, and its
        // subMessage arrives as the first element of a UnityScript Array.
        Assert.Equal(new[] { "OnStartClick", "OnClick", "Hit" }, probe.got);
        Assert.Equal("extra", ((UnityScript.Lang.Array)probe.last)[0]);
        mover.SendMessage("OnClick");
        ui.SendMessage("DoActivate");
        // The panel started active, so DoActivate leaves it inactive.
        Assert.False(panel.active);
        Host.PressKey(KeyCode.Space); Host.Step(2);
        // Index 3 because the three click messages come first.
        Assert.Equal("OnKeyPressed", probe.got[3]);
        Host.Trigger(trigger, ball);
        // With the hide action, the ball entering the trigger turns the hidden target off.
        Assert.False(hidden.active);
        // SetValue sends Hit to the probe with the value converted to the string "42".
        ui.GetComponent<SetAttribute>().SetValue(42);
        Assert.Equal("42", probe.last);
        var args = new UnityScript.Lang.Array("pot", 7);
        GameObject.Find("Relay").SendMessage("OnGameMessage", args);  // relayed to UI, which sends it to colliders near it
        Assert.Same(args, probe.last);
        // UI sits at the origin and the radius is 1, so the probe at x 0.5 is reached and the far
        // probe at x 9 is not.
        Assert.Empty(far.got);
        // 1.2 s is longer than the 0.5 s move and rotation, so both have finished.
        Host.RunFor(1.2f);
        Assert.Equal(3f, mover.transform.position.x, 3);
        Assert.Equal(0f, mover.transform.position.y, 3);                  // x only
        Assert.Equal(new Vector3(0, 3, 0), turner.transform.localPosition);
        Assert.Equal(90f, turner.transform.localEulerAngles.z, 3);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void Press_released_off_the_button_sends_no_click()
    {
        var probe = HelpersScene.Obj<Probe>("Probe");
        var button = Button(probe);
        Host.MouseDown(OnButton); Host.Step();
        Host.MouseUp(OffButton); Host.Step();
        // Touches repeat the mouse case: a touch that ends off the button gives no click, and one
        // that ends on it gives exactly one.
        Host.SetTouches(new Touch(0, OnButton, TouchPhase.Began)); Host.Step();
        Host.SetTouches(new Touch(0, OffButton, TouchPhase.Ended)); Host.Step();
        Assert.DoesNotContain("OnClick", probe.got);
        Assert.Equal(Vector3.one, button.transform.localScale);
        Host.SetTouches(new Touch(0, OnButton, TouchPhase.Began)); Host.Step();
        Host.SetTouches(new Touch(0, OnButton, TouchPhase.Ended)); Host.Step();
        Assert.Single(probe.got, "OnClick");
    }

    [Fact]
    public void Drag_past_the_threshold_cancels_the_click()
    {
        var probe = HelpersScene.Obj<Probe>("Probe");
        var dispatch = HelpersScene.Obj<_NGUIButtonDispatch>("UI");
        dispatch.customMessageTarget = new[] { new BaboonSendMessage { target = probe.gameObject, messageOnClick = "", messageOnStartClick = "" } };
        dispatch.SendMessage("OnPress", true);
        // The threshold is 1 % of the 480 px height, 4.8 px, so a 4 px drag still clicks.
        dispatch.SendMessage("OnDrag", new Vector2(0, 4));          // within 1 % of 480 px
        dispatch.SendMessage("OnClick");
        dispatch.SendMessage("OnPress", true);
        dispatch.SendMessage("OnDrag", new Vector2(3, 4));
        dispatch.SendMessage("OnDrag", new Vector2(0, 0.5f));       // 5.5 px in all
        dispatch.SendMessage("OnClick");
        // The second press drags 5 px (3,4) plus 0.5 px, 5.5 px in all, past 4.8 px, so only its
        // OnStartClick is sent.
        Assert.Equal(new[] { "OnStartClick", "OnClick", "OnStartClick" }, probe.got);
        var self = dispatch.gameObject.AddComponent<Probe>();       // a target on the button itself, no click message
        dispatch.customMessageTarget = new[] { new BaboonSendMessage { target = dispatch.gameObject, messageOnClick = "", messageOnStartClick = "" } };
        dispatch.SendMessage("OnPress", true);
        dispatch.SendMessage("OnClick");
        Assert.Equal(new[] { "OnStartClick", "OnClick" }, self.got);   // the click is not sent back to itself
    }

    [Fact]
    public void Read_once_keys_report_once_a_frame_mouse_buttons_included()
    {
        HelpersScene.Obj<InputRedir>("InputRedir");
        Host.MouseDown(OffButton); Host.Step();                    // held over the frames below
        // GetKeyOnce answers true to the first reader in a frame, even while the button stays
        // held.
        Assert.True(InputRedir.GetKeyOnce(KeyCode.Mouse0));
        Assert.False(InputRedir.GetKeyOnce(KeyCode.Mouse0));       // a second reader in the same frame
        Host.Step();
        Assert.True(InputRedir.GetKeyOnce(KeyCode.Mouse0));        // cleared at the frame's end
    }

    [Fact]
    public void Lookup_by_name_tag_and_type()
    {
        Probe a = HelpersScene.Obj<Probe>("Pot"), b = HelpersScene.Obj<Probe>("B"), c = HelpersScene.Obj<Probe>("C");
        b.tag = "Prize"; c.tag = "Prize"; a.tag = "Prize";
        var off = new GameObject("Off"); off.active = false; off.tag = "Prize"; var offProbe = off.AddComponent<Probe>();
        // The name lookup reaches only the object named Pot, passing the argument 1 with Hit.
        new LookupSendMessage { receiverLookup = "Pot", receiverLookupType = LookupSendMessageReceiverType.Name, message = "Hit" }.SendMessage(1);
        Assert.Equal(new[] { "Hit" }, a.got);
        Assert.Equal(1, a.last);
        // The tag lookup reaches every active object tagged Prize; the inactive Off object gets
        // nothing.
        new LookupSendMessage { receiverLookup = "Prize", receiverLookupType = LookupSendMessageReceiverType.Tag }.SendCustomMessage("OnClick");
        Assert.Equal(new[] { "Hit", "OnClick" }, a.got);
        Assert.Equal(new[] { "OnClick" }, b.got);
        Assert.Equal(new[] { "OnClick" }, c.got);
        Assert.Empty(offProbe.got);
        GameObject d1 = new GameObject("D1"), d2 = new GameObject("D2");
        d1.AddComponent<DoActivateDeactivate>(); d2.AddComponent<DoActivateDeactivate>();
        // The type lookup matches the component's type name, so both D objects are switched off
        // and the probe's object is left alone.
        new LookupSendMessage { receiverLookup = "DoActivateDeactivate", receiverLookupType = LookupSendMessageReceiverType.Type, message = "DoActivate" }.SendMessage();
        Assert.False(d1.active);
        Assert.False(d2.active);
        Assert.True(a.gameObject.active);
        // The lookup type is left at its default; no object is named Nobody, so Hit is not sent
        // again.
        new LookupSendMessage { receiverLookup = "Nobody", message = "Hit" }.SendMessage();   // no such name: nothing sent
        Assert.Single(a.got, "Hit");
        Assert.Null(BaboonUtils.GetType("Nowhere.Pot"));           // no such assembly: null, as for any unknown type
    }
}
