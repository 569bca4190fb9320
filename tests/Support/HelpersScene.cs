using System.Collections.Generic;
using UnityEngine;

/// <summary>Records the messages the game's scripts send to it.</summary>
public class Probe : MonoBehaviour
{
    public List<string> got = new List<string>();
    public object last;
    void OnClick() { got.Add("OnClick"); }
    void OnStartClick() { got.Add("OnStartClick"); }
    void OnKeyPressed() { got.Add("OnKeyPressed"); }
    void OnGameMessage(UnityScript.Lang.Array p) { got.Add("OnGameMessage"); last = p; }
    void Hit(object v) { got.Add("Hit"); last = v; }
    void OnPinGhost() { got.Add("OnPinGhost"); }
}

/// <summary>Small scenes for the tutorial, input, ad and visual helper tests.</summary>
public static class HelpersScene
{
    public static T Obj<T>(string name, Vector3 pos = default(Vector3)) where T : Component
    {
        var go = new GameObject(name);
        go.transform.position = pos;
        return go.AddComponent<T>();
    }

    /// <summary>Board records of one level of six boards, board 5 of level 1 selected.</summary>
    public static void Board(int highScore = 0, int lowRounds = 0, int highRounds = 0)
    {
        Globals.boardsInfo = new ClassBoardsInfo[6];
        for (int i = 0; i < 6; i++) Globals.boardsInfo[i] = new ClassBoardsInfo { boardExtraStats = new ClassBoardExtraStats() };
        Globals.boardsInfo[4].highScore = highScore;
        Globals.boardsInfo[4].lowBallsUsed = lowRounds;
        Globals.boardsInfo[4].highBallsUsed = highRounds;
        Globals.levelsInfo = new[] { new ClassLevelsInfo { boardIndex = new[] { 0, 1, 2, 3, 4, 5 } } };
        Globals.SetSelectedLevel(0);
        Globals.SetSelectedBoard(4);
    }

    /// <summary>The board's "GameManager" with a BallManager whose path animation lasts pathSeconds.</summary>
    public static BallManager GameManager(float pathSeconds)
    {
        BallManager bm = null;
        if (Globals.levelsInfo == null) Board();
        Host.Build(() =>
        {
            if (Camera.main == null) MainCamera();
            var go = new GameObject("GameManager");
            bm = go.AddComponent<BallManager>();
            bm.ballTemplate = Host.NewTemplate("Ball");
            bm.ballPreviewStaticTemplate = Host.NewTemplate("Preview");
            bm.textPoints = Obj<Attributes_Label>("Points");
            bm.textGoldLeft = Obj<Attributes_Label>("GoldLeft");
            bm.pathAnim = go.AddComponent<Animation>();
            bm.pathAnim.clip = new AnimationClip { name = "path", length = pathSeconds };
        });
        return bm;
    }

    /// <summary>An orthographic main camera looking down +z from z = -10.</summary>
    public static Camera MainCamera(string name = "Main Camera")
    {
        var cam = Obj<Camera>(name, new Vector3(0, 0, -10));
        cam.gameObject.tag = "MainCamera";
        cam.orthographic = true;
        cam.orthographicSize = 5;
        return cam;
    }

    /// <summary>An object with a box collider of the given size.</summary>
    public static GameObject Box(string name, Vector3 pos, float size = 1)
    {
        var go = new GameObject(name);
        go.transform.position = pos;
        go.transform.localScale = new Vector3(size, size, size);
        go.AddComponent<BoxCollider>();
        return go;
    }
}
