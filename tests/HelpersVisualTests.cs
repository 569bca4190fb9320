/*
 * Drives small visual helper components through a simulated host in one xUnit theory, with one row
 * for each group: gauges, spinners, followers, lifetimes and the FPS counter. Each case builds
 * objects with HelpersScene.Obj or the local Go helper and sets the components' public fields. It
 * then advances time with Host.Step or Host.RunFor and asserts on transforms, active flags,
 * materials, texts and the loaded level. All rows share a closing check that Host.exceptions
 * stayed empty, so an exception thrown inside any helper fails the row even when its own
 * assertions pass.
 */
using UnityEngine;
using Xunit;

public class HelpersVisualTests
{
    /// <summary>
    /// xUnit builds a new instance for every theory row, so Fresh.Start runs before each group and
    /// no objects, globals or loaded levels carry over from one row to the next.
    /// </summary>
    public HelpersVisualTests() { Fresh.Start(); }

    /// <summary>
    /// Sets the position before parenting, and Unity keeps the world position when the parent
    /// changes, so pos always ends up as the world position, not an offset from the parent.
    /// </summary>
    static GameObject Go(string name, Vector3 pos = default(Vector3), Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.position = pos;
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    [Theory]
    [InlineData("gauges")]
    [InlineData("spinners")]
    [InlineData("followers")]
    [InlineData("lifetimes")]
    [InlineData("fps")]
    public void Visual_helpers_job(string group)
    {
        switch (group)
        {
            case "gauges":
            {
                // 15 of a 0 to 30 range is half, so the x scale becomes 0.5 while y and z stay at
                // 1.
                var gauge = HelpersScene.Obj<GaugeScale>("LoadingBar");
                gauge.maxValueRange = 30;
                gauge.SendMessage("SetValue", 15f); Host.Step();
                Assert.Equal(new Vector3(0.5f, 1, 1), gauge.transform.localScale);
                gauge.minValueRange = 10; gauge.maxValueRange = 40;
                gauge.SendMessage("SetValue", 10f); Host.Step();
                Assert.Equal(0f, gauge.transform.localScale.x);           // the range's minimum is empty
                // Balls sits at y 10 with a base y scale of 0.5. More starts inactive, so the
                // assertion below shows that the gauge turns it on.
                GameObject balls = Go("Balls", new Vector3(0, 10, 0)), more = Go("More"), cap = Go("Cap");
                balls.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                balls.AddComponent<MeshRenderer>();
                more.active = false;
                var gb = HelpersScene.Obj<GaugeBalls>("Gauge");
                gb.gaugeBalls = balls; gb.bottomMore = more; gb.bottomMoreOffsetY = -1; gb.bottomCap = cap; gb.bottomCapOffsetY = -2;
                gb.UpdateGauge(20);                                       // capped at 15 balls
                // The capped count of 15 times the base 0.5 gives 7.5, and the texture repeats
                // once per ball on v.
                Assert.Equal(7.5f, balls.transform.localScale.y, 4);
                Assert.Equal(new Vector2(1, 15), balls.renderer.material.mainTextureScale);
                Assert.True(more.active);
                // More and Cap hang below the column: 10 minus the 7.5 height minus their offsets
                // of 1 and 2 gives 1.5 and 0.5.
                Assert.Equal(10 - 7.5f - 1, more.transform.localPosition.y, 4);
                Assert.Equal(10 - 7.5f - 2, cap.transform.localPosition.y, 4);
                // With zero balls the column is hidden and Cap moves up to the top, 10 minus its
                // offset 2 giving 8.
                gb.UpdateGauge(0);
                Assert.False(balls.active);
                Assert.Equal(8f, cap.transform.localPosition.y, 4);
                break;
            }
            case "spinners":
            {
                GameObject wheel = Go("Wheel");
                // The wheel is handed to LoadingMain before the first step, so it turns from the
                // first frame.
                HelpersScene.Obj<LoadingMain>("LoadingMain").targetLoading = wheel;
                var coin = HelpersScene.Obj<DoFlipCoin>("Coin");
                var pins = HelpersScene.Obj<PinsAnimRotate>("Pins");
                pins.angle = 3;                                            // one turn in 3.6 s
                Host.Step();
                Assert.Equal(360 - 500f / 60, coin.transform.eulerAngles.y, 2);   // -5 x 100 deg/s over one frame
                coin.enabled = false;
                // Runs until 0.9 s have passed in total, so the disabled coin must still hold its
                // one-frame angle.
                Host.RunFor(0.9f - 1f / 60);
                Assert.Equal(360 - 500f / 60, coin.transform.eulerAngles.y, 2);
                Assert.Equal(0.9f, wheel.transform.eulerAngles.z, 1);           // 1 deg/s
                Assert.Equal(5200f / 60, pins.transform.eulerAngles.z, 1);      // 100 deg/s from the second frame
                // With angle 0, the pins' iTween is expected to be gone within two frames, and the
                // rotation must not change afterwards.
                pins.angle = 0; Host.Step(2);
                Assert.Null(pins.GetComponent<iTween>());
                float stopped = pins.transform.eulerAngles.z;
                Host.Step(10);
                Assert.Equal(stopped, pins.transform.eulerAngles.z);
                // The clip is built by hand with length 1 and autoplay off, so playback starts
                // only at anim.Play, after AnimationSpeed has had one frame.
                var anim = HelpersScene.Obj<Animation>("Anim");
                anim.playAutomatically = false;
                anim.clip = new AnimationClip { name = "blink", length = 1 };
                var sp = anim.gameObject.AddComponent<AnimationSpeed>(); sp.animationTarget = anim; sp.speed = 2;
                anim.gameObject.AddComponent<MeshRenderer>();
                Host.Step(); anim.Play(); Host.Step();
                // The clip's state takes the speed from AnimationSpeed, and the mesh stays visible
                // while the clip plays.
                Assert.Equal(2f, anim["blink"].speed);
                Assert.True(anim.renderer.enabled);
                Host.RunFor(0.5f);                                          // 1 s clip at double speed
                Assert.False(anim.renderer.enabled);
                break;
            }
            case "followers":
            {
                GameObject target = Go("Target", new Vector3(1, 2, 3));
                target.transform.forward = new Vector3(1, 0, 0);
                // After two steps the follower is expected to copy the target's position and, with
                // faceForward, its forward direction. Constraint2D keeps x and y but zeroes z.
                var follow = HelpersScene.Obj<FollowTransform>("Follower");
                follow.targetTransform = target.transform; follow.faceForward = true;
                var flat = HelpersScene.Obj<Constraint2D>("Flat", new Vector3(4, 5, 6));
                var mesh = HelpersScene.Obj<MeshFilter>("Mesh");
                // Each coordinate is multiplied by the scale per axis: (0.5, 0.25) times (2, 3)
                // gives (1, 0.75), and (1, 1) gives (2, 3).
                mesh.mesh.uv = new[] { new Vector2(0.5f, 0.25f), new Vector2(1, 1) };
                var uv = mesh.gameObject.AddComponent<MeshUVAdjust>(); uv.scale = new Vector2(2, 3);
                Host.Step(2);
                Assert.Equal(new Vector3(1, 2, 3), follow.transform.position);
                Assert.True(follow.transform.forward == Vector3.right);
                Assert.Equal(new Vector3(4, 5, 0), flat.transform.position);
                Assert.Equal(new[] { new Vector2(1, 0.75f), new Vector2(2, 3) }, mesh.mesh.uv);   // each axis its own scale, not compounded
                // Two pins under one board, each with a child named shadow, which the shadow
                // button rescales on every click.
                GameObject board = Go("Board");
                var shadows = new Transform[2];
                for (int i = 0; i < 2; i++)
                {
                    GameObject pin = Go("Pin" + i, default(Vector3), board.transform);
                    pin.active = false;                                     // not woken: only its shadow matters
                    pin.AddComponent<ObjPin>();
                    shadows[i] = Go("shadow", default(Vector3), pin.transform).transform;
                }
                var toggle = HelpersScene.Obj<DoDisableEnableShadows>("ShadowButton");
                // The first click shrinks each shadow to 0.2 in x and y, and the second sets them
                // to 1.2.
                toggle.SendMessage("OnClick");
                Assert.All(shadows, s => Assert.Equal(new Vector3(0.2f, 0.2f, 1), s.localScale));
                toggle.SendMessage("OnClick");
                Assert.All(shadows, s => Assert.Equal(new Vector3(1.2f, 1.2f, 1), s.localScale));
                break;
            }
            case "lifetimes":
            {
                // Registers scene Next at index 1 with a builder that makes one marker object,
                // used below to see which objects survive a level load.
                Host.RegisterScene("Next", 1, () => new GameObject("NextSceneObject"));
                GameObject timed = new GameObject("Timed"), child = Go("Child", default(Vector3), timed.transform), loose = Go("Loose");
                // The object is inactive while the destructor is added, so timeOut and
                // detachChildren are set before the component wakes.
                timed.active = false;
                var t = timed.AddComponent<TimedObjectDestructor>(); t.timeOut = 0.5f; t.detachChildren = true;
                timed.active = true;
                var loading = HelpersScene.Obj<Loading>("Spinner"); loading.destroyList = new[] { loose };
                HelpersScene.Obj<PersistentResources>("Resources"); HelpersScene.Obj<GameTracker>("Tracker");
                var first = HelpersScene.Obj<AchievementsManager>("Achievements");
                var second = HelpersScene.Obj<AchievementsManager>("Achievements2");
                var starter = HelpersScene.Obj<CheckForStarterScene>("Starter");
                // One step lets every new component run its first frame.
                Host.Step();
                Assert.True(second == null);                                // only one instance
                Assert.True(starter == null);                               // removes itself after its check
                Assert.True(loading != null);                               // spins while pins are not flagged
                // Flagging every pin on the selected board lets the Loading spinner end and take
                // its destroy list with it.
                Globals.SetSelectedBoardAllPinsFlagged(true);
                Host.RunFor(0.5f);
                Assert.True(timed == null);
                Assert.True(child != null && child.transform.parent == null);
                Assert.True(loading == null && loose == null);
                // After Next loads, the persistent objects remain, the detached Child from the old
                // scene is gone and the new scene's marker exists.
                Application.LoadLevel("Next");
                Assert.NotNull(GameObject.Find("Resources"));
                Assert.NotNull(GameObject.Find("Tracker"));
                Assert.NotNull(GameObject.Find("Achievements"));
                Assert.Null(GameObject.Find("Child"));
                Assert.NotNull(GameObject.Find("NextSceneObject"));
                Host.isEditor = true;                                      // in the editor without Globals: back to scene 0
                Host.RegisterScene("Boot", 0, () => { });
                // A second starter check, now in editor mode, is expected to load level 0 and set
                // the time scale to 0 right away, with no step.
                HelpersScene.Obj<CheckForStarterScene>("Starter2");
                Assert.Equal(0, Application.loadedLevel);
                Assert.Equal(0f, Time.timeScale);
                break;
            }
            case "fps":
            {
                // Counter is built inactive so its fields are set before FPSCounter wakes. Label
                // is its child.
                GameObject counter = new GameObject("FPS"), alert = Go("Alert");
                alert.active = false;
                var label = Go("Label", default(Vector3), counter.transform).AddComponent<Attributes_Label>();
                counter.active = false;
                var fps = counter.AddComponent<FPSCounter>();
                fps.textComponent = label; fps.alertIcon = alert; fps.minFpsThreshold = 40;
                counter.active = true;
                // 3.1 s of 1/30 s frames gives a rate of 30, printed with two decimals.
                Host.RunFor(3.1f, 1f / 30);
                Assert.Equal("30.00", label.text);
                Assert.True(alert.active);                                 // under 40 fps
                // While the alert shows, the label's object is expected to be hidden.
                Assert.False(label.gameObject.active);
                Assert.True(fps.HasFPS());
                // One second of 1/60 s frames brings the measured rate to 60, above the threshold
                // of 40, so the alert is hidden again.
                Host.RunFor(1f, 1f / 60);
                Assert.Equal(60f, fps.GetFPS(), 1);
                Assert.False(alert.active);
                break;
            }
        }
        // Shared by all groups: any exception logged by a helper during the case fails it.
        Assert.Empty(Host.exceptions);
    }
}
