// The start: does the engine's part for the first scene (scene 0) and prints what the game's code did.
// Run it twice: the second start reads the records that the first one saved.
using System;
using UnityEngine;

static class Program
{
    /// <summary>
    /// The scene builders are registered before the first LoadLevel, and gauge and listener are set
    /// only when the scene-0 builder runs, so the frame loop and the final report depend on that
    /// load having run the builder.
    /// </summary>
    static void Main()
    {
        // The variable is set only when the caller has not chosen a file, and before the first
        // PlayerPrefs call; both runs use the same default file, so a second run finds the first
        // run's records.
        if (Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") == null)
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", "example-playerprefs.txt");
        // A missing GameFirstRun key is taken to mean that no earlier run saved anything.
        bool firstStart = !PlayerPrefs.HasKey("GameFirstRun");
        Console.WriteLine(firstStart ? "First start: no saved records yet." : "Saved records found.");

        GaugeScale gauge = null;
        LicenseListener listener = null;
        Host.RegisterScene("1_MainMenu", 1, () => Console.WriteLine("Scene 1 (main menu) built."));
        Host.RegisterScene("0_Boot", 0, () =>
        {
            var globals = new GameObject("Globals");
            var values = globals.AddComponent<GlobalsValues>();
            values.isAdVersion = false;
            values.scoreForEveryHit = 10;
            values.scoreValue = new[] { 0, 10, 500, 100, 100, 50 };
            values.scorePotMultiplier = new[] { 1, 2, 1 };
            values.scoreRemainBall = 2000;
            values.screenAbout = new GameObject("ScreenAbout");
            values.screenOptions = new GameObject("ScreenOptions");
            values.screenQuitToMainMenu = new GameObject("ScreenQuitToMainMenu");
            values.screenQuitToSystem = new GameObject("ScreenQuitToSystem");
            values.screenGameRestart = new GameObject("ScreenGameRestart");
            // boardsInfo is flat: board b of level l sits at l * 3 + b, which is what each level's
            // boardIndex records.
            values.levelsInfo = new ClassLevelsInfo[2];
            values.boardsInfo = new ClassBoardsInfo[6];
            for (int level = 0; level < 2; level++)
            {
                // Level 0 is unlocked, with boards 0, 1 and 2 and only its first board unlocked;
                // level 1 gets boards 3, 4 and 5, all locked.
                values.levelsInfo[level] = new ClassLevelsInfo
                {
                    comingSoon = false,
                    levelUnlocked = level == 0,
                    boardIndex = new[] { level * 3, level * 3 + 1, level * 3 + 2 },
                    boardUnlocked = new[] { level == 0, false, false },
                };
                // Names count level and board from 1, so level 1, board 2 is named Board2_3.
                for (int board = 0; board < 3; board++)
                    values.boardsInfo[level * 3 + board] = new ClassBoardsInfo
                    {
                        levelName = "Board" + (level + 1) + "_" + (board + 1),
                        boardExtraStats = new ClassBoardExtraStats(),
                    };
            }

            var bar = new GameObject("LoadingBar");
            gauge = bar.AddComponent<GaugeScale>();
            var licence = new GameObject("LicenseListener");
            listener = licence.AddComponent<LicenseListener>();
            listener.timeToWait = 1f;
            listener.messageOK = "OK";

            // Globals is added last so the gauge and listener already exist when its fields are
            // set; AddComponent wakes a component at once unless Host.Deferring is set, so whether
            // Globals' Awake sees these two fields depends on that flag during the build.
            var main = globals.AddComponent<Globals>();
            main.gauge = gauge;
            main.priraviaObject = listener;
        });

        Application.LoadLevel(0);
        float lastGauge = -1;
        // Runs at most 600 frames and stops early once the host records a quit request.
        for (int frame = 0; frame < 600 && !Host.quitRequested; frame++)
        {
            // At frame 30 the licence server answers, and its answer is a refusal.
            if (frame == 30) { Console.WriteLine("The licence server answers."); LicenseServer.Answer(listener.gameObject); }
            Host.Step();
            // The check uses the engine-object conversion, which is false for null or a destroyed
            // object; lastGauge starts at -1, so the first reading prints unless it is -1.
            if (gauge && gauge.GetValue() != lastGauge)
            {
                lastGauge = gauge.GetValue();
                Console.WriteLine($"t={Time.time:0.00}s gauge {lastGauge:0}/{gauge.maxValueRange}");
            }
            // Reports on every 60th frame while scene 1 is the loaded level.
            if (Application.loadedLevel == 1 && frame % 60 == 0)
                Console.WriteLine($"t={Time.time:0.00}s level asked for and loaded: {Application.loadedLevel} ({Application.loadedLevelName})");
        }

        Console.WriteLine("Records: sound " + Globals.IsSoundEnabled() + ", music " + Globals.IsMusicEnabled()
            + ", zoom " + Globals.IsZoomEnabled() + ", saved version " + PlayerPrefs.GetInt("GameSavedVersion"));
        for (int level = 0; level < Globals.GetLevelsCount(); level++)
            for (int board = 0; board < Globals.GetLevelBoardsCount(level); board++)
                Console.WriteLine($"  level {level + 1} board {board + 1}: unlocked {Globals.IsBoardUnlocked(level, board)}, high score {Globals.GetBoardHighScore(level, board)}");
        // The same flag that ends the loop early decides which closing line is printed.
        Console.WriteLine(Host.quitRequested
            ? $"t={Time.time:0.00}s the licence was refused: the application quit."
            : "The application is still running.");
    }
}
