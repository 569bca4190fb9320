/*
 * Sets up scene 0 for boot tests: registers scene 1 as an empty menu, then registers and loads
 * scene 0, whose builder creates a Localization, the "Globals" object with GlobalsValues, a Heard
 * recorder, a GaugeScale and, when asked, a LicenseListener. The returned BootScene's fields are
 * filled by that builder during the load, and Globals is added last with the gauge and listener
 * assigned right after it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Scene 0 as the game holds it: "Globals" with GlobalsValues (two levels of three boards, score
/// values, pot multipliers, the five screens) and Globals, a GaugeScale loading bar, optionally a
/// LicenseListener as Globals' listener object; a Localization; scene 1 registered as the menu.</summary>
public class BootScene
{
    public GameObject globalsObject;
    public Globals globals;
    public GaugeScale gauge;
    public LicenseListener listener;
    /// <summary>
    /// Sits on the Globals object, so it records messages sent to that object.
    /// </summary>
    public Heard heard;

    /// <summary>Records the messages that Globals broadcasts.</summary>
    public class Heard : MonoBehaviour
    {
        public List<string> messages = new List<string>();
        void OnPirataQueNada() { messages.Add("OnPirataQueNada"); }
        void OnPirataConfirmado() { messages.Add("OnPirataConfirmado"); }
        void OnPirataIndeterminado() { messages.Add("OnPirataIndeterminado"); }
    }

    /// <summary>
    /// timeToWait is used only when withListener is true.
    /// </summary>
    public static BootScene Load(bool withListener, bool adVersion = false, float timeToWait = 1f)
    {
        var scene = new BootScene();
        Host.RegisterScene("1_MainMenu", 1, () => { });
        Host.RegisterScene("0_Boot", 0, () =>
        {
            new GameObject("Localization").AddComponent<Localization>();
            scene.globalsObject = new GameObject("Globals");
            var values = scene.globalsObject.AddComponent<GlobalsValues>();
            values.isAdVersion = adVersion;
            // The ad camera exists only in the ad version; otherwise the field is null.
            values.cameraAd = adVersion ? new GameObject("AdCamera").AddComponent<Camera>() : null;
            values.scoreValue = new[] { 0, 10, 500, 100, 100, 50 };
            values.scorePotMultiplier = new[] { 1, 2, 1 };
            values.screenAbout = new GameObject("About");
            values.screenOptions = new GameObject("Options");
            values.screenQuitToMainMenu = new GameObject("QuitToMainMenu");
            values.screenQuitToSystem = new GameObject("QuitToSystem");
            values.screenGameRestart = new GameObject("GameRestart");
            values.levelsInfo = new ClassLevelsInfo[2];
            values.boardsInfo = new ClassBoardsInfo[6];
            // Board b of level l is boardsInfo[l * 3 + b] with the name "Board" + l + b, e.g.
            // level 1 board 2 is index 5, "Board12".
            for (int level = 0; level < 2; level++)
            {
                // Only level 0 and its first board start unlocked.
                values.levelsInfo[level] = new ClassLevelsInfo
                {
                    comingSoon = false, levelUnlocked = level == 0,
                    boardIndex = new[] { level * 3, level * 3 + 1, level * 3 + 2 },
                    boardUnlocked = new[] { level == 0, false, false },
                };
                for (int board = 0; board < 3; board++)
                    values.boardsInfo[level * 3 + board] = new ClassBoardsInfo { levelName = "Board" + level + board, boardExtraStats = new ClassBoardExtraStats() };
            }
            scene.heard = scene.globalsObject.AddComponent<Heard>();
            scene.gauge = new GameObject("LoadingBar").AddComponent<GaugeScale>();
            if (withListener)
            {
                scene.listener = new GameObject("LicenseListener").AddComponent<LicenseListener>();
                scene.listener.timeToWait = timeToWait;
                scene.listener.messageOK = "OK";
            }
            // Added after the gauge and listener exist, so both can be assigned straight away.
            scene.globals = scene.globalsObject.AddComponent<Globals>();
            scene.globals.gauge = scene.gauge;
            // Null when withListener is false.
            scene.globals.priraviaObject = scene.listener;
        });
        Application.LoadLevel(0);
        return scene;
    }
}
