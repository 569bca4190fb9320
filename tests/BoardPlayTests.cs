/*
 * xUnit facts that drive the board scene and check its play: start-up and pin typing, aiming and
 * shooting, pin hits and scoring, bumpers, and the sliding shoot frames. Each class's constructor
 * calls Fresh.Start, so every fact begins the same way. A fact then builds or loads a BoardScene,
 * advances the Host frame by frame with simulated mouse presses, contacts and timed runs, and
 * reads positions, labels, counts and Globals. Most facts also assert that Host.exceptions is
 * empty, so a script error logged during the frames fails the fact even when the other checks
 * pass.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J7 Board start: "4_2D Game" objects, the board loaded additively, pins made and typed, ready to play.
public class BoardStartTests
{
    /// <summary>
    /// xUnit builds a new instance for every fact, so this runs before each one.
    /// </summary>
    public BoardStartTests() { Fresh.Start(); }

    [Fact]
    public void BoardStartMakesAndTypesPinsAndGetsReady()
    {
        // Build rather than Load, so the test can set the background materials before the first
        // frame runs.
        BoardScene s = BoardScene.Build(o => o.Board = 1);
        var bg = new[] { new Material { name = "bg0" }, new Material { name = "bg1" } };
        s.Make.useBgMaterialList = true; s.Make.bgMaterial = bg;
        // After one step the board is only requested; the check below expects no "Board" object
        // yet.
        Host.Step();                                   // Start: MakeLevel asks for "Board_1_2"
        Assert.Null(GameObject.Find("Board"));
        // Two more frames finish the additive load and the pin making.
        Host.Step(2);                                  // loaded additively, pins made and flagged
        Assert.Equal("4_2D Game", Application.loadedLevelName);
        Assert.Equal(14, s.Pins.Count);
        Assert.Equal(new[] { 0, 9, 2, 1, 1, 1 }, Globals.selectedBoardMaxPins);
        foreach (GameObject pin in s.Pins)
        {
            ObjPin p = pin.GetComponent<ObjPin>();
            Assert.Equal("Pin", pin.tag);
            // Each pin's physic material and its one visible face are picked by the same type
            // index.
            Assert.Equal("pinPhys" + (int)p.pinType, pin.collider.material.name);
            Assert.True(p.faces[(int)p.pinType].gameObject.active);
            Assert.Equal(1, p.faces.Count(f => f.gameObject.active));
        }
        for (int t = 1; t < 6; t++) Assert.Equal(Globals.selectedBoardMaxPins[t], s.PinsOf((tPinType)t).Count);
        Assert.True(Globals.GetSelectedBoardAllPinsFlagged() && Globals.IsReadyToPlay());
        Assert.Same(s.Board.transform, s.Cannon.transform.parent);
        // With useBgMaterialList on, the test expects the second entry of the list ("bg1"),
        // matching the board index 1 chosen above. StartsWith allows a suffix on the renderer's
        // material name.
        Assert.StartsWith("bg1", s.Board.transform.Find("BoardBackground/boardback").renderer.material.name);
        // Board index 1 gives "Board_1_2" and the header "Board 02".
        Assert.Equal("Chapter 1 - Board 02", s.Label("Header").text);

        // Throwing stays blocked while the path animation plays. After a further 0.6 s the test
        // expects it stopped and a ball throwable.
        Host.Step(2);                                  // BallManager starts the path animation and the counters
        Assert.True(s.PathAnim.isPlaying);
        Assert.False(s.Balls.CanThrowNewBall());
        Assert.Equal("1 / 10", s.Label("Rounds").text);
        Assert.Equal("2", s.Label("GoldLeft").text);
        Assert.Null(GameObject.Find("Loading"));
        Host.RunFor(0.6f);
        Assert.False(s.PathAnim.isPlaying);
        Assert.True(s.Balls.CanThrowNewBall());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void FlagNewPinsRaisesTheMaxForExtraPinsFillsAllWhenShortAndPicksAtRandomOtherwise()
    {
        // More Targets on the board (the circle's 4) than asked (2): the real count becomes the max.
        BoardScene.Load(o => o.ExtraBoard = b => b.transform.Find("PinsCircle").GetComponent<PinsMakeCircle>().setPinsTypeTo = tPinType.Target);
        Assert.Equal(new[] { 0, 7, 4, 1, 1, 1 }, Globals.selectedBoardMaxPins);
        // The raise is expected to be logged with the type name in quotes.
        Assert.Contains(Host.logs, l => l.Contains("'Target'"));

        // Asking for more Bonus pins than remain undefined takes them all; Common then gets none.
        Fresh.Start();
        BoardScene s = BoardScene.Load(o => o.Bonus = 100);
        // After 2 Target and one each of types 3 and 4, 10 of the 14 pins remain, and all go to
        // Bonus. The demand of 100 is cut to 10, leaving Common with 0.
        Assert.Equal(new[] { 0, 0, 2, 1, 1, 10 }, Globals.selectedBoardMaxPins);
        Assert.Equal(10, s.PinsOf(tPinType.Bonus).Count);
        Assert.Empty(s.PinsOf(tPinType.Undefined));
        Assert.Empty(Host.exceptions);
    }
}

// J8 Aim and shoot: the LookTo drag, the preview dots, DoShoot, the frames sliding.
public class BoardAimTests
{
    public BoardAimTests() { Fresh.Start(); }

    [Fact]
    public void DragTurnsTheCannonWithThePreviewAndDoShootLaunchesABall()
    {
        BoardScene s = BoardScene.Load();
        // 0.4 s is enough for the shoot frame to slide to y = -2.
        Host.RunFor(0.4f);
        Assert.Equal(-2f, s.FrameShoot.transform.position.y, 2);     // shoot frame slid in
        Host.MouseDown(new Vector3(240, 400, 0));
        Host.Step();
        Host.MouseMove(new Vector3(340, 400, 0));
        Host.Step(2);
        Host.MouseUp();
        Host.Step();
        // Screen geometry: drag point (100, -400) from the top centre, cannon straight below it.
        float expected = Mathf.Atan(-4f) * Mathf.Rad2Deg + 90f;
        Assert.Equal(expected, s.Cannon.GetAngle(), 2);
        // The angle is checked twice: as GetAngle reports it and against the cannon's actual
        // forward vector.
        Assert.Equal(expected, Vector3.Angle(Vector3.down, s.Cannon.transform.forward), 2);
        GameObject[] dots = GameObject.FindGameObjectsWithTag("BallPreview");
        // Ten preview dots, the first exactly at the muzzle. The muzzle is offsetForward along the
        // cannon's forward from its position.
        Assert.Equal(10, dots.Length);
        Vector3 muzzle = s.Cannon.transform.position + s.Cannon.transform.forward * s.Balls.offsetForward;
        Assert.Equal(muzzle, dots[0].transform.position);
        // The second dot is 0.1 s along a path at speed 4, so its sideways offset is 0.4 *
        // sin(14.04 degrees), about 0.097.
        Assert.Equal(4f * 0.1f * Mathf.Sin(expected * Mathf.Deg2Rad), dots[1].transform.position.x - muzzle.x, 3);   // 0.1 s along at speed 2 / 0.5

        GameObject ball = s.Shoot();
        Assert.NotNull(ball);
        // The ball appears 2 units ahead of the cannon, moving at 4 units per second along its
        // forward.
        Assert.Equal(s.Cannon.transform.position + s.Cannon.transform.forward * 2f, ball.transform.position);
        Assert.Equal(s.Cannon.transform.forward * 4f, ball.rigidbody.velocity);
        Assert.Equal(0, s.Balls.GetBallsToLaunch());
        Assert.False(s.Balls.CanThrowNewBall());
        Assert.Empty(GameObject.FindGameObjectsWithTag("BallPreview"));
        Host.RunFor(0.4f);
        // After the shot the frame slides back out to y = -9.
        Assert.Equal(-9f, s.FrameShoot.transform.position.y, 2);     // and out again
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ShootUpPressAimsAndShootsOnReleaseOffTheButton()
    {
        BoardScene s = BoardScene.Load();
        var up = new GameObject("cmdShootUp");
        up.transform.parent = s.FrameShootUp.transform;
        // The button sits one unit above the ShootUp frame's origin. The mouse press below is
        // aimed at its projected screen point.
        up.transform.localPosition = Vector3.up;
        up.AddComponent<BoxCollider>();
        up.AddComponent<DoShootUp>().objCannon = s.Cannon;
        Host.RunFor(0.4f);
        Host.MouseDown(s.MainCam.WorldToScreenPoint(up.transform.position));
        Host.Step();
        // OnPress is sent by hand, in the form NGUI uses, since no UI system runs here.
        up.SendMessage("OnPress", true);                       // as NGUI sends it
        Host.MouseMove(new Vector3(140, 400, 0));
        Host.Step(20);
        // While pressed, the ShootUp frame is expected at y = 2 and the shoot frame hidden at -9.
        Assert.Equal(2f, s.FrameShootUp.transform.position.y, 2); // pressed position
        Assert.Equal(-9f, s.FrameShoot.transform.position.y, 2);
        Host.MouseUp();
        // Release comes off the button, and the shot is still expected to fire on the next step.
        up.SendMessage("OnPress", false);                      // released off the button: the shot stays armed
        Host.Step();
        GameObject ball = GameObject.FindGameObjectWithTag("Ball");
        Assert.NotNull(ball);
        Assert.True(ball.rigidbody.velocity.x < 0);
        // A drag of 100 px to the left mirrors the aim test: about 14.04 degrees from down, with a
        // negative x velocity.
        Assert.Equal(90f - Mathf.Atan(4f) * Mathf.Rad2Deg, Vector3.Angle(Vector3.down, ball.rigidbody.velocity), 2);
        Host.RunFor(0.4f);
        Assert.Equal(9f, s.FrameShootUp.transform.position.y, 2);  // hidden after the shot
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TopSlideCannonFollowsTheDragAndShootsOnRelease()
    {
        BoardScene s = BoardScene.Load();
        s.Cannon.cannonType = tCannonType.TopSlideHard;
        Host.MouseDown(new Vector3(340, 400, 0));
        Host.Step();
        // The slide cannon moves by the drag as a fraction of 240 px times 17.8 * 0.6. For 100 px
        // that is 100 / 240 * 10.68 = 4.45 units.
        Assert.Equal(100f / 240f * 17.8f * 0.6f, s.Cannon.transform.position.x, 3);
        Host.MouseUp();
        Host.Step();
        GameObject ball = GameObject.FindGameObjectWithTag("Ball");
        // The shot leaves straight down, 2 units below the cannon at speed 4. Distances with 1e-4
        // tolerance are used because exact vector equality would be too strict here.
        Assert.True(Vector3.Distance(s.Cannon.transform.position + Vector3.down * 2f, ball.transform.position) < 1e-4f);
        Assert.True(Vector3.Distance(Vector3.down * 4f, ball.rigidbody.velocity) < 1e-4f);
        Assert.Equal(0, s.Balls.GetBallsToLaunch());
    }

    [Fact]
    public void RotateButtonsStopAtEightyDegreesEitherSide()
    {
        BoardScene s = BoardScene.Load();
        var left = new GameObject("cmdLeft").AddComponent<DoCannonRotate>();
        var right = new GameObject("cmdRight").AddComponent<DoCannonRotate>();
        left.objCannon = right.objCannon = s.Cannon; left.step = 10; right.step = -10;
        // Twelve clicks of +10 would reach 120; the test expects the angle held at 80.
        for (int i = 0; i < 12; i++) left.SendMessage("OnClick");
        Assert.Equal(80f, s.Cannon.GetAngle());
        Assert.Equal(80f, Vector3.Angle(Vector3.down, s.Cannon.transform.forward), 2);
        // Thirty clicks of -10 from 80 end at -80, reported as 280 (0 to 360 range). That is still
        // 80 degrees from down on the other side.
        for (int i = 0; i < 30; i++) right.SendMessage("OnClick");
        Assert.Equal(280f, s.Cannon.GetAngle());
        Assert.Equal(80f, Vector3.Angle(Vector3.down, s.Cannon.transform.forward), 2);
        Assert.Empty(Host.exceptions);
    }
}

// J9 Pin hits: FlagPinAtCollision, ObjPin, PinFX, FxManager, BallManager.DoPinHit, Tutorial.
public class BoardPinTests
{
    public BoardPinTests() { Fresh.Start(); }

    [Fact]
    public void FirstHitsScoreByTypeIntoThePotAndTheLastGoldEndsTheLevel()
    {
        BoardScene s = BoardScene.Load();
        GameObject ball = s.Shoot();
        GameObject common = s.PinsOf(tPinType.Common)[0], mult = s.PinsOf(tPinType.Multiplier)[0], special = s.PinsOf(tPinType.Special)[0];
        var gold = s.PinsOf(tPinType.Target);

        // Each hit adds the type's score plus 1, times the round multiplier. A Common hit at
        // multiplier 1 is 10 + 1 = 11. The floating text shows only the 10.
        s.Hit(common, ball);                                   // 10 + 1 for every hit
        Assert.Equal("11", s.Label("Pot").text);
        Assert.True(s.SoundFirstHit.isPlaying);
        Assert.Contains(s.Fx.GetComponentsInChildren<Attributes_Label>(), l => l.text == "10");
        // The multiplier becomes 2 before this hit scores: (20 + 1) * 2 = 42, so 11 + 42 = 53.
        s.Hit(mult, ball);                                     // multiplier doubled first: (20 + 1) x 2
        Assert.Equal(2, s.Balls.GetRoundMultiplier());
        Assert.Equal("53", s.Label("Pot").text);
        s.Hit(special, ball);                                  // a power-up: (30 + 1) x 2
        Assert.Equal("1", s.Label("Powerups").text);
        // (30 + 1) * 2 = 62, so 53 + 62 = 115. The special pin also counts one power-up.
        Assert.Equal("115", s.Label("Pot").text);
        s.Hit(gold[0], ball);                                  // gold: (100 + 1) x 2
        // (100 + 1) * 2 = 202, so 115 + 202 = 317. One gold remains.
        Assert.Equal("317", s.Label("Pot").text);
        Assert.Equal("1", s.Label("GoldLeft").text);
        Assert.Equal("pinTarget", s.SoundPin.clip.name);
        Assert.True(s.SoundPin.isPlaying);
        // The floating text shows 100 * 2 = 200. Its starting height is kept to check the rise.
        Attributes_Label text = s.Fx.GetComponentsInChildren<Attributes_Label>().Single(l => l.text == "200");
        float y0 = text.transform.position.y;
        s.Hit(gold[0], ball);                                  // again: only the per-hit 1 x 2
        // A second hit on the same pin adds only 1 * 2 = 2, giving 319. It is not counted again in
        // selectedBoardHittedPins.
        Assert.Equal("319", s.Label("Pot").text);
        Assert.Equal(1, Globals.selectedBoardHittedPins[2]);
        Assert.True(s.SoundHit.isPlaying);
        Host.RunFor(0.8f);                                     // the text rose and faded
        Assert.True(text.transform.position.y > y0 + 0.5f);
        Assert.True(text.color.a < 0.7f);
        Host.RunFor(0.3f);
        // By about 1.1 s the text is destroyed, so Unity's bool conversion of the destroyed object
        // is false.
        Assert.False(text);

        Assert.False(s.Balls.IsLevelFinished());
        s.Hit(gold[1], ball);                                  // the last gold ends the level
        Assert.True(s.Balls.IsLevelFinished());
        // 319 + 202 = 519. Hit pins are common, multiplier, special and both golds, which makes 5.
        Assert.Equal("519", s.Label("Pot").text);
        Assert.Equal("0", s.Label("GoldLeft").text);
        Assert.NotNull(GameObject.Find("msgWin(Clone)"));
        Assert.Equal(5, s.Balls.HittedPins());
        Assert.Empty(Host.exceptions);

        ball.SendMessage("OnDeath");                           // round over: the hit pins go
        Host.Step();
        // OnDeath ends the round and removes the 5 hit pins, leaving 14 - 5 = 9, none of them
        // marked hit.
        Assert.Equal(9, s.Pins.Count);
        Assert.DoesNotContain(s.Pins, p => p.GetComponent<ObjPin>().getHit());
    }

    [Fact]
    public void ABallRestingOnAHitPinGhostsIt()
    {
        BoardScene s = BoardScene.Load(o => o.SinglePlanePath = true);
        GameObject ball = s.Shoot();
        var pins = s.PinsOf(tPinType.Common);
        // Resting on a pin that has not been hit leaves its collider solid.
        s.Rest(pins[0], ball);                                 // not hit yet: stays solid
        Assert.False(pins[0].collider.isTrigger);

        s.Hit(pins[1], ball);
        s.Rest(pins[1], ball);                                 // hit and the ball at rest on it
        Assert.True(pins[1].collider.isTrigger);
        // A hit pin under a resting ball turns into a trigger, shrunk to 0.35 scale.
        Assert.Equal(Vector3.one * 0.35f, pins[1].transform.localScale);

        // With the ball moving, ten contact stays are not enough. The eleventh turns the pin into
        // a trigger.
        s.Hit(pins[2], ball);                                  // hit, the ball still moving on it: ghost on the 11th stay
        for (int i = 0; i < 10; i++) Host.ContactStay(pins[2], ball, Vector3.up, Vector3.up);
        Assert.False(pins[2].collider.isTrigger);
        Host.ContactStay(pins[2], ball, Vector3.up, Vector3.up);
        Assert.True(pins[2].collider.isTrigger);

        // A path pin with the single-plane look (no per-type face) ghosts the same way.
        GameObject plane = s.Board.transform.Find("PinsPath").GetComponentInChildren<ObjPin>().gameObject;
        // A path pin built with the single-plane look has no per-type face. It is expected to
        // ghost the same way and to send OnPinGhost once, which Probe records.
        Assert.NotNull(plane.transform.Find("face/PlaneBack"));
        Probe log = plane.AddComponent<Probe>();
        s.Hit(plane, ball);
        s.Rest(plane, ball);
        Assert.True(plane.collider.isTrigger);
        Assert.Equal(new[] { "OnPinGhost" }, log.got);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void APinTypesFirstHitShowsItsTutorialScreenOnce()
    {
        GameObject[] screens = null;
        // ExtraGame adds a Tutorial with six inactive screens before play. Screen indices match
        // the tPinType values: 1 for Common, 2 for Target.
        BoardScene s = BoardScene.Load(o => o.ExtraGame = sc =>
        {
            screens = Enumerable.Range(0, 6).Select(i => new GameObject("screenPin" + i)).ToArray();
            foreach (GameObject g in screens) g.active = false;
            new GameObject("Tutorial").AddComponent<Tutorial>().screenPin = screens;
        });
        GameObject ball = s.Shoot();
        var commons = s.PinsOf(tPinType.Common);
        s.Hit(commons[0], ball);
        Assert.True(screens[1].active);
        screens[1].active = false;
        s.Hit(commons[1], ball);
        // Hiding screen 1 and hitting another Common pin must not show it again.
        Assert.False(screens[1].active);
        s.Hit(s.PinsOf(tPinType.Target)[0], ball);
        Assert.True(screens[2].active);
        Assert.Equal(1, screens.Count(g => g.active));
    }
}

// J10 Bumpers: the ball kicked against the contact normal; blink and sound for a ball only.
public class BoardBumperTests
{
    public BoardBumperTests() { Fresh.Start(); }

    /// <summary>
    /// A copy of the ball template retagged "BallPreview", so bumpers can be tested against a
    /// preview ball rather than a real one.
    /// </summary>
    static GameObject PreviewBall(BoardScene s)
    {
        var preview = (GameObject)Object.Instantiate(s.BallTemplate);
        preview.tag = "BallPreview";
        return preview;
    }

    [Fact]
    public void ObjBumperKicksTheBallAndBlinksWithSound()
    {
        ObjBumper bumper = null; GameObject part = null;
        Material blink = new Material { name = "blink", color = Color.red }, normal = new Material { name = "normal", color = Color.white };
        BoardScene s = BoardScene.Load(o => o.ExtraBoard = board =>
        {
            var root = new GameObject("Bumper"); root.transform.parent = board.transform;
            root.AddComponent<AudioSource>();
            var cover = new GameObject("cover"); cover.transform.parent = root.transform; cover.AddComponent<MeshRenderer>();
            bumper = root.AddComponent<ObjBumper>();
            bumper.forceKick = 5; bumper.matBlink = blink; bumper.matDefault = normal; bumper.bumperCover = cover;
            bumper.bumperSound = new AudioClip { name = "bump", length = 0.3f };
            part = new GameObject("BumperCollider"); part.transform.parent = root.transform;
            part.AddComponent<SphereCollider>();
            part.AddComponent<ObjBumperCollider>().rootBumper = bumper;
        });
        GameObject ball = s.Shoot();
        Vector3 v0 = ball.rigidbody.velocity;
        Vector3 normalIn = new Vector3(0.6f, 0.8f, 0);           // from the ball towards the bumper
        Host.Contact(part, ball, normalIn, Vector3.zero);
        // The expected change is the negated contact normal times forceKick / 0.5, so kick 5 gives
        // 10 against the normal.
        Assert.Equal(v0 - normalIn * 5f / 0.5f, ball.rigidbody.velocity);
        Host.Step();
        Renderer cover = bumper.bumperCover.renderer;
        // One frame after the contact the cover is on its way to red, so its green is already
        // below white's.
        Assert.True(cover.material.color.g < 0.95f);            // lit towards the blink colour
        Assert.True(bumper.GetComponent<AudioSource>().isPlaying);
        // 0.7 s covers the 0.2 s fade back and the 0.3 s sound.
        Host.RunFor(0.7f);                                      // the 0.2 s fade and the sound both over
        Assert.Equal(Color.white, cover.material.color);
        Assert.False(bumper.GetComponent<AudioSource>().isPlaying);

        GameObject preview = PreviewBall(s);                    // a preview ball: kicked, nothing else
        Host.Contact(part, preview, normalIn, Vector3.zero);
        Host.Step();
        // The preview ball starts at rest, so its velocity is the kick alone: -normalIn * 10. No
        // blink and no sound follow.
        Assert.Equal(-normalIn * 10f, preview.rigidbody.velocity);
        Assert.Equal(Color.white, cover.material.color);
        Assert.False(bumper.GetComponent<AudioSource>().isPlaying);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SimpleAndSpriteBumpersKickAndTheSpriteLightsForAWhile()
    {
        ObjBumperSimple simple = null; ObjBumperSprite sprite = null;
        BoardScene s = BoardScene.Load(o => o.ExtraBoard = board =>
        {
            simple = new GameObject("BumperSimple").AddComponent<ObjBumperSimple>();
            simple.forceKick = 2; simple.playSound = new AudioClip { name = "simple", length = 0.3f };
            simple.gameObject.AddComponent<SphereCollider>();
            var go = new GameObject("BumperSprite");
            go.AddComponent<SphereCollider>(); go.AddComponent<exSpriteBorder>();
            sprite = go.AddComponent<ObjBumperSprite>();
            sprite.forceKick = 3; sprite.playSound = new AudioClip { name = "sprite", length = 0.3f };
        });
        GameObject ball = s.Shoot();
        Vector3 v0 = ball.rigidbody.velocity;
        Host.Contact(simple.gameObject, ball, Vector3.right, Vector3.zero);
        // Kick 2 / 0.5 gives 4 opposite the normal Vector3.right.
        Assert.Equal(v0 + Vector3.left * 4f, ball.rigidbody.velocity);
        Assert.True(simple.GetComponent<AudioSource>().isPlaying);

        Host.Contact(sprite.gameObject, ball, Vector3.up, Vector3.zero);
        // Kick 3 / 0.5 gives 6 down, added on top of the earlier kick.
        Assert.Equal(v0 + Vector3.left * 4f + Vector3.down * 6f, ball.rigidbody.velocity);
        exSpriteBorder look = sprite.GetComponent<exSpriteBorder>();
        Assert.Equal(Color.white, look.color);
        Assert.True(sprite.GetComponent<AudioSource>().isPlaying);
        Host.RunFor(0.35f);
        // The sprite is still white right after the hit. 0.35 s later the test expects grey 0.65.
        Assert.Equal(new Color(0.65f, 0.65f, 0.65f, 1f), look.color);

        GameObject preview = PreviewBall(s);
        Host.Contact(sprite.gameObject, preview, Vector3.up, Vector3.zero);
        Assert.Equal(Vector3.down * 6f, preview.rigidbody.velocity);
        // A preview ball is kicked but leaves the sprite's colour and sound untouched.
        Assert.Equal(new Color(0.65f, 0.65f, 0.65f, 1f), look.color);
        Assert.False(sprite.GetComponent<AudioSource>().isPlaying);
        Assert.Empty(Host.exceptions);
    }
}

// J8 Aim and shoot (rest): the TopSlideMagnetic cannon, DoShowHideShoot and DoHideShoot.
public class BoardShootFrameTests
{
    public BoardShootFrameTests() { Fresh.Start(); }

    /// <summary>
    /// Counts the OnJointBreak messages Unity sends to the magnet's object when its joint breaks.
    /// </summary>
    public class JointBreakLog : MonoBehaviour { public int breaks; public void OnJointBreak(float force) { breaks++; } }

    [Fact]
    public void MagneticCannonHangsTheBallOnTheMagnetWhileHeldSlidesAndLetsGoOnRelease()
    {
        BoardScene s = BoardScene.Load();
        s.Cannon.cannonType = tCannonType.TopSlideMagnetic;
        var magnet = new GameObject("Magnet");
        magnet.transform.parent = s.Cannon.transform;
        var log = magnet.AddComponent<JointBreakLog>();
        Vector3 start = s.Cannon.transform.position;
        Host.MouseDown(new Vector3(340, 400, 0));
        Host.Step();
        GameObject ball = GameObject.FindGameObjectWithTag("Ball");
        // The ball is made 2 below the cannon's start, before the drag moves the cannon.
        Assert.True(Vector3.Distance(start + Vector3.down * 2f, ball.transform.position) < 1e-4f);   // made before the slide
        Assert.Equal(Vector3.zero, ball.rigidbody.velocity);                                        // no impulse: it hangs
        SpringJoint joint = magnet.GetComponent<SpringJoint>();
        Assert.Same(ball.rigidbody, joint.connectedBody);
        Assert.Equal(new Vector3(0, 0, 1), joint.anchor);
        // While held, the spring joint links the ball at anchor (0, 0, 1) with infinite break
        // force, so it cannot snap.
        Assert.Equal(float.PositiveInfinity, joint.breakForce);
        Host.MouseMove(new Vector3(140, 400, 0));
        Host.Step(2);
        // A drag of 100 px left slides the cannon to -4.45, the mirror of the TopSlide test, with
        // the joint intact.
        Assert.Equal(-100f / 240f * 17.8f * 0.6f, s.Cannon.transform.position.x, 3);
        Assert.Equal(0, log.breaks);
        Host.MouseUp();
        Host.Step();
        // Release sets the break force to 0. The joint breaks on the following step, sends one
        // OnJointBreak and is removed.
        Assert.Equal(0f, joint.breakForce);
        Host.Step();
        Assert.Equal(1, log.breaks);                          // the joint gave way and is gone
        Assert.Null(magnet.GetComponent<SpringJoint>());
        Host.MouseDown(new Vector3(240, 400, 0));             // no ball left: nothing hangs
        Host.Step();
        // With no ball left to launch, a new press makes no second ball and no new joint.
        Assert.Single(GameObject.FindGameObjectsWithTag("Ball"));
        Assert.Null(magnet.GetComponent<SpringJoint>());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PressOnTheBoardHidesTheFramesReleaseShowsThemAndDoHideShootSlidesItsFrameDown()
    {
        BoardScene s = BoardScene.Load();
        var touch = new GameObject("BoardTouch");             // in front of the cannon area
        // A large collider at z = -30 placed over the board, so presses at screen point (240, 400)
        // land on it.
        touch.transform.position = new Vector3(0, 17.8f, -30);
        touch.transform.localScale = new Vector3(40, 40, 1);
        touch.AddComponent<BoxCollider>();
        var showHide = touch.AddComponent<DoShowHideShoot>();
        showHide.objBallManager = s.Balls; showHide.objCannon = s.Cannon;
        Transform left = s.FramePowerUps.transform.Find("cmdPwrUp01"), right = s.FramePowerUps.transform.Find("cmdPwrUp02");
        Host.RunFor(0.4f);
        s.Balls.CollectPowerUp();
        Assert.Equal(-2f, s.FrameShoot.transform.position.y, 2);
        Assert.Equal(0f, s.FrameShootUp.transform.position.y, 2);
        // CollectPowerUp comes after the frames were shown, so the power-up buttons are still out
        // at x = -20.
        Assert.Equal(-20f, left.position.x, 2);               // no power-up when they were shown

        Host.MouseDown(new Vector3(240, 400, 0));
        // Holding the press hides both frames: shoot at -9, ShootUp at 9.
        Host.RunFor(1f);
        Assert.Equal(-9f, s.FrameShoot.transform.position.y, 2);
        Assert.Equal(9f, s.FrameShootUp.transform.position.y, 2);
        Host.MouseUp();
        Host.RunFor(0.4f);
        Assert.Equal(-2f, s.FrameShoot.transform.position.y, 2);
        Assert.Equal(0f, s.FrameShootUp.transform.position.y, 2);
        // On release the frames return, and with a power-up now held its buttons slide in to -7.2
        // and 7.7.
        Assert.Equal(-7.2f, left.position.x, 2);              // power-up buttons slide in
        Assert.Equal(7.7f, right.position.x, 2);

        var hide = new GameObject("cmdHide");
        hide.transform.parent = s.FrameShoot.transform;
        hide.AddComponent<DoHideShoot>().SendMessage("OnClick");
        Host.RunFor(1.1f);
        // DoHideShoot, as a child of the shoot frame, moves that frame 4 down from -2 to -6.
        Assert.Equal(-6f, s.FrameShoot.transform.position.y, 2);   // 4 down from where it was

        // This shot uses up the only ball. The next press and release are expected to leave the
        // frames hidden and the power-up buttons out.
        s.Shoot();                                            // no ball to throw: press and release change nothing
        Host.RunFor(0.4f);
        Host.MouseDown(new Vector3(240, 400, 0));
        Host.Step();
        Host.MouseUp();
        Host.RunFor(0.4f);
        Assert.Equal(-9f, s.FrameShoot.transform.position.y, 2);
        Assert.Equal(-20f, left.position.x, 2);
        Assert.Empty(Host.exceptions);
    }
}
