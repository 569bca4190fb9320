/*
 * Holds the game's shared state in static fields and runs the startup sequence. Awake registers
 * the single instance that the static helpers reach through myInstance. Start sets up screen
 * metrics, two audio sources and the loading gauge's range, then a chain of coroutines reads saved
 * settings and board records from PlayerPrefs, moving the gauge forward as it goes. When reading
 * ends, DelayedStart runs half a second later and either loads scene 1 or, if CheckGamePiratao
 * returns 1, leaves OnGUI drawing a blocking window with a quit button. After startup the static
 * methods serve later scenes: they track the selected level and board, merge results into records,
 * save them, unlock the next board, switch overlay screens and play sounds.
 */
using UnityEngine;
using System.Collections;
using System;
[Serializable]
public class Globals : MonoBehaviour
{

    /// <summary>
    /// Optional loading bar. Start sets its range to the number of steps the loading coroutines
    /// will report, so it reaches full width exactly when loading is done.
    /// </summary>
    public GaugeScale gauge;
    /// <summary>
    /// While its object is active, DelayedStart starts its SetGameReady(true) coroutine. If it is
    /// also enabled, CheckGamePiratao returns 0 before any other check runs.
    /// </summary>
    public LicenseListener priraviaObject;

    /// <summary>
    /// The five screen objects below must be assigned before Start runs, because Start calls
    /// ShowScreen, and ShowScreen calls SetActiveRecursively on every one of them without a null
    /// check.
    /// </summary>
    public static GUISkin guiSkin;
    public static GameObject screenAbout;
    public static GameObject screenOptions;
    public static GameObject screenQuitToMainMenu;
    public static GameObject screenQuitToSystem;
    public static GameObject screenGameRestart;

    /// <summary>
    /// One percent of the screen width in pixels, taken once in Start. The GUI rectangles multiply
    /// it by percentages, so sizeX * 80 is 80% of the width.
    /// </summary>
    public static float sizeX;
    public static float sizeY;
    /// <summary>
    /// Covers the whole screen as measured in Start; it is not updated if the resolution changes
    /// later.
    /// </summary>
    public static Rect rectFullScreen;

    /// <summary>
    /// When true and cameraAd is set, CheckGamePiratao reports 0 without consulting
    /// Application.genuine.
    /// </summary>
    public static bool isAdVersion;
    public static GameObject alternativeSplashScreen;
    public static Camera cameraAd;
    public static string stringGameVersion;

    /// <summary>
    /// Indexed by tMusicType value minus one in PlayMusic. GetNumBoardMusics treats the first four
    /// clips differently from the rest.
    /// </summary>
    public static AudioClip[] musicClips;
    /// <summary>
    /// Indexed by tSoundGUI value minus one in PlaySoundGUI.
    /// </summary>
    public static AudioClip[] soundGUI;

    public static Material[] pinMat;
    public static Material[] pinMatHit;
    public static PhysicMaterial[] pinPhysMat;

    public static int scoreForEveryHit;
    /// <summary>
    /// scorePotMultiplier, declared next, is indexed by tPotType in GetPotMultiplier.
    /// </summary>
    public static int[] scoreValue;
    public static int[] scorePotMultiplier;
    public static int scoreRemainBall;

    /// <summary>
    /// boardsInfo is one flat list of every board. Each levelsInfo entry maps its own board
    /// positions to indexes in this list through boardIndex, and per-board records are saved under
    /// that flat index.
    /// </summary>
    public static ClassBoardsInfo[] boardsInfo;
    public static ClassLevelsInfo[] levelsInfo;
    /// <summary>
    /// Both arrays have six slots indexed by tPinType and are reset to zeros in Start.
    /// SetCurrentBoardStats turns them into the hit percentage.
    /// </summary>
    public static int[] selectedBoardMaxPins;
    public static int[] selectedBoardHittedPins;

    /// <summary>
    /// Inside this class the simple name Input refers to this field, not to UnityEngine.Input.
    /// </summary>
    public static InputRedir Input;
    public static string strErrorServer;
    public static string strErrorQuit;

    /// <summary>
    /// The level and the board position within that level. Most "Selected" and "Current" helpers
    /// resolve this pair through levelsInfo[selectedLevel].boardIndex.
    /// </summary>
    static int selectedLevel, selectedBoard;
    /// <summary>
    /// Records which overlay ShowScreen last opened, so that ShowScreen can tell whether it is
    /// leaving the no-screen state.
    /// </summary>
    static tScreenType activeScreen = tScreenType.ScreenNone;
    static bool initialUpdate = true;
    static bool readyToPlay;
    static bool soundEnabled = true;
    static bool musicEnabled = true;
    static float soundVolume = 1;
    static bool zoomEnabled = true;
    static bool incrementalMoveEnabled = true;
    static float sleepTimeOut;
    /// <summary>
    /// Holds the screen-darken state from before the first overlay opened, so
    /// ShowScreen(ScreenNone) can restore it.
    /// </summary>
    static bool prevCanSleepState = true;
    static bool endCredits = false;

    /// <summary>
    /// Music and GUI sounds use separate AudioSources, created in Start, so a click sound does not
    /// cut off the music.
    /// </summary>
    static AudioSource currentMusicPlayer;
    /// <summary>
    /// Remembers the requested track even while music is off, so PlayCurrentMusic can start it
    /// later.
    /// </summary>
    static tMusicType currentMusic = tMusicType.None;
    static AudioSource soundPlayer;

    /// <summary>
    /// Set only by PreReadPlayerPrefs, from whether the GameFirstRun key existed.
    /// </summary>
    static bool gameFirstRun;
    /// <summary>
    /// Version of the saved-data layout. PreReadPlayerPrefs migrates older saves step by step up to
    /// this number.
    /// </summary>
    const int gameVersion = 3;

    /// <summary>
    /// Set in Awake. Static methods use it to start coroutines, to broadcast messages and to reach
    /// the gauge.
    /// </summary>
    static Globals myInstance;

    /// <summary>
    /// Set by DelayedStart when CheckGamePiratao returns 1. From then on OnGUI draws the error
    /// window every frame.
    /// </summary>
    static bool isPiraton = false;
    static bool selectedBoardAllPinsFlagged = false;

    #region Mono Methods
    /// <summary>
    /// Runs before Start, so myInstance is already set when Start's coroutines and the static
    /// helpers need it.
    /// </summary>
    public virtual void Awake()
    {
        myInstance = this;

        // The object survives scene loads, which keeps its audio sources and coroutines alive
        // after DelayedStart loads scene 1.
        DontDestroyOnLoad(transform.gameObject);

        Application.runInBackground = false;

        // Stores the sleep timeout that the device had at launch.
        sleepTimeOut = Screen.sleepTimeout;
    }

    // Initialize things
    public virtual void Start()
    {
        // Clears the per-board pin tallies so the first board played starts from zero.
        selectedBoardAllPinsFlagged = false;
        selectedBoardMaxPins = new int[6];
        selectedBoardHittedPins = new int[6];
        for (int i = 0; i < 6; i++)
        {
            selectedBoardMaxPins[i] = 0;
            selectedBoardHittedPins[i] = 0;
        }

        // Screen size is sampled once, so all later rectangles use the resolution that was in
        // effect at startup.
        rectFullScreen = new Rect(0, 0, Screen.width, Screen.height);
        sizeX = Screen.width / 100f;
        sizeY = Screen.height / 100f;

        // Resets the time scale to normal speed in case an earlier scene left the game paused or
        // slowed.
        Time.timeScale = 1f;

        // Seeds UnityEngine.Random from the system tick count, so each launch gives a different
        // random sequence.
        UnityEngine.Random.seed = System.Environment.TickCount;

        // Both sources are added at runtime with playOnAwake off, so nothing plays until PlayMusic
        // or PlaySoundGUI assigns a clip.
        currentMusicPlayer = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        currentMusicPlayer.playOnAwake = false;

        soundPlayer = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        soundPlayer.playOnAwake = false;

        currentMusicPlayer.bypassEffects = true;
        soundPlayer.bypassEffects = true;

        currentMusicPlayer.volume = 1;
        soundPlayer.volume = 1;

        // Hides all five overlays and records ScreenNone as the active screen.
        ShowScreen(tScreenType.ScreenNone);

        // levelsInfo and boardsInfo must already be filled here, and ReadPlayerPrefs uses them
        // later whether or not a gauge exists.
        if (gauge != null)
        {
            // The total matches the steps reported later: ReadPlayerPrefs adds each level's board
            // count and then 1 per board, and ReadBoardExtraStats adds 1 per board. With two
            // levels of 3 and 4 boards and 7 entries in boardsInfo, the total is 7 + 14 = 21.
            int total = 0;
            for (int idxLevel = 0; idxLevel < levelsInfo.Length; idxLevel++)
            {
                total += GetLevelBoardsCount(idxLevel);
            }
            total += boardsInfo.Length * 2;

            gauge.minValueRange = 0;
            gauge.maxValueRange = total;
        }

        // Loading runs as a coroutine so it can yield between items while the gauge redraws.
        StartCoroutine("PostStart");
    }

    /// <summary>
    /// Moves the gauge forward by value steps. GetValue converts the bar's position back into
    /// steps, then SetValue maps the new sum onto 0 to 60. With a range of 0 to 21, adding 3 to 0
    /// gives pos 3 * 60 / 21, about 8.6. Nothing happens if there is no instance or no gauge.
    /// </summary>
    public static void UpdateLoadingGauge(float value)
    {
        if (myInstance != null && myInstance.gauge != null)
            myInstance.gauge.SetValue(myInstance.gauge.GetValue() + value);
    }

    public virtual IEnumerator PostStart()
    {
        // ReadPlayerPrefs starts ReadBoardExtraStats without waiting for it, so PostStart can
        // finish before the extra stats are read. The chain ends when ReadBoardExtraStats calls
        // PostReadAllPrefs.
        yield return StartCoroutine(ReadPlayerPrefs());
    }

    public virtual void PostReadAllPrefs()
    {
        // Waits half a second before deciding between the main menu and the error window.
        Invoke("DelayedStart", 0.5f);
    }

    public virtual void DelayedStart()
    {
        bool boolTrue = true;

        // The SetGameReady coroutine runs on priraviaObject itself, not on this object.
        if (priraviaObject != null)
            if (priraviaObject.gameObject.active == boolTrue)
                priraviaObject.StartCoroutine(priraviaObject.SetGameReady(true));

        // Verifica se o jogo estah pirata
        if (CheckGamePiratao() == 1) // Eh pirata
            isPiraton = true;
        else
            Application.LoadLevelAsync(1); // Carrega o menu principal
    }

    public virtual void OnGUI()
    {

        // Draws only after DelayedStart has set isPiraton; otherwise OnGUI does nothing.
        if (isPiraton == true)
        {
            // The texts are fetched from Localization when the string is empty, or when it still
            // equals the lookup key itself, so the lookup is retried each frame until a translated
            // text comes back.
            if (strErrorServer == null
                || strErrorServer == string.Empty
                || strErrorServer == "Text_ServerError")
            {
                Localization myLocalization = Localization.instance;
                string language = myLocalization.currentLanguage;
                strErrorServer = myLocalization.Get("Text_ServerError");
                // The stored texts contain the two characters backslash and n; these calls turn
                // them into real line breaks.
                strErrorServer = strErrorServer.Replace("\\n", "\n");

                strErrorQuit = myLocalization.Get("Text_Quit");
                strErrorQuit = strErrorQuit.Replace("\\n", "\n");
            }

            // The skin is set only around this window and cleared afterwards, so other OnGUI code
            // keeps the default skin.
            GUI.skin = guiSkin;

            // The rectangle is given in screen percentages: it starts 10% from the left and 25%
            // from the top, and covers 80% of the width and 55% of the height.
            GUI.Window(0, new Rect(sizeX * 10, sizeY * 25, sizeX * 80, sizeY * 55), DoMyWindow, string.Empty);

            GUI.skin = null;
        }
    }

    public virtual void DoMyWindow(int windowID)
    {
        // Window content is drawn in coordinates relative to the window, using the same percentage
        // units as the window.
        GUI.Label(new Rect(sizeX * 10, sizeY * 4, sizeX * 60, sizeY * 35), strErrorServer);
        // The button is the only way out of the window, and pressing it calls Application.Quit.
        if (GUI.Button(new Rect(sizeX * 10, sizeY * 45, sizeX * 60, sizeY * 8), strErrorQuit))
            Application.Quit();
    }
 

    #endregion
    #region Public Methods

    /// <summary>
    /// On every platform this returns true.
    /// </summary>
    public static bool GetAppScreenCanDarken()
    {
        if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
        {
            // Vai ficar no Update...
        }
        return true;
    }

    public static void SetAppScreenCanDarken(bool val)
    {
        if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
        {
            // Tem que ficar no Update...
        }
    }

    /// <summary>
    /// A flag that any code can set or read; this class only clears it in Start.
    /// </summary>
    public static void SetSelectedBoardAllPinsFlagged(bool flag)
    {
        selectedBoardAllPinsFlagged = flag;
    }
    public static bool GetSelectedBoardAllPinsFlagged()
    {
        return selectedBoardAllPinsFlagged;
    }

    /// <summary>
    /// Must run before any setting is read, because it can delete or rewrite stored keys.
    /// ReadPlayerPrefs calls it first.
    /// </summary>
    public static void PreReadPlayerPrefs()
    {
        // gameFirstRun is true only on the launch that creates the GameFirstRun key.
        if (PlayerPrefs.HasKey("GameFirstRun") == true)
        {
            gameFirstRun = false; // jah rodou antes
        }
        else
        {
            gameFirstRun = true; // eh o primeiro a rodar entao siga em frente...

            PlayerPrefs.SetInt("GameFirstRun", 0);
        }

        // Works out the layout version of the existing save, with 0 standing for no version known.
        int savedVersion = 0;
        if (PlayerPrefs.HasKey("GameSavedVersion") == true)
        {
            savedVersion = PlayerPrefs.GetInt("GameSavedVersion");
        }
        else
        {
            // Without a version key, the presence of SoundEnabled or SoundVolume marks a save from
            // version 1. A store with neither key is treated as new and already current.
            if ((PlayerPrefs.HasKey("SoundEnabled") == true)
                || (PlayerPrefs.HasKey("SoundVolume") == true))
                savedVersion = 1;
            else
                savedVersion = gameVersion;
        }

        // Runs each step from the one after the saved version up to gameVersion. From version 1
        // that means UpgradeToVersion(2) and then UpgradeToVersion(3).
        if ((savedVersion < gameVersion) && (savedVersion > 0))
        {
            for (int version = savedVersion + 1; version <= gameVersion; version++)
                UpgradeToVersion(version);
        }
        else
        {
            // A save from a newer layout than this code knows is wiped completely. DeleteAll also
            // removes GameFirstRun, so the next launch counts as a first run, while gameFirstRun
            // for this session stays as already set.
            if (savedVersion > gameVersion)
                PlayerPrefs.DeleteAll();
        }

        // Written on every launch, after any migration, so the next launch sees the current
        // version.
        PlayerPrefs.SetInt("GameSavedVersion", gameVersion);
    }

    /// <summary>
    /// Each step keeps only the listed settings and the first-run marker across a DeleteAll. All
    /// level, board and statistic keys are dropped. A key that is absent keeps the current
    /// in-memory value.
    /// </summary>
    public static void UpgradeToVersion(int version)
    {
        // These start from the in-memory values. When called from PreReadPlayerPrefs these are
        // still the field defaults, because the stored settings have not been read yet.
        bool oldSoundEnabled = soundEnabled;
        float oldSoundVolume = soundVolume;
        bool oldMusicEnabled = musicEnabled;
        bool oldZoomEnabled = zoomEnabled;
        bool oldIncrementalMoveEnabled = incrementalMoveEnabled;

        // Unknown versions fall to the default case and change nothing.
        switch (version)
        {
            default:
                break;
            case 2:
                if (PlayerPrefs.HasKey("SoundEnabled") == true)
                {
                    oldSoundEnabled = (PlayerPrefs.GetInt("SoundEnabled") != 0);
                }
                if (PlayerPrefs.HasKey("SoundVolume") == true)
                {
                    oldSoundVolume = PlayerPrefs.GetFloat("SoundVolume");
                }

                // Every key is erased here, including every level, board and statistic key; only
                // the values gathered above are written back.
                PlayerPrefs.DeleteAll();
                PlayerPrefs.SetInt("GameFirstRun", 0);
                PlayerPrefs.SetInt("SoundEnabled", (oldSoundEnabled == false ? 0 : 1));
                PlayerPrefs.SetFloat("SoundVolume", oldSoundVolume);
                break;
            // When this step runs right after step 2, MusicEnabled, ZoomEnabled and
            // IncrementalMoveEnabled are absent, so their in-memory defaults are written.
            case 3:
                if (PlayerPrefs.HasKey("SoundEnabled") == true)
                {
                    oldSoundEnabled = (PlayerPrefs.GetInt("SoundEnabled") != 0);
                }
                if (PlayerPrefs.HasKey("SoundVolume") == true)
                {
                    oldSoundVolume = PlayerPrefs.GetFloat("SoundVolume");
                }
                if (PlayerPrefs.HasKey("MusicEnabled") == true)
                {
                    oldMusicEnabled = (PlayerPrefs.GetInt("MusicEnabled") != 0);
                }
                if (PlayerPrefs.HasKey("ZoomEnabled") == true)
                {
                    oldZoomEnabled = (PlayerPrefs.GetInt("ZoomEnabled") != 0);
                }
                if (PlayerPrefs.HasKey("IncrementalMoveEnabled") == true)
                {
                    oldIncrementalMoveEnabled = (PlayerPrefs.GetInt("IncrementalMoveEnabled") != 0);
                }

                PlayerPrefs.DeleteAll();
                PlayerPrefs.SetInt("GameFirstRun", 0);
                PlayerPrefs.SetInt("SoundEnabled", (oldSoundEnabled == false ? 0 : 1));
                PlayerPrefs.SetFloat("SoundVolume", oldSoundVolume);
                PlayerPrefs.SetInt("MusicEnabled", (oldMusicEnabled == false ? 0 : 1));
                PlayerPrefs.SetInt("ZoomEnabled", (oldZoomEnabled == false ? 0 : 1));
                PlayerPrefs.SetInt("IncrementalMoveEnabled", (oldIncrementalMoveEnabled == false ? 0 : 1));
                break;
            case 4:
                break;
        }
    }

    /// <summary>
    /// Each setting follows one rule: a stored value replaces the in-memory default, and a missing
    /// key is created from the default. After this, every key read here exists.
    /// </summary>
    public virtual IEnumerator ReadPlayerPrefs()
    {
        PreReadPlayerPrefs();

        if (PlayerPrefs.HasKey("SoundEnabled") == true)
            soundEnabled = (PlayerPrefs.GetInt("SoundEnabled") != 0);
        else
            PlayerPrefs.SetInt("SoundEnabled", (soundEnabled == false ? 0 : 1));

        if (PlayerPrefs.HasKey("MusicEnabled") == true)
            musicEnabled = (PlayerPrefs.GetInt("MusicEnabled") != 0);
        else
            PlayerPrefs.SetInt("MusicEnabled", (musicEnabled == false ? 0 : 1));

        if (PlayerPrefs.HasKey("SoundVolume") == true)
            soundVolume = PlayerPrefs.GetFloat("SoundVolume");
        else
            PlayerPrefs.SetFloat("SoundVolume", soundVolume);

        if (PlayerPrefs.HasKey("ZoomEnabled") == true)
            zoomEnabled = (PlayerPrefs.GetInt("ZoomEnabled") != 0);
        else
            PlayerPrefs.SetInt("ZoomEnabled", (zoomEnabled == false ? 0 : 1));

        if (PlayerPrefs.HasKey("IncrementalMoveEnabled") == true)
            incrementalMoveEnabled = (PlayerPrefs.GetInt("IncrementalMoveEnabled") != 0);
        else
            PlayerPrefs.SetInt("IncrementalMoveEnabled", (incrementalMoveEnabled == false ? 0 : 1));

        int idxBoard = 0;

        // Level and board unlock flags are read per level and per board position, under keys built
        // from those indexes.
        for (int idxLevel = 0; idxLevel < levelsInfo.Length; idxLevel++)
        {
            // Read the status of the level INFORMATIONS
            if (PlayerPrefs.HasKey("LUnlck_" + idxLevel) == true)
            {
                // A stored flag can unlock a level but never lock one. A level already unlocked in
                // memory stays unlocked even if the store holds 0.
                if (levelsInfo[idxLevel].levelUnlocked == false)
                    levelsInfo[idxLevel].levelUnlocked = (PlayerPrefs.GetInt("LUnlck_" + idxLevel) != 0);
            }
            else
                PlayerPrefs.SetInt("LUnlck_" + idxLevel, (levelsInfo[idxLevel].levelUnlocked == false ? 0 : 1));

            // Yields one frame per level so the gauge can redraw during loading.
            yield return null;

            // Reports one step per board of this level, which matches the per-level share of the
            // total computed in Start.
            UpdateLoadingGauge(1 * GetLevelBoardsCount(idxLevel));

            // Read the status of the board INFORMATIONS
            for (idxBoard = 0; idxBoard < GetLevelBoardsCount(idxLevel); idxBoard++)
            {
                // Board unlocks follow the same rule as levels: a stored 1 can unlock a board, but
                // a stored 0 never locks one that is unlocked in memory.
                if (PlayerPrefs.HasKey("BUnlck_" + idxLevel + "_" + idxBoard) == true)
                {
                    if (IsBoardUnlocked(idxLevel, idxBoard) == false)
                        SetBoardUnlocked(idxLevel, idxBoard, (PlayerPrefs.GetInt("BUnlck_" + idxLevel + "_" + idxBoard) != 0));
                }
                else
                    PlayerPrefs.SetInt("BUnlck_" + idxLevel + "_" + idxBoard, (IsBoardUnlocked(idxLevel, idxBoard) == false ? 0 : 1));
            }
        }

        // Records are read by flat boardsInfo index, the same index that SaveBoardStats writes
        // under.
        for (idxBoard = 0; idxBoard < boardsInfo.Length; idxBoard++)
        {
            yield return null;

            UpdateLoadingGauge(1);

            // For each record, a stored value replaces the in-memory one, and a missing key is
            // written from the in-memory value.
            if (PlayerPrefs.HasKey("BLScr_" + idxBoard) == true)
                boardsInfo[idxBoard].lowScore = PlayerPrefs.GetInt("BLScr_" + idxBoard);
            else
                PlayerPrefs.SetInt("BLScr_" + idxBoard, boardsInfo[idxBoard].lowScore);

            if (PlayerPrefs.HasKey("BHScr_" + idxBoard) == true)
                boardsInfo[idxBoard].highScore = PlayerPrefs.GetInt("BHScr_" + idxBoard);
            else
                PlayerPrefs.SetInt("BHScr_" + idxBoard, boardsInfo[idxBoard].highScore);

            if (PlayerPrefs.HasKey("BLBU_" + idxBoard) == true)
                boardsInfo[idxBoard].lowBallsUsed = PlayerPrefs.GetInt("BLBU_" + idxBoard);
            else
                PlayerPrefs.SetInt("BLBU_" + idxBoard, boardsInfo[idxBoard].lowBallsUsed);

            if (PlayerPrefs.HasKey("BHBU_" + idxBoard) == true)
                boardsInfo[idxBoard].highBallsUsed = PlayerPrefs.GetInt("BHBU_" + idxBoard);
            else
                PlayerPrefs.SetInt("BHBU_" + idxBoard, boardsInfo[idxBoard].highBallsUsed);

            if (PlayerPrefs.HasKey("BLP_" + idxBoard) == true)
                boardsInfo[idxBoard].lowPercent = PlayerPrefs.GetInt("BLP_" + idxBoard);
            else
                PlayerPrefs.SetInt("BLP_" + idxBoard, boardsInfo[idxBoard].lowPercent);

            if (PlayerPrefs.HasKey("BHP_" + idxBoard) == true)
                boardsInfo[idxBoard].highPercent = PlayerPrefs.GetInt("BHP_" + idxBoard);
            else
                PlayerPrefs.SetInt("BHP_" + idxBoard, boardsInfo[idxBoard].highPercent);

            if (PlayerPrefs.HasKey("BS_" + idxBoard) == true)
                boardsInfo[idxBoard].stars = PlayerPrefs.GetInt("BS_" + idxBoard);
            else
                PlayerPrefs.SetInt("BS_" + idxBoard, boardsInfo[idxBoard].stars);
        }

        // Started on myInstance, so the next stage keeps running independently of the coroutine
        // that PostStart is waiting on.
        myInstance.StartCoroutine(myInstance.ReadBoardExtraStats());
    }

    /// <summary>
    /// Writes the unlock flag of every level at once, not only the one that changed.
    /// </summary>
    public static void SaveLevelStats()
    {
        for (int idxLevel = 0; idxLevel < levelsInfo.Length; idxLevel++)
        {
            // A coming-soon level is saved as locked even when it is unlocked in memory: it stores
            // 1 only if it is unlocked and not coming soon.
            int keepComingSoon = (levelsInfo[idxLevel].comingSoon == true ? 0 : 1);

            // One more puzzle level unlocked
            PlayerPrefs.SetInt("LUnlck_" + idxLevel, (levelsInfo[idxLevel].levelUnlocked == false ? 0 : keepComingSoon));
        }
    }

    /// <summary>
    /// Writes the unlock flag under the level/board pair, and the records under the flat index that
    /// boardIndex gives for that pair.
    /// </summary>
    public static void SaveBoardStats(int idxLevel, int idxBoard)
    {
        int idxBoardAsOnedimensional = levelsInfo[idxLevel].boardIndex[idxBoard];

        // One more puzzle board unlocked
        PlayerPrefs.SetInt("BUnlck_" + idxLevel + "_" + idxBoard, (IsBoardUnlocked(idxLevel, idxBoard) == false ? 0 : 1));

        // Write all save
        PlayerPrefs.SetInt("BLScr_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].lowScore);
        PlayerPrefs.SetInt("BHScr_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].highScore);
        PlayerPrefs.SetInt("BLBU_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].lowBallsUsed);
        PlayerPrefs.SetInt("BHBU_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].highBallsUsed);
        PlayerPrefs.SetInt("BLP_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].lowPercent);
        PlayerPrefs.SetInt("BHP_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].highPercent);
        PlayerPrefs.SetInt("BS_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].stars);
    }

    /// <summary>
    /// Saves the board chosen by selectedLevel and selectedBoard.
    /// </summary>
    public static void SaveCurrentBoardStats()
    {
        SaveBoardStats(selectedLevel, selectedBoard);
    }

    /// <summary>
    /// Merges one finished game into the selected board's records in memory only;
    /// SaveCurrentBoardStats must be called to store them.
    /// </summary>
    public static void SetCurrentBoardStats(int score, int ballsUsed, int stars)
    {
        int idxBoardAsOnedimensional = levelsInfo[selectedLevel].boardIndex[selectedBoard];

        // Playing a board always marks it as unlocked in memory.
        SetSelectedBoardUnlocked(true);

        // Feedback stats
        if (score < boardsInfo[idxBoardAsOnedimensional].lowScore || boardsInfo[idxBoardAsOnedimensional].lowScore == 0)
            boardsInfo[idxBoardAsOnedimensional].lowScore = score;
        // For every low record, a stored 0 counts as no record yet, so the first result always
        // replaces it.
        if (score > boardsInfo[idxBoardAsOnedimensional].highScore)
            boardsInfo[idxBoardAsOnedimensional].highScore = score;

        if (ballsUsed < boardsInfo[idxBoardAsOnedimensional].lowBallsUsed || boardsInfo[idxBoardAsOnedimensional].lowBallsUsed == 0)
            boardsInfo[idxBoardAsOnedimensional].lowBallsUsed = ballsUsed;
        if (ballsUsed > boardsInfo[idxBoardAsOnedimensional].highBallsUsed)
            boardsInfo[idxBoardAsOnedimensional].highBallsUsed = ballsUsed;

        // Adds the counts of five pin types from the six-slot arrays. Using floats keeps the
        // division below from truncating to 0.
        float amtPinTotal = selectedBoardMaxPins[(int)tPinType.Target] + selectedBoardMaxPins[(int)tPinType.Multiplier] + selectedBoardMaxPins[(int)tPinType.Bonus] + selectedBoardMaxPins[(int)tPinType.Special] + selectedBoardMaxPins[(int)tPinType.Common];
        float amtPinHit = selectedBoardHittedPins[(int)tPinType.Target] + selectedBoardHittedPins[(int)tPinType.Multiplier] + selectedBoardHittedPins[(int)tPinType.Bonus] + selectedBoardHittedPins[(int)tPinType.Special] + selectedBoardHittedPins[(int)tPinType.Common];
        // For example, 12 pins hit out of 30 gives 12 / 30 * 100 = 40. The cast to int drops any
        // fraction, so 2 of 3 gives 66.
        int percent = (int)(amtPinHit / amtPinTotal * 100);

        if (percent < boardsInfo[idxBoardAsOnedimensional].lowPercent || boardsInfo[idxBoardAsOnedimensional].lowPercent == 0)
            boardsInfo[idxBoardAsOnedimensional].lowPercent = percent;
        if (percent > boardsInfo[idxBoardAsOnedimensional].highPercent)
            boardsInfo[idxBoardAsOnedimensional].highPercent = percent;

        // Stars only ever go up.
        if (stars > boardsInfo[idxBoardAsOnedimensional].stars)
            boardsInfo[idxBoardAsOnedimensional].stars = stars;
    }

    /// <summary>
    /// The last loading stage. It reads extra stats only where a key exists and, unlike
    /// ReadPlayerPrefs, writes no missing keys. When the loop ends it calls PostReadAllPrefs.
    /// </summary>
    public virtual IEnumerator ReadBoardExtraStats()
    {
        // Reports 1 gauge step per board, which is the second share of boardsInfo.Length * 2 in
        // Start's total.
        for (int idxBoard = 0; idxBoard < boardsInfo.Length; idxBoard++)
        {
            yield return null;

            UpdateLoadingGauge(1);

            if (PlayerPrefs.HasKey("BX.HMR_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.highMultiplierRound = PlayerPrefs.GetInt("BX.HMR_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.HPWM_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.highPotWithMutiplier = PlayerPrefs.GetInt("BX.HPWM_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.HPVGR_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.highPotValueGatheredRound = PlayerPrefs.GetInt("BX.HPVGR_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.LPV_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.lowPotValue = PlayerPrefs.GetInt("BX.LPV_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.HPV_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.highPotValue = PlayerPrefs.GetInt("BX.HPV_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.HREBG_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.highRoundExtraBallsGained = PlayerPrefs.GetInt("BX.HREBG_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.HGEBG_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.highGameExtraBallsGained = PlayerPrefs.GetInt("BX.HGEBG_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.TRP_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.totalRoundsPlayed = PlayerPrefs.GetInt("BX.TRP_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.TEBG_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.totalExtraBallsGained = PlayerPrefs.GetInt("BX.TEBG_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.TERG_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.totalExtraRoundsGained = PlayerPrefs.GetInt("BX.TERG_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.HERG_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.highExtraRoundsGained = PlayerPrefs.GetInt("BX.HERG_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.HtC_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.hittedCommon = PlayerPrefs.GetInt("BX.HtC_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.HtT_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.hittedTarget = PlayerPrefs.GetInt("BX.HtT_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.HtM_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.hittedMultiplier = PlayerPrefs.GetInt("BX.HtM_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.HtS_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.hittedSpecial = PlayerPrefs.GetInt("BX.HtS_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.HtB_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.hittedBonus = PlayerPrefs.GetInt("BX.HtB_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.TGS_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.timesGameStarted = PlayerPrefs.GetInt("BX.TGS_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.TPTE_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.timesPlayedTilEnd = PlayerPrefs.GetInt("BX.TPTE_" + idxBoard);
            if (PlayerPrefs.HasKey("BX.TW_" + idxBoard) == true)
                boardsInfo[idxBoard].boardExtraStats.timesWin = PlayerPrefs.GetInt("BX.TW_" + idxBoard);
        }

        // Hands over to DelayedStart through a half-second Invoke.
        PostReadAllPrefs();
    }

    /// <summary>
    /// Writes all nineteen extra stats of one board under its flat index.
    /// </summary>
    public static void SaveBoardExtraStats(int idxLevel, int idxBoard)
    {
        int idxBoardAsOnedimensional = levelsInfo[idxLevel].boardIndex[idxBoard];

        PlayerPrefs.SetInt("BX.HMR_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highMultiplierRound);
        PlayerPrefs.SetInt("BX.HPWM_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highPotWithMutiplier);
        PlayerPrefs.SetInt("BX.HPVGR_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highPotValueGatheredRound);
        PlayerPrefs.SetInt("BX.LPV_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.lowPotValue);
        PlayerPrefs.SetInt("BX.HPV_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highPotValue);
        PlayerPrefs.SetInt("BX.HREBG_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highRoundExtraBallsGained);
        PlayerPrefs.SetInt("BX.HGEBG_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highGameExtraBallsGained);
        PlayerPrefs.SetInt("BX.TRP_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.totalRoundsPlayed);
        PlayerPrefs.SetInt("BX.TEBG_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.totalExtraBallsGained);
        PlayerPrefs.SetInt("BX.TERG_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.totalExtraRoundsGained);
        PlayerPrefs.SetInt("BX.HERG_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highExtraRoundsGained);
        PlayerPrefs.SetInt("BX.HtC_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.hittedCommon);
        PlayerPrefs.SetInt("BX.HtT_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.hittedTarget);
        PlayerPrefs.SetInt("BX.HtM_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.hittedMultiplier);
        PlayerPrefs.SetInt("BX.HtS_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.hittedSpecial);
        PlayerPrefs.SetInt("BX.HtB_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.hittedBonus);
        PlayerPrefs.SetInt("BX.TGS_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.timesGameStarted);
        PlayerPrefs.SetInt("BX.TPTE_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.timesPlayedTilEnd);
        PlayerPrefs.SetInt("BX.TW_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.timesWin);
    }

    /// <summary>
    /// Saves the board chosen by selectedLevel and selectedBoard.
    /// </summary>
    public static void SaveCurrentBoardExtraStats()
    {
        SaveBoardExtraStats(selectedLevel, selectedBoard);
    }

    /// <summary>
    /// Merges extraStats into the selected board in memory. Every field keeps the larger of the
    /// stored and the new value, including the totals and counters, which are not added together.
    /// SaveCurrentBoardExtraStats must be called to store the result.
    /// </summary>
    public static void SetCurrentBoardExtraStatsBetter(ClassBoardExtraStats extraStats)
    {
        int idxBoardAsOnedimensional = levelsInfo[selectedLevel].boardIndex[selectedBoard];

        // Feedback stats
        if (extraStats.highMultiplierRound > boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highMultiplierRound)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highMultiplierRound = extraStats.highMultiplierRound;
        if (extraStats.highPotWithMutiplier > boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highPotWithMutiplier)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highPotWithMutiplier = extraStats.highPotWithMutiplier;
        if (extraStats.highPotValueGatheredRound > boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highPotValueGatheredRound)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highPotValueGatheredRound = extraStats.highPotValueGatheredRound;
        // lowPotValue keeps the smaller value, with 0 standing for no record. A new value is taken
        // only if it is above 0, so a game with no pot never sets the low to 0.
        if (extraStats.lowPotValue < boardsInfo[idxBoardAsOnedimensional].boardExtraStats.lowPotValue || boardsInfo[idxBoardAsOnedimensional].boardExtraStats.lowPotValue == 0)
            if (extraStats.lowPotValue > 0)
                boardsInfo[idxBoardAsOnedimensional].boardExtraStats.lowPotValue = extraStats.lowPotValue;
        if (extraStats.highPotValue > boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highPotValue)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highPotValue = extraStats.highPotValue;
        if (extraStats.highRoundExtraBallsGained > boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highRoundExtraBallsGained)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highRoundExtraBallsGained = extraStats.highRoundExtraBallsGained;
        if (extraStats.highGameExtraBallsGained > boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highGameExtraBallsGained)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highGameExtraBallsGained = extraStats.highGameExtraBallsGained;
        // Totals use the same maximum rule, so extraStats must carry running totals for these to
        // grow.
        if (extraStats.totalRoundsPlayed > boardsInfo[idxBoardAsOnedimensional].boardExtraStats.totalRoundsPlayed)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.totalRoundsPlayed = extraStats.totalRoundsPlayed;
        if (extraStats.totalExtraBallsGained > boardsInfo[idxBoardAsOnedimensional].boardExtraStats.totalExtraBallsGained)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.totalExtraBallsGained = extraStats.totalExtraBallsGained;
        if (extraStats.totalExtraRoundsGained > boardsInfo[idxBoardAsOnedimensional].boardExtraStats.totalExtraRoundsGained)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.totalExtraRoundsGained = extraStats.totalExtraRoundsGained;
        if (extraStats.highExtraRoundsGained > boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highExtraRoundsGained)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.highExtraRoundsGained = extraStats.highExtraRoundsGained;
        if (boardsInfo[idxBoardAsOnedimensional].boardExtraStats.hittedCommon < extraStats.hittedCommon)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.hittedCommon = extraStats.hittedCommon;
        if (boardsInfo[idxBoardAsOnedimensional].boardExtraStats.hittedTarget < extraStats.hittedTarget)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.hittedTarget = extraStats.hittedTarget;
        if (boardsInfo[idxBoardAsOnedimensional].boardExtraStats.hittedMultiplier < extraStats.hittedMultiplier)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.hittedMultiplier = extraStats.hittedMultiplier;
        if (boardsInfo[idxBoardAsOnedimensional].boardExtraStats.hittedSpecial < extraStats.hittedSpecial)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.hittedSpecial = extraStats.hittedSpecial;
        if (boardsInfo[idxBoardAsOnedimensional].boardExtraStats.hittedBonus < extraStats.hittedBonus)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.hittedBonus = extraStats.hittedBonus;
        if (boardsInfo[idxBoardAsOnedimensional].boardExtraStats.timesGameStarted < extraStats.timesGameStarted)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.timesGameStarted = extraStats.timesGameStarted;
        if (boardsInfo[idxBoardAsOnedimensional].boardExtraStats.timesPlayedTilEnd < extraStats.timesPlayedTilEnd)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.timesPlayedTilEnd = extraStats.timesPlayedTilEnd;
        if (boardsInfo[idxBoardAsOnedimensional].boardExtraStats.timesWin < extraStats.timesWin)
            boardsInfo[idxBoardAsOnedimensional].boardExtraStats.timesWin = extraStats.timesWin;
    }

    /// <summary>
    /// Returns the board's stats object itself, as held in boardsInfo.
    /// </summary>
    public static ClassBoardExtraStats GetBoardExtraStats(int idxLevel, int idxBoard)
    {
        int idxBoardAsOnedimensional = levelsInfo[idxLevel].boardIndex[idxBoard];

        return boardsInfo[idxBoardAsOnedimensional].boardExtraStats;
    }

    public static ClassBoardExtraStats GetCurrentBoardExtraStats()
    {
        return GetBoardExtraStats(selectedLevel, selectedBoard);
    }

    /// <summary>
    /// Unlike the other setters, this writes its key at once, so the start count is saved even if
    /// the game is not finished.
    /// </summary>
    public static void IncCurrentBoardTimesGameStarted()
    {
        int idxBoardAsOnedimensional = levelsInfo[selectedLevel].boardIndex[selectedBoard];

        boardsInfo[idxBoardAsOnedimensional].boardExtraStats.timesGameStarted++;

        PlayerPrefs.SetInt("BX.TGS_" + idxBoardAsOnedimensional, boardsInfo[idxBoardAsOnedimensional].boardExtraStats.timesGameStarted);
    }

    /// <summary>
    /// Returns an empty string when there are no levels; otherwise the selected pair must index a
    /// real board.
    /// </summary>
    public static string GetSelectedLevelName()
    {
        if (levelsInfo == null || levelsInfo.Length == 0)
            return string.Empty;

        int idxBoardAsOnedimensional = levelsInfo[selectedLevel].boardIndex[selectedBoard];

        return boardsInfo[idxBoardAsOnedimensional].levelName;
    }

    public static int GetSelectedLevel()
    {
        return selectedLevel;
    }

    public static void SetSelectedLevel(int level)
    {
        selectedLevel = level;
    }

    public static int GetSelectedBoard()
    {
        return selectedBoard;
    }

    public static void SetSelectedBoard(int board)
    {
        selectedBoard = board;
    }

    /// <summary>
    /// Converts a level/board pair into the flat boardsInfo index through the level's boardIndex
    /// table. GetIndexBoardFrom does the same for any pair.
    /// </summary>
    public static int GetIndexBoardFromSelectedLevel()
    {
        return levelsInfo[selectedLevel].boardIndex[selectedBoard];
    }

    public static int GetIndexBoardFrom(int idxLevel, int idxBoard)
    {
        return levelsInfo[idxLevel].boardIndex[idxBoard];
    }

    /// <summary>
    /// True only when both tables are assigned; their contents are not checked.
    /// </summary>
    public static bool IsLevelInfoInitialized()
    {
        return ((levelsInfo != null) && (boardsInfo != null));
    }

    /// <summary>
    /// The parameter is an object, so callers pass a boxed int. Any other boxed type makes the cast
    /// throw InvalidCastException.
    /// </summary>
    public static int GetLevelBoardsCount(object idxLevel)
    {
        // A level's board count is the length of its boardUnlocked array, not of its boardIndex
        // array.
        return (levelsInfo[(int)idxLevel].boardUnlocked.Length);
    }

    public static int GetSelectedLevelBoardsCount()
    {
        return GetLevelBoardsCount(selectedLevel);
    }

    /// <summary>
    /// Unlock flags are kept per level and position in levelsInfo, not in boardsInfo.
    /// </summary>
    public static bool IsBoardUnlocked(int idxLevel, int idxBoard)
    {
        return (levelsInfo[idxLevel].boardUnlocked[idxBoard]);
    }

    public static bool IsSelectedBoardUnlocked()
    {
        return IsBoardUnlocked(selectedLevel, selectedBoard);
    }

    public static void SetBoardUnlocked(int idxLevel, int idxBoard, bool value)
    {
        levelsInfo[idxLevel].boardUnlocked[idxBoard] = value;
    }

    public static void SetSelectedBoardUnlocked(bool value)
    {
        SetBoardUnlocked(selectedLevel, selectedBoard, value);
    }

    /// <summary>
    /// This getter and those that follow read or write fields in boardsInfo through the level's
    /// boardIndex table.
    /// </summary>
    public static bool IsBoardTutorial(int idxLevel, int idxBoard)
    {
        return (boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].isTutorial);
    }

    public static bool IsSelectedBoardTutorial()
    {
        return IsBoardTutorial(selectedLevel, selectedBoard);
    }

    public static void SetBoardTutorial(int idxLevel, int idxBoard, bool value)
    {
        boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].isTutorial = value;
    }

    public static void SetSelectedBoardTutorial(bool value)
    {
        SetBoardTutorial(selectedLevel, selectedBoard, value);
    }

    public static int GetBoardStars(int idxLevel, int idxBoard)
    {
        return (boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].stars);
    }

    public static int GetSelectedBoardStars()
    {
        return GetBoardStars(selectedLevel, selectedBoard);
    }

    public static void SetBoardStars(int idxLevel, int idxBoard, int value)
    {
        boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].stars = value;
    }

    public static void SetSelectedBoardStars(int value)
    {
        SetBoardStars(selectedLevel, selectedBoard, value);
    }

    public static int GetBoardLowScore(int idxLevel, int idxBoard)
    {
        return (boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].lowScore);
    }

    public static int GetSelectedBoardLowScore()
    {
        return GetBoardLowScore(selectedLevel, selectedBoard);
    }

    public static void SetBoardLowScore(int idxLevel, int idxBoard, int value)
    {
        boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].lowScore = value;
    }

    public static void SetSelectedBoardLowScore(int value)
    {
        SetBoardLowScore(selectedLevel, selectedBoard, value);
    }

    public static int GetBoardHighScore(int idxLevel, int idxBoard)
    {
        return (boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].highScore);
    }

    public static int GetSelectedBoardHighScore()
    {
        return GetBoardHighScore(selectedLevel, selectedBoard);
    }

    public static void SetBoardHighScore(int idxLevel, int idxBoard, int value)
    {
        boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].highScore = value;
    }

    public static void SetSelectedBoardHighScore(int value)
    {
        SetBoardHighScore(selectedLevel, selectedBoard, value);
    }

    public static int GetBoardLowBallsUsed(int idxLevel, int idxBoard)
    {
        return (boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].lowBallsUsed);
    }

    public static int GetSelectedBoardLowBallsUsed()
    {
        return GetBoardLowBallsUsed(selectedLevel, selectedBoard);
    }

    public static void SetBoardLowBallsUsed(int idxLevel, int idxBoard, int value)
    {
        boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].lowBallsUsed = value;
    }

    public static void SetSelectedBoardLowBallsUsed(int value)
    {
        SetBoardLowBallsUsed(selectedLevel, selectedBoard, value);
    }

    public static int GetBoardHighBallsUsed(int idxLevel, int idxBoard)
    {
        return (boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].highBallsUsed);
    }

    public static int GetSelectedBoardHighBallsUsed()
    {
        return GetBoardHighBallsUsed(selectedLevel, selectedBoard);
    }

    public static void SetBoardHighBallsUsed(int idxLevel, int idxBoard, int value)
    {
        boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].highBallsUsed = value;
    }

    public static void SetSelectedBoardHighBallsUsed(int value)
    {
        SetBoardHighBallsUsed(selectedLevel, selectedBoard, value);
    }

    public static int GetBoardLowPercent(int idxLevel, int idxBoard)
    {
        return (boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].lowPercent);
    }

    public static int GetSelectedBoardLowPercent()
    {
        return GetBoardLowPercent(selectedLevel, selectedBoard);
    }

    public static void SetBoardLowPercent(int idxLevel, int idxBoard, int value)
    {
        boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].lowPercent = value;
    }

    public static void SetSelectedBoardLowPercent(int value)
    {
        SetBoardLowPercent(selectedLevel, selectedBoard, value);
    }

    public static int GetBoardHighPercent(int idxLevel, int idxBoard)
    {
        return (boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].highPercent);
    }

    public static int GetSelectedBoardHighPercent()
    {
        return GetBoardHighPercent(selectedLevel, selectedBoard);
    }

    public static void SetBoardHighPercent(int idxLevel, int idxBoard, int value)
    {
        boardsInfo[levelsInfo[idxLevel].boardIndex[idxBoard]].highPercent = value;
    }

    public static void SetSelectedBoardHighPercent(int value)
    {
        SetBoardHighPercent(selectedLevel, selectedBoard, value);
    }

    /// <summary>
    /// Saves the current board, then unlocks whatever follows it. Returns 0 if the next board in
    /// the same level was unlocked, 1 if the first board of the next level was unlocked, 2 if this
    /// was the last board of the last level, and 3 if the next level is coming soon. For example,
    /// at board 2 of a level with 3 boards, the next level is used.
    /// </summary>
    public static int UnlockNextBoard(bool applyToSelectedLevelAndBoard)
    {
        int idxBoard = selectedBoard;
        int idxLevel = selectedLevel;
        int result = -1;

        SaveBoardStats(idxLevel, idxBoard);

        // A next board exists in this level only while idxBoard is below the board count minus
        // one.
        if (idxBoard < (GetLevelBoardsCount(idxLevel) - 1))
        {
            // Unlock next board
            idxBoard++;
            SetBoardUnlocked(idxLevel, idxBoard, true);
            SaveBoardStats(idxLevel, idxBoard);
            result = 0;
        }
        else if (idxLevel < (levelsInfo.Length - 1))
        {
            // Unlock next level
            idxBoard = 0;
            idxLevel = idxLevel + 1;
            // Crossing into a new level never moves the selection, whatever the caller asked.
            applyToSelectedLevelAndBoard = false;
            // A coming-soon level is not unlocked and nothing further is saved, which gives result
            // 3.
            if (levelsInfo[idxLevel].comingSoon == false)
            {
                levelsInfo[idxLevel].levelUnlocked = true;
                SetBoardUnlocked(idxLevel, idxBoard, true);
                SaveLevelStats();
                SaveBoardStats(idxLevel, idxBoard);
                result = 1;
            }
            else
            {
                result = 3;
            }
        }
        else
        {
            // On the last board of the last level, nothing new is unlocked, but the level flags
            // and the board are saved again.
            SaveLevelStats();
            SaveBoardStats(idxLevel, idxBoard);
            result = 2;
        }

        // Only result 0 can move the selection, because the level-crossing branches clear the
        // flag.
        if (applyToSelectedLevelAndBoard == true)
        {
            selectedLevel = idxLevel;
            selectedBoard = idxBoard;
        }

        return result;
    }

    /// <summary>
    /// Unlocks the next item and picks the scene: a new board in the same level loads the board
    /// scene directly, while every other result goes to the statistics scene, with end credits
    /// flagged for results 2 and 3.
    /// </summary>
    public static void AdvanceToNextBoardAndLoad()
    {
        int result = UnlockNextBoard(true);

        switch (result)
        {
            default:
                break;
            case 0: // Unlocked a board
                // 2D game board
                // Load the board scene
                Application.LoadLevel("4_2D Game");
                break;
            case 1: // Unlocked a level
                // Statistics
                Application.LoadLevel("9_Statistics");
                break;
            case 2: // Finished the Game
                // Credits
                SetEndCredits(true);

                // Statistics
                Application.LoadLevel("9_Statistics");
                break;
            case 3: // Found a level coming soon
                // Credits
                SetEndCredits(true);

                // Statistics
                Application.LoadLevel("9_Statistics");
                break;
        }
    }

    /// <summary>
    /// Hides all five overlays first, so at most one is visible afterwards, then shows the
    /// requested one. Any value not handled below just leaves every overlay hidden.
    /// </summary>
    public static void ShowScreen(tScreenType screen)
    {
        screenAbout.SetActiveRecursively(false);
        screenOptions.SetActiveRecursively(false);
        screenQuitToMainMenu.SetActiveRecursively(false);
        screenQuitToSystem.SetActiveRecursively(false);
        screenGameRestart.SetActiveRecursively(false);

        switch (screen)
        {
            case tScreenType.ScreenNone:
                // Returning to no screen restores the darken state recorded when the first overlay
                // opened.
                SetAppScreenCanDarken(prevCanSleepState);
                break;
            case tScreenType.ScreenAbout:
                // The previous state is recorded only when coming from no screen, so switching
                // between two overlays keeps the original value.
                if (activeScreen == tScreenType.ScreenNone)
                    prevCanSleepState = GetAppScreenCanDarken();
                SetAppScreenCanDarken(true);
                screenAbout.SetActiveRecursively(true);
                break;
            case tScreenType.ScreenOptions:
                if (activeScreen == tScreenType.ScreenNone)
                    prevCanSleepState = GetAppScreenCanDarken();
                SetAppScreenCanDarken(true);
                screenOptions.SetActiveRecursively(true);
                break;
            case tScreenType.ScreenQuitToMainMenu:
                if (activeScreen == tScreenType.ScreenNone)
                    prevCanSleepState = GetAppScreenCanDarken();
                SetAppScreenCanDarken(true);
                screenQuitToMainMenu.SetActiveRecursively(true);
                break;
            case tScreenType.ScreenQuitToSystem:
                if (activeScreen == tScreenType.ScreenNone)
                    prevCanSleepState = GetAppScreenCanDarken();
                SetAppScreenCanDarken(true);
                screenQuitToSystem.SetActiveRecursively(true);
                break;
            case tScreenType.ScreenGameRestart:
                if (activeScreen == tScreenType.ScreenNone)
                    prevCanSleepState = GetAppScreenCanDarken();
                SetAppScreenCanDarken(true);
                screenGameRestart.SetActiveRecursively(true);
                break;
        }

        // Stored last, so the cases above still compare against the screen that was shown before
        // this call.
        activeScreen = screen;
    }

    public static bool IsActiveScreenGUI()
    {
        return (activeScreen != tScreenType.ScreenNone);
    }

    public static tScreenType GetActiveScreen()
    {
        return activeScreen;
    }

    /// <summary>
    /// This class only stores the flag; it is set and read elsewhere.
    /// </summary>
    public static bool IsReadyToPlay()
    {
        return (readyToPlay);
    }

    public static void SetReadyToPlay(bool val)
    {
        readyToPlay = val;
    }

    public static bool IsSoundEnabled()
    {
        return (soundEnabled);
    }

    /// <summary>
    /// This setter and the others below store the value in memory and in PlayerPrefs at the same
    /// time.
    /// </summary>
    public static void SetSoundEnabled(bool val)
    {
        soundEnabled = val;
        PlayerPrefs.SetInt("SoundEnabled", (soundEnabled == false ? 0 : 1));
    }

    public static bool IsMusicEnabled()
    {
        return (musicEnabled);
    }

    public static void SetMusicEnabled(bool val)
    {
        musicEnabled = val;
        PlayerPrefs.SetInt("MusicEnabled", (musicEnabled == false ? 0 : 1));
    }

    public static float GetSoundVolume()
    {
        return (soundVolume);
    }

    public static void SetSoundVolume(float val)
    {
        soundVolume = val;
        PlayerPrefs.SetFloat("SoundVolume", soundVolume);
    }

    public static bool IsZoomEnabled()
    {
        return (zoomEnabled);
    }

    public static void SetZoomEnabled(bool val)
    {
        zoomEnabled = val;
        PlayerPrefs.SetInt("ZoomEnabled", (zoomEnabled == false ? 0 : 1));
    }

    public static bool IsIncrementalMoveEnabled()
    {
        return (incrementalMoveEnabled);
    }

    public static void SetIncrementalMoveEnabled(bool val)
    {
        incrementalMoveEnabled = val;
        PlayerPrefs.SetInt("IncrementalMoveEnabled", (incrementalMoveEnabled == false ? 0 : 1));
    }

    public static bool IsEndCredits()
    {
        return (endCredits);
    }

    public static void SetEndCredits(bool value)
    {
        endCredits = value;
    }

    /// <summary>
    /// Reads the same public static field that CheckGamePiratao uses.
    /// </summary>
    public static bool IsAdVersion()
    {
        return (isAdVersion == true);
    }

    /// <summary>
    /// Plays a one-shot GUI clip on the sound source. Sound must be enabled, and None plays
    /// nothing.
    /// </summary>
    public static void PlaySoundGUI(tSoundGUI soundId)
    {
        if (soundPlayer == null || IsSoundEnabled() == false)
            return;

        if (soundId != tSoundGUI.None)
        {
            // Setting ignoreListenerVolume makes the clip play at its own volume, whatever the
            // AudioListener volume is.
            soundPlayer.ignoreListenerVolume = true;
            // The clip array is indexed by the enum value minus one.
            soundPlayer.clip = soundGUI[(int)soundId - 1];
            soundPlayer.loop = false;
            soundPlayer.Play();
        }
    }

    /// <summary>
    /// When music or sound is off, or the music source does not exist yet, the track is only
    /// recorded, so PlayCurrentMusic can start it later.
    /// </summary>
    public static void PlayMusic(tMusicType musicId)
    {
        if (currentMusicPlayer == null || IsMusicEnabled() == false || IsSoundEnabled() == false)
        {
            currentMusic = musicId;
        }
        else
        {
            // The track restarts only if a different one is asked for or nothing is playing, so
            // asking again for the same playing track does not restart it.
            if ((musicId != currentMusic) || (currentMusicPlayer.isPlaying == false))
            {
                currentMusic = musicId;

                currentMusicPlayer.ignoreListenerVolume = true;

                // None stops playback and clears the clip, so the Play step below is skipped.
                if (musicId == tMusicType.None)
                {
                    currentMusicPlayer.Stop();
                    currentMusicPlayer.loop = false;
                    currentMusicPlayer.clip = null;
                }
                else
                {
                    // musicClips is indexed by the enum value minus one.
                    currentMusicPlayer.clip = musicClips[(int)musicId - 1];
                }

                // A clip that is set always loops.
                if (currentMusicPlayer.clip != null)
                {
                    currentMusicPlayer.loop = true;
                    currentMusicPlayer.Play();
                }
            }
        }
    }

    /// <summary>
    /// Calls PlayMusic with the last requested track, and the same enable checks apply.
    /// </summary>
    public static void PlayCurrentMusic()
    {
        PlayMusic(currentMusic);
    }

    public static void StopMusic()
    {
        currentMusicPlayer.Stop();
    }

    /// <summary>
    /// Counts the first four clips as one and every later clip as one each. With 7 clips, this
    /// gives 7 - 4 + 1 = 4.
    /// </summary>
    public static int GetNumBoardMusics()
    {
        int numFirstMusics = 4;

        if (musicClips == null)
            return 0;
        else
            return ((musicClips.Length - numFirstMusics) + 1);
    }

    public static bool IsFirstRun()
    {
        return (gameFirstRun);
    }

    /// <summary>
    /// Returns 0 when the table is missing or empty; otherwise type must be within its range.
    /// </summary>
    public static int GetPotMultiplier(tPotType type)
    {
        if (scorePotMultiplier == null || scorePotMultiplier.Length == 0)
            return 0;
        else
            return (scorePotMultiplier[(int)type]);
    }

    /// <summary>
    /// The first check that holds decides the result: an active and enabled priraviaObject gives 0
    /// with no message; the ad version with a cameraAd gives 0 and broadcasts OnPirataQueNada;
    /// where Application.genuineCheckAvailable is true, Application.genuine chooses between 1 with
    /// OnPirataConfirmado and 0 with OnPirataQueNada; otherwise the result is -1 with
    /// OnPirataIndeterminado.
    /// </summary>
    public static int CheckGamePiratao()
    {
        bool boolTrue = true;

        if (myInstance != null
            && myInstance.priraviaObject != null
            && myInstance.priraviaObject.gameObject.active == boolTrue
            && myInstance.priraviaObject.enabled == boolTrue)
            return 0;
        else if (isAdVersion == boolTrue && cameraAd != null)
        {
            // BroadcastMessage reaches this object and its children. DontRequireReceiver means a
            // missing handler is not an error. From here on, myInstance must already be set by
            // Awake.
            myInstance.BroadcastMessage("OnPirataQueNada", SendMessageOptions.DontRequireReceiver);
            return 0;
        }
        else if (Application.genuineCheckAvailable == true)
        {
            // Application.genuine is consulted only where the platform reports that the check is
            // available.
            if (Application.genuine == false)
            {
                myInstance.BroadcastMessage("OnPirataConfirmado", SendMessageOptions.DontRequireReceiver);
                return 1;
            }
            else
            {
                myInstance.BroadcastMessage("OnPirataQueNada", SendMessageOptions.DontRequireReceiver);
                return 0;
            }
        }
        else
        {
            // -1 means the check could not be made; DelayedStart treats it like 0 and loads the
            // menu.
            myInstance.BroadcastMessage("OnPirataIndeterminado", SendMessageOptions.DontRequireReceiver);
            return -1;
        }
    }

    /// <summary>
    /// Throws if levelsInfo is not assigned; IsLevelInfoInitialized can check that first.
    /// </summary>
    public static int GetLevelsCount()
    {
        return (levelsInfo.Length);
    }

    /// <summary>
    /// These level queries index levelsInfo directly, so idxLevel must be within range.
    /// </summary>
    public static bool IsLevelComingSoon(int idxLevel)
    {
        return levelsInfo[idxLevel].comingSoon;
    }

    public static bool IsLevelUnlocked(int idxLevel)
    {
        return levelsInfo[idxLevel].levelUnlocked;
    }

    public static bool IsLevelBonus(int idxLevel)
    {
        return levelsInfo[idxLevel].bonusLevel;
    }

    public static bool IsSelectedLevelComingSoon()
    {
        return IsLevelComingSoon(selectedLevel);
    }

    public static bool IsSelectedLevelUnlocked()
    {
        return IsLevelUnlocked(selectedLevel);
    }

    public static bool IsSelectedLevelBonus()
    {
        return IsLevelBonus(selectedLevel);
    }
    #endregion

}
