/*
 * Builds the pinball game scene and one board scene for tests through Host's scene registry, then
 * drives the loaded game. Build applies the caller's options, registers "4_2D Game" with BuildGame
 * and both board names with BuildBoard, selects level 0 and the chosen board, and loads the game
 * scene. BuildGame sets Globals' values and wires the HUD labels, pots, ball manager, effects and
 * cannon into each other's fields; BuildBoard makes the pin layouts from the same options. Load
 * steps frames until the game reports ready; Shoot, Hit and Rest then act on the built objects and
 * step frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the "4_2D Game" scene's objects as the game's scripts expect them, with the Globals
/// statics of a boot (GlobalsValues: one level of two boards "Board_1_1"/"Board_1_2"), and
/// registers the selected board's scene ("Board": background, PinsMakeRect/Circle/ObjPath with a
/// pin template, FlagNewPins), which MakeLevel loads additively.
/// Use:  var s = BoardScene.Load();                  // built, board loaded, pins flagged, path anim done
///       var s = BoardScene.Load(o => o.Target = 3);  // options first (see Options)
///       s.Balls, s.Cannon, s.Fx, s.Cue, s.Pins, s.PinsOf(type), s.Label("Pot") ...
///       var ball = s.Shoot();  s.Hit(pin, ball);  s.Rest(pin, ball);
/// Build(...) only builds (no frames stepped) to follow the start frame by frame.
/// </summary>
public class BoardScene
{
    public class Options
    {
        /// <summary>
        /// Rows and Cols go to PinsMakeRect and Circle to PinsMakeCircle; Path is the path's total,
        /// passed as Path - 2 middle objects, so the default 3 gives 1 middle object.
        /// </summary>
        public int Rows = 2, Cols = 4, Circle = 4, Path = 3;   // pins: 4+3 (odd row) + 4 + 3 = 14
        /// <summary>
        /// Handed to FlagNewPins as maxTarget, maxMultiplier, maxSpecial and maxBonus.
        /// </summary>
        public int Target = 2, Multiplier = 1, Special = 1, Bonus = 1;
        /// <summary>
        /// Passed to Globals.SetSelectedBoard; levelsInfo maps slot 0 to "Board_1_1" and slot 1 to
        /// "Board_1_2".
        /// </summary>
        public int Board = 0;
        public int ScoreRemainBall = 2000;      // GlobalsValues.scoreRemainBall: each round left at the end
        public bool Tutorial;
        public bool SinglePlanePath;            // the path's pins use the newer look: one "face/PlaneBack"
        /// <summary>
        /// Length of the "path" clip on PathAnim; Load runs this plus 0.1 seconds after its ready
        /// loop.
        /// </summary>
        public float PathAnimLength = 0.5f;
        /// <summary>
        /// Invoked before FlagNewPins is added to the board.
        /// </summary>
        public Action<GameObject> ExtraBoard;   // more board-scene objects (under "Board")
        /// <summary>
        /// Invoked as the last step of BuildGame, after every field here has been set.
        /// </summary>
        public Action<BoardScene> ExtraGame;    // more game-scene objects, inside the scene build
    }

    /// <summary>
    /// BuildGame makes one "lbl" + name object per entry under "HUD" and keys LabelsByName by the
    /// bare name.
    /// </summary>
    public static readonly string[] Labels = { "Points", "Pot", "Powerups", "GoldLeft", "Rounds", "Level", "Header" };
    /// <summary>
    /// BuildGlobals hands GlobalsValues a clone, so a test changing the game's copy leaves this
    /// array as it is.
    /// </summary>
    public static readonly int[] ScoreValue = { 0, 10, 100, 20, 30, 50 };

    public Options Opt;
    public GameObject Globals_, GameManager, Board;
    public BallManager Balls;
    public CannonScript Cannon;
    public FxManager Fx;
    public CueManager Cue;
    public MakeLevel Make;
    public Animation PathAnim;
    public Camera MainCam, HudCam;
    public GameObject PinTemplate, BallTemplate, CannonArea, FrameShoot, FrameShootUp, FramePowerUps, ShootButton;
    public AudioSource SoundFirstHit, SoundHit, SoundPin;
    public readonly Dictionary<string, Attributes_Label> LabelsByName = new Dictionary<string, Attributes_Label>();

    /// <summary>
    /// Throws KeyNotFoundException for any name not in Labels.
    /// </summary>
    public Attributes_Label Label(string name) { return LabelsByName[name]; }
    /// <summary>
    /// Searches the board including inactive pins, drops destroyed objects through Unity's bool
    /// conversion, and builds a new list on each call; Board is null until BuildBoard has run.
    /// </summary>
    public List<GameObject> Pins { get { return Board.GetComponentsInChildren<ObjPin>(true).Select(p => p.gameObject).Where(g => g).ToList(); } }
    /// <summary>
    /// Filters Pins by ObjPin.pinType on each call.
    /// </summary>
    public List<GameObject> PinsOf(tPinType t) { return Pins.Where(p => p.GetComponent<ObjPin>().pinType == t).ToList(); }

    /// <summary>Builds, then steps until the board is flagged, ready and the first path animation is over.</summary>
    public static BoardScene Load(Action<Options> setup = null)
    {
        BoardScene s = Build(setup);
        // Steps at most 600 frames, stopping once every pin of the selected board is flagged,
        // Globals reports ready and the cannon has a parent; if the limit is reached it carries on
        // without failing.
        for (int i = 0; i < 600 && !(Globals.GetSelectedBoardAllPinsFlagged() && Globals.IsReadyToPlay() && s.Cannon.transform.parent != null); i++) Host.Step();
        // With the default 0.5 s clip this runs 0.6 s, so the first path animation has ended.
        Host.RunFor(s.Opt.PathAnimLength + 0.1f);
        return s;
    }

    public static BoardScene Build(Action<Options> setup = null)
    {
        var s = new BoardScene { Opt = new Options() };
        // Options are set before any scene is registered, so BuildGame and BuildBoard read the
        // final values.
        setup?.Invoke(s.Opt);
        Host.SetScreen(480, 800, ScreenOrientation.Portrait);
        // The two board scenes get indices 20 and 21 and share one builder, which reads
        // Opt.Board-independent options only.
        Host.RegisterScene("4_2D Game", 4, s.BuildGame);
        Host.RegisterScene("Board_1_1", 20, s.BuildBoard);
        Host.RegisterScene("Board_1_2", 21, s.BuildBoard);
        // Level and board are selected before the load so the game's start finds them.
        Globals.SetSelectedLevel(0);
        Globals.SetSelectedBoard(s.Opt.Board);
        // Running BuildGame happens here through the registry; no frames are stepped, which lets
        // Build callers follow the start frame by frame.
        Application.LoadLevel("4_2D Game");
        return s;
    }

    /// <summary>
    /// The parent is set before the position, so x, y and z are world coordinates.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, z);
        return go;
    }
    /// <summary>
    /// The setter runs right after AddComponent and before the component is returned.
    /// </summary>
    static T With<T>(GameObject go, Action<T> set = null) where T : Component { var c = go.AddComponent<T>(); set?.Invoke(c); return c; }
    static AudioSource Sound(string name, Transform parent) { var a = Obj(name, parent).AddComponent<AudioSource>(); a.clip = Clip(name); return a; }
    static AudioClip Clip(string name) { return new AudioClip { name = name, length = 0.3f }; }
    static Material Mat(string name, Color c) { return new Material { name = name, color = c }; }
    /// <summary>
    /// Puts an Attributes_Label on the template root and one on each named child, e.g.
    /// "msgBallsRemaining" gets a labelled "txtBallsTotal".
    /// </summary>
    static GameObject TextTemplate(string name, params string[] children)
    {
        GameObject t = Host.NewTemplate(name);
        t.AddComponent<Attributes_Label>();
        foreach (string c in children) Obj(c, t.transform).AddComponent<Attributes_Label>();
        return t;
    }

    void BuildGlobals()
    {
        Globals_ = Obj("Globals");
        // Index i of this array gives pin material "pin" + i and hit material "pinHit" + i at half
        // the color; Color * 0.5f halves alpha too.
        var colors = new[] { Color.gray, Color.white, Color.yellow, Color.red, Color.blue, Color.green };
        With<GlobalsValues>(Globals_, v =>
        {
            v.isAdVersion = false;
            v.scoreForEveryHit = 1;
            v.scoreValue = (int[])ScoreValue.Clone();
            v.scorePotMultiplier = new[] { 1, 2, 0 };
            v.scoreRemainBall = Opt.ScoreRemainBall;
            v.pinMat = colors.Select((c, i) => Mat("pin" + i, c)).ToArray();
            v.pinMatHit = colors.Select((c, i) => Mat("pinHit" + i, c * 0.5f)).ToArray();
            v.pinPhysMat = colors.Select((c, i) => new PhysicMaterial("pinPhys" + i)).ToArray();
            v.musicClips = Enumerable.Range(1, 5).Select(i => Clip("music" + i)).ToArray();
            // Both boards share one tutorial flag from Opt.Tutorial.
            v.boardsInfo = new[] { "Board_1_1", "Board_1_2" }.Select(n => new ClassBoardsInfo { levelName = n, boardExtraStats = new ClassBoardExtraStats(), isTutorial = Opt.Tutorial }).ToArray();
            // One level whose slots 0 and 1 point at boardsInfo 0 and 1, with only the first board
            // unlocked.
            v.levelsInfo = new[] { new ClassLevelsInfo { comingSoon = false, levelUnlocked = true, boardIndex = new[] { 0, 1 }, boardUnlocked = new[] { true, false } } };
        });
        // What Globals.Start does for a board (its boot, with the copy check, is not part of this scene).
        Globals.selectedBoardMaxPins = new int[6];
        // Both arrays have six entries, and the hit counts start at zero.
        Globals.selectedBoardHittedPins = new int[6];
    }

    void BuildGame()
    {
        BuildGlobals();
        Obj("Localization").AddComponent<Localization>();
        // An orthographic size of 17.8 is half the view height, so with the camera at y 17.8 the
        // view spans y 0 to 35.6.
        MainCam = With<Camera>(Obj("Main Camera", null, 0, 17.8f, -50), c => { c.orthographic = true; c.orthographicSize = 17.8f; });
        MainCam.tag = "MainCamera";
        // Placed at x 100, away from the board's objects, with a half-height of 10.
        HudCam = With<Camera>(Obj("CameraHUD", null, 100, 0, -50), c => { c.orthographic = true; c.orthographicSize = 10; });
        Transform hud = Obj("HUD").transform;
        foreach (string n in Labels) LabelsByName[n] = Obj("lbl" + n, hud).AddComponent<Attributes_Label>();

        // Cue first: its Start finds the BallManager and sets the prize labels before BallManager.Start uses them.
        GameObject cue = Obj("Cue0");
        Transform triggers = Obj("BottomTriggers", cue.transform).transform;
        // Builds the chain Cue0/Marcadores/BottomPrizes/Prizes, which holds the five prize texts.
        Transform prizes = Obj("Prizes", Obj("BottomPrizes", Obj("Marcadores", cue.transform).transform).transform).transform;
        var prizeTexts = new List<GameObject>();
        for (int i = 1; i <= 5; i++)
        {
            // For i = 1 to 5 the triggers sit at x -8, -4, 0, 4 and 8, at y 0.5.
            GameObject trig = Obj("BottomTrigger" + i.ToString("00"), triggers, -8 + 4 * (i - 1), 0.5f);
            With<BoxCollider>(trig).isTrigger = true;
            // Each trigger gets a "positionCue" child at its own x and y 1.
            Obj("positionCue", trig.transform, trig.transform.position.x, 1);
            With<BottomTrigger>(trig, b =>
            {
                // Trigger 3 is the extra-ball pot, triggers 2 and 4 are double pots, and triggers
                // 1 and 5 are normal pots.
                b.type = i == 3 ? tPotType.ExtraBallPot : (i % 2 == 0 ? tPotType.DoublePot : tPotType.NormalPot);
                b.cueIndex = i - 1;
                // Pot hits are sent as "OnPotHit" to the object found by the name "FxManager",
                // which BuildGame creates further down.
                b.messageSender = new LookupSendMessage { receiverLookup = "FxManager", receiverLookupType = LookupSendMessageReceiverType.Name, message = "OnPotHit" };
            });
            GameObject text = Obj("Text_" + i.ToString("00"), prizes);
            text.AddComponent<Attributes_Label>();
            prizeTexts.Add(text);
        }
        // One PrizeTextArray per trigger, each holding that trigger's single text object.
        With<PrizeTexts>(prizes.gameObject, p => p.prizeText = prizeTexts.Select(t => new PrizeTextArray { textObjects = new[] { t } }).ToArray());
        Cue = With<CueManager>(Obj("CueManager"), c => c.cue = new[] { cue });

        BallTemplate = Host.NewTemplate("Ball");
        BallTemplate.transform.localScale = Vector3.one * 0.8f;
        With<SphereCollider>(BallTemplate).radius = 0.5f;
        With<Rigidbody>(BallTemplate).mass = 0.5f;
        With<KillBall>(BallTemplate);
        // The same preview template is given to BallManager for both the physics and the static
        // preview.
        GameObject preview = Host.NewTemplate("BallPreview");
        With<SphereCollider>(preview); With<Rigidbody>(preview); With<MeshRenderer>(preview);

        GameManager = Obj("GameManager");
        // The clip does not play on load; its length comes from Opt.PathAnimLength.
        PathAnim = With<Animation>(Obj("BoardPath"), a => { a.playAutomatically = false; a.clip = new AnimationClip { name = "path", length = Opt.PathAnimLength }; });
        Obj("PreviewContainer");
        GameObject gauge = Obj("GaugeBalls");
        GameObject gaugeBar = Obj("bar", gauge.transform); With<MeshRenderer>(gaugeBar);
        // Empty arrays here and in messageOnPinHit give the game empty lists instead of null.
        FrameFinish finish = With<FrameFinish>(Obj("FrameFinish"), f => f.messageReceivers = new GameObject[0]);
        Balls = With<BallManager>(GameManager, b =>
        {
            b.ballTemplate = BallTemplate; b.ballPreviewPhysicsTemplate = preview; b.ballPreviewStaticTemplate = preview;
            b.textPoints = Label("Points"); b.textPot = Label("Pot"); b.textPowerups = Label("Powerups");
            b.textGoldLeft = Label("GoldLeft"); b.textRounds = Label("Rounds"); b.textLevel = Label("Level");
            b.gaugeLevel = Obj("GaugeLevel", hud).AddComponent<UISlider>();
            b.gaugeBalls = With<GaugeBalls>(gauge, g => g.gaugeBalls = gaugeBar);
            b.pathAnim = PathAnim; b.finishScreen = finish;
            b.messageOnPinHit = new TargetAndMessage[0];
        });

        Transform fxRoot = Obj("FxSounds").transform;
        SoundFirstHit = Sound("firstHit", fxRoot); SoundHit = Sound("hit", fxRoot); SoundPin = Sound("pin", fxRoot);
        Fx = With<FxManager>(Obj("FxManager"), f =>
        {
            f.gameCamera = MainCam; f.hudCamera = HudCam;
            // The centre info point sits at HUD y 18 and the extra-round point at y 25.
            f.infoHudCenter = Obj("infoHudCenter", hud, 0, 18).transform;
            f.infoHudExtraRound = Obj("infoHudExtraRound", hud, 0, 25).transform;
            f.soundFirstHit = SoundFirstHit; f.soundHit = SoundHit; f.soundPin = SoundPin;
            f.soundWinnerHit = Sound("winner", fxRoot); f.soundExtraRound = Sound("extraRound", fxRoot);
            f.soundPot = Sound("pot", fxRoot); f.soundEndRound = Sound("endRound", fxRoot);
            f.clipPinTarget = Clip("pinTarget"); f.clipPinMultiplier = Clip("pinMultiplier");
            f.clipPinSpecial = Clip("pinSpecial"); f.clipPinBonus = Clip("pinBonus");
            f.clipPotNormal = Clip("potNormal"); f.clipPotDouble = Clip("potDouble"); f.clipPotQuad = Clip("potQuad"); f.clipPotExtra = Clip("potExtra");
            f.clipEndBallCount = Clip("endBallCount"); f.clipEndTryAgain = Clip("endTryAgain"); f.clipEndWin = Clip("endWin"); f.clipEndLose = Clip("endLose");
            f.fxText = TextTemplate("fxText"); f.fxTextBig = TextTemplate("fxTextBig");
            f.textMsgExtraBall = TextTemplate("msgExtraBall"); f.textMsgExtraRound = TextTemplate("msgExtraRound");
            f.textMsgTryAgain = TextTemplate("msgTryAgain"); f.textMsgCaution = TextTemplate("msgCaution");
            f.textMsgBallsRemaining = TextTemplate("msgBallsRemaining", "txtBallsTotal");
            f.textMsgWin = TextTemplate("msgWin"); f.textMsgCongrats = TextTemplate("msgCongrats"); f.textMsgLose = TextTemplate("msgLose");
            f.textValuePot = TextTemplate("valuePot");
        });

        // The cannon at the top, aiming down at angle 0 (its up axis away from the camera).
        GameObject cannon = Obj("Cannon", null, 0, 33, 0);
        // LookRotation(down, forward) points the cannon's forward axis along -y and its up axis
        // along +z, away from the cameras at z -50.
        cannon.transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
        CannonArea = Obj("CannonArea", hud, 0, 17.8f, -10);
        // The aiming area is centred on the main camera's view at y 17.8 and scaled to 40 × 40,
        // larger than the 35.6-high view.
        CannonArea.transform.localScale = new Vector3(40, 40, 1);
        BoxCollider area = With<BoxCollider>(CannonArea);
        Transform frames = Obj("Frames", hud, 0, 0, -20).transform;
        FrameShoot = Obj("FrameShoot", frames, 0, -9, -20);
        FrameShootUp = Obj("FrameShootUp", frames, 0, 9, -20);
        FramePowerUps = Obj("FramePowerUps", frames, 0, 0, -20);
        Obj("cmdPwrUp01", FramePowerUps.transform, -20, 0, -20);
        Obj("cmdPwrUp02", FramePowerUps.transform, 20, 0, -20);
        Cannon = With<CannonScript>(cannon, c =>
        {
            c.mainCamera = MainCam; c.cameraInterface = MainCam; c.colliderArea = area;
            c.frameShoot = FrameShoot.transform; c.frameShootUp = FrameShootUp.transform; c.framePowerUps = FramePowerUps.transform;
        });
        ShootButton = Obj("cmdShoot", FrameShoot.transform, 0, -9, -20);
        // Shoot sends OnClick to this button, and DoShoot acts on Cannon.
        With<DoShoot>(ShootButton, d => d.objCannon = Cannon);
        Make = With<MakeLevel>(Obj("MakeLevel"), m => m.chapterBoardTextHeader = Label("Header"));
        With<Loading>(Obj("Loading", hud), l => l.destroyList = new GameObject[0]);
        With<DoPlayInGameMusic>(Obj("InGameMusic"));
        Opt.ExtraGame?.Invoke(this);
    }

    void BuildBoard()
    {
        // Pins and PinsOf search under this root.
        Board = Obj("Board");
        GameObject back = Obj("boardback", Obj("BoardBackground", Board.transform).transform);
        With<MeshRenderer>(back);

        // One template serves the rectangle, the circle and, unless SinglePlanePath is set, the
        // path.
        PinTemplate = NewPinTemplate("Pin", false);

        // The grid is centred at y 20 with a size of 8 × 4 and no disabled indices.
        With<PinsMakeRect>(Obj("PinsRect", Board.transform, 0, 20), m =>
        { m.numRows = Opt.Rows; m.numCols = Opt.Cols; m.size = new Vector2(8, 4); m.pinTemplate = PinTemplate; m.indexDisablePinCreation = new int[0]; });
        With<PinsMakeCircle>(Obj("PinsCircle", Board.transform, 0, 12), m =>
        { m.radius = 3; m.numberOfObjects = Opt.Circle; m.pinTemplate = PinTemplate; m.indexDisablePinCreation = new int[0]; });
        GameObject path = Obj("PinsPath", Board.transform, 0, 6);
        // The path's spline dips from (-6, 6) through (0, 4) to (6, 6), relative to points given
        // in local space of the component's data.
        With<CRSpline>(path, c => c.pts = new[] { new Vector3(-6, 6, 0), new Vector3(0, 4, 0), new Vector3(6, 6, 0) });
        // With SinglePlanePath the path fills with a separate template whose PlaneBack sits under
        // "face".
        With<PinsMakeObjPath>(path, m => { m.fillTemplate = Opt.SinglePlanePath ? NewPinTemplate("PinPlane", true) : PinTemplate; m.numMiddleObjects = Opt.Path - 2; });
        Opt.ExtraBoard?.Invoke(Board);
        // Added last, after ExtraBoard, so any extra board objects already exist.
        With<FlagNewPins>(Obj("FlagNewPins", Board.transform), f =>
        { f.maxTarget = Opt.Target; f.maxMultiplier = Opt.Multiplier; f.maxSpecial = Opt.Special; f.maxBonus = Opt.Bonus; });
    }

    /// <summary>
    /// The pin prefab: per-type faces (normal half, then hit half) and a PlaneBack, which the older
    /// look shows per type; with singlePlane the PlaneBack sits under "face" and is tinted instead.
    /// </summary>
    static GameObject NewPinTemplate(string name, bool singlePlane)
    {
        GameObject pin = Host.NewTemplate(name);
        Obj("PlaneBack", singlePlane ? Obj("face", pin.transform).transform : pin.transform).AddComponent<MeshRenderer>();
        // Two faces per tPinType name: the first half for the normal look and the second half for
        // the hit look.
        int types = Enum.GetNames(typeof(tPinType)).Length;
        var faces = new Transform[types * 2];
        for (int i = 0; i < faces.Length; i++) { faces[i] = Obj("face" + i, pin.transform).transform; faces[i].gameObject.AddComponent<MeshRenderer>(); }
        With<SphereCollider>(pin).radius = 0.5f;
        With<ObjPin>(pin, p =>
        {
            p.faces = faces; p.onHitMessage = new ObjMessage[0];
            // The same six colors, in the same order, as Globals' pin materials.
            p.colors = new[] { Color.gray, Color.white, Color.yellow, Color.red, Color.blue, Color.green };
        });
        With<FlagPinAtCollision>(pin);
        With<PinFX>(pin);
        return pin;
    }

    /// <summary>Presses the game's shoot button (DoShoot, as NGUI's OnClick would); the new ball or null.</summary>
    public GameObject Shoot()
    {
        // Snapshot of every object tagged "Ball" before the press.
        var before = GameObject.FindGameObjectsWithTag("Ball").ToList();
        // One frame before the click and one after it give the game time to create the ball.
        Host.Step();
        ShootButton.SendMessage("OnClick");
        Host.Step();
        // Returns the first ball not in the snapshot, or null if no new ball appeared.
        return GameObject.FindGameObjectsWithTag("Ball").FirstOrDefault(b => !before.Contains(b));
    }

    /// <summary>The ball touches the pin (the engine's contact), then a frame.</summary>
    public void Hit(GameObject pin, GameObject ball, float speed = 10)
    {
        // The contact normal points from the ball toward the pin, and the relative velocity is
        // straight up at speed (10 by default).
        Host.Contact(pin, ball, (pin.transform.position - ball.transform.position).normalized, Vector3.up * speed);
        Host.Step();
    }

    /// <summary>The ball stays on the pin without moving (one stay contact).</summary>
    public void Rest(GameObject pin, GameObject ball)
    {
        // A stay contact with an upward normal and zero relative velocity.
        Host.ContactStay(pin, ball, Vector3.up, Vector3.zero);
        Host.Step();
    }
}
