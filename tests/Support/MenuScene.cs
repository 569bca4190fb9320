using System;
using UnityEngine;

/// <summary>The menu scenes' objects as the engine would hold them: scene 0's persistent "Globals"
/// (GlobalsValues + Globals) with a Localization, the chapter tile and the board button prefabs.</summary>
public static class MenuScene
{
    /// <summary>A level of `boards` boards, the first `open` of them unlocked.</summary>
    public static ClassLevelsInfo Level(int boards, int open, bool unlocked = true, bool comingSoon = false, bool bonus = false)
    {
        var l = new ClassLevelsInfo { levelUnlocked = unlocked, comingSoon = comingSoon, bonusLevel = bonus, boardUnlocked = new bool[boards] };
        for (int i = 0; i < open; i++) l.boardUnlocked[i] = true;
        return l;
    }

    /// <summary>Scene 0's Globals (boards numbered in level order) and a Localization; one frame run,
    /// so Globals' Start has made its music and sound players.</summary>
    public static GameObject Boot(params ClassLevelsInfo[] levels)
    {
        GameObject globals = null;
        Host.Build(() =>
        {
            new GameObject("Localization").AddComponent<Localization>();
            globals = new GameObject("Globals");
            var v = globals.AddComponent<GlobalsValues>();
            v.isAdVersion = false;
            v.screenAbout = new GameObject("ScreenAbout");
            v.screenOptions = new GameObject("ScreenOptions");
            v.screenQuitToMainMenu = new GameObject("ScreenQuitToMainMenu");
            v.screenQuitToSystem = new GameObject("ScreenQuitToSystem");
            v.screenGameRestart = new GameObject("ScreenGameRestart");
            v.musicClips = Clips("Music", 6);
            v.soundGUI = Clips("Sound", 8);
            int n = 0;
            foreach (var l in levels) { l.boardIndex = new int[l.boardUnlocked.Length]; for (int b = 0; b < l.boardIndex.Length; b++) l.boardIndex[b] = n++; }
            v.levelsInfo = levels;
            v.boardsInfo = new ClassBoardsInfo[n];
            for (int i = 0; i < n; i++) v.boardsInfo[i] = new ClassBoardsInfo { levelName = "Board" + i, boardExtraStats = new ClassBoardExtraStats() };
            globals.AddComponent<Globals>();
        });
        Host.Step();
        return globals;
    }

    static AudioClip[] Clips(string name, int count)
    {
        var clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = name + i, length = 100f };
        return clips;
    }

    /// <summary>Globals' music player (its first AudioSource) and sound player (its second).</summary>
    public static AudioSource Music(GameObject globals) { return globals.GetComponents<AudioSource>()[0]; }
    public static AudioSource Sound(GameObject globals) { return globals.GetComponents<AudioSource>()[1]; }

    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>A child label, localized by `key` through its UILocalize when given.</summary>
    public static Attributes_Label Label(GameObject parent, string name, string key = null)
    {
        var go = Child(parent, name);
        if (key != null) go.AddComponent<UILocalize>().key = key;
        return go.AddComponent<Attributes_Label>();
    }

    /// <summary>An orthographic main camera looking down +z from (0, 0, -10).</summary>
    public static Camera MainCamera()
    {
        var go = new GameObject("Camera") { tag = "MainCamera" };
        go.transform.position = new Vector3(0, 0, -10);
        var cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 20;
        return cam;
    }

    /// <summary>The chapter tile prefab: a Button3D whose click reaches DoPrepareSelectBoard.</summary>
    public static GameObject TilePrefab()
    {
        var t = Host.NewTemplate("FrameLevel");
        t.AddComponent<BoxCollider>();
        t.AddComponent<Button3D>();
        var f = t.AddComponent<FrameLevel>();
        t.AddComponent<DoPrepareSelectBoard>().frameLevel = f;
        f.objTextLevel = Label(t, "TextLevel");
        f.objTextBoard = Label(t, "TextBoard");
        f.objLock = Child(t, "Lock");
        f.objComingSoon = Child(t, "ComingSoon");
        f.objCmdStats = Child(t, "CmdStats");
        f.objStatsRibbon = Child(f.objCmdStats, "Ribbon");
        f.objStatsRibbon.AddComponent<MeshRenderer>();
        f.objStatsRibbon.AddComponent<exSprite>();
        f.iconMaterial = new[] { new Material { color = new Color(0.25f, 0.5f, 0.1f) }, new Material(), new Material(), new Material(), new Material() };
        return t;
    }

    /// <summary>The board button prefab: its CmdSelect child clicks DoSelectBoardAndLevel with a sound.</summary>
    public static ButtonBoard ButtonPrefab()
    {
        var t = Host.NewTemplate("ButtonBoard");
        var b = t.AddComponent<ButtonBoard>();
        b.objCmdSelect = Child(t, "CmdSelect");
        b.objCmdSelect.AddComponent<BoxCollider>();
        b.objCmdSelect.AddComponent<Button3D>().soundOnClick = tSoundGUI.ButtonGo;
        b.objCmdSelect.AddComponent<DoSelectBoardAndLevel>();
        b.objTextNumBoard = Label(t, "Num");
        b.objTextScore = Label(t, "Score");
        b.objTextPercent = Label(t, "Percent", "Label_MenuBoardPercent");
        b.objTextRounds = Label(t, "Rounds", "Label_MenuBoardRounds");
        b.objLock = Child(t, "Lock");
        b.objMaxPercent = Child(t, "Medal");
        return b;
    }

    /// <summary>"3_BoardSelect": a main camera that scrolls and a FrameBoardSelect at the origin; one frame run.</summary>
    public static FrameBoardSelect BoardSelect(Action<FrameBoardSelect> setup = null)
    {
        FrameBoardSelect frame = null;
        Host.Build(() =>
        {
            var cam = MainCamera();
            frame = new GameObject("Boards").AddComponent<FrameBoardSelect>();
            frame.buttonBoard = ButtonPrefab();
            frame.objCameraScroll = cam.gameObject;
            frame.objScrollSize = new GameObject("ScrollSize");
            setup?.Invoke(frame);
        });
        Host.Step();
        return frame;
    }

    /// <summary>The board button that shows board `num`.</summary>
    public static ButtonBoard Button(FrameBoardSelect frame, int num)
    {
        foreach (var b in frame.GetComponentsInChildren<ButtonBoard>(true)) if (b.boardNum == num) return b;
        return null;
    }

    /// <summary>A host click (press, then release) on an object's screen point, a frame each.</summary>
    public static void Click(GameObject go)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
        Host.MouseDown(p); Host.Step();
        Host.MouseUp(p); Host.Step();
    }
}
