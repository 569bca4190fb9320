using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BoardScene plus what rounds and the board end use: the FrameFinish panel's children (buttons,
/// title, record and report labels, medal) with an advance and a back-to-game button, an object
/// hidden while the panel shows (CheckShowIfFrameFinishHide), QuitApp, Unstuck with its text,
/// button and background (told of pin hits by BallManager), the two power-up buttons, and an extra-ball pot multiplier of 3, the five Globals screens.
/// </summary>
public class RoundScene
{
    public static readonly string[] ReportLabels =
        { "txtTarget", "txtMult", "txtBonus", "txtSpecial", "txtCommon", "txtRemainBalls", "txtEndPot", "txtTotal", "txtTotalPercent" };

    public BoardScene S;
    public FrameFinish Finish;
    public GameObject Advance, BackToGame, NewRecord, Hidden, UnstuckButton;
    public Attributes_Label UnstuckText;
    public readonly Dictionary<string, Attributes_Label> Report = new Dictionary<string, Attributes_Label>();

    public static RoundScene Load(Action<BoardScene.Options> setup = null)
    {
        var r = new RoundScene();
        r.S = BoardScene.Load(o => { setup?.Invoke(o); Action<BoardScene> more = o.ExtraGame; o.ExtraGame = b => { r.Build(b); more?.Invoke(b); }; });
        return r;
    }

    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    void Build(BoardScene s)
    {
        GlobalsValues v = s.Globals_.GetComponent<GlobalsValues>();
        v.scorePotMultiplier = new[] { 1, 2, 3 };
        v.screenAbout = new GameObject("About"); v.screenOptions = new GameObject("Options");
        v.screenQuitToMainMenu = new GameObject("QuitToMainMenu"); v.screenQuitToSystem = new GameObject("QuitToSystem");
        v.screenGameRestart = new GameObject("GameRestart");
        Finish = s.Balls.finishScreen;
        Transform f = Finish.transform;
        Advance = Child("cmdAdvance", f); Advance.AddComponent<DoAdvanceLevelAndLoad>();
        BackToGame = Child("cmdBackToGame", f); BackToGame.AddComponent<DoCloseFrameFinish>().frameFinish = Finish;
        Child("cmdClose", f); Child("medal", f);
        Transform labels = Child("Labels", f).transform;
        Child("lblTitleFinal", labels); Child("lblTitlePause", labels);
        NewRecord = Child("lblTotalNewRecord", labels);
        foreach (string n in ReportLabels) Report[n] = Child(n, labels).AddComponent<Attributes_Label>();

        Hidden = new GameObject("HiddenWhilePanelShows");
        GameObject watcher = new GameObject("PanelWatcher");
        watcher.AddComponent<CheckShowIfFrameFinishHide>().targetGameObject = Hidden;
        Finish.messageReceivers = new[] { watcher };
        new GameObject("QuitApp").AddComponent<QuitApp>();

        GameObject text = new GameObject("txtUnstuck");
        text.AddComponent<UILocalize>().key = "Label_Unstuck";
        UnstuckText = text.AddComponent<Attributes_Label>();
        UnstuckButton = new GameObject("cmdUnstuck");
        Unstuck u = new GameObject("Unstuck").AddComponent<Unstuck>();
        u.textUnstuck = UnstuckText; u.cmdUnstuck = UnstuckButton; u.bgUnstuck = new GameObject("bgUnstuck");
        s.Balls.messageOnPinHit = new[] { new TargetAndMessage { target = u.gameObject, message = "OnPinHit" } };
        var click = UnstuckButton.AddComponent<SendMessageOnClick>();
        click.message = "DoUnstuckBall"; click.targetList = new[] { u.gameObject };

        s.FramePowerUps.transform.Find("cmdPwrUp01").gameObject.AddComponent<DoPowerUpPerfectPreview>().objCannon = s.Cannon;
        s.FramePowerUps.transform.Find("cmdPwrUp02").gameObject.AddComponent<DoPowerUpKineticBall>().objCannon = s.Cannon;
    }

    public GameObject Pot(int number) { return GameObject.Find("BottomTrigger" + number.ToString("00")); }

    /// <summary>The ball falls into the pot (the engine's trigger contact), then a frame.</summary>
    public void Drop(GameObject ball, int pot)
    {
        Host.Trigger(Pot(pot), ball);
        Host.Step();
    }
}
