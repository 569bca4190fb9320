/*
 * Copies assets and settings set in the inspector into static fields on Globals when the component
 * wakes, so scripts in any scene can read them without a reference to this object.
 * DontDestroyOnLoad keeps the object alive across scene loads. Arrays are reference types, so
 * Globals and this component share the same array instances.
 */
using UnityEngine;

[System.Serializable]
public class GlobalsValues : MonoBehaviour {
    public GUISkin guiSkin;

    public GameObject screenAbout;
    public GameObject screenOptions;
    public GameObject screenQuitToMainMenu;
    public GameObject screenQuitToSystem;
    public GameObject screenGameRestart;
    public bool isAdVersion = true;
    public GameObject alternativeSplashScreen;
    public Camera cameraAd;
    public string stringGameVersion = "1.0.248";
    
    public AudioClip[] musicClips;
    public AudioClip[] soundGUI;

    //for pin mats
    public Material[] pinMat;
    public Material[] pinMatHit;
    /// <summary>
    /// ObjPin indexes pinMat and pinPhysMat by its pin type cast to int, so these arrays need an
    /// entry for every pin type used.
    /// </summary>
    public PhysicMaterial[] pinPhysMat;
    public int scoreForEveryHit;
    public int[] scoreValue;
    public int[] scorePotMultiplier;
    public int scoreRemainBall;

    public ClassBoardsInfo[] boardsInfo;
    public ClassLevelsInfo[] levelsInfo;

    /// <summary>
    /// Values are published in Awake, so scripts in the same scene that read Globals from Start
    /// already see them.
    /// </summary>
    public virtual void Awake() {
        DontDestroyOnLoad(transform.gameObject);
        // With runInBackground off, the application stops updating while it does not have focus.
        Application.runInBackground = false;
        
        Globals.guiSkin = guiSkin;
        
        Globals.screenAbout = screenAbout;
        Globals.screenOptions = screenOptions;
        Globals.screenQuitToMainMenu = screenQuitToMainMenu;
        Globals.screenQuitToSystem = screenQuitToSystem;
        Globals.screenGameRestart = screenGameRestart;

        Globals.isAdVersion = isAdVersion;
        Globals.alternativeSplashScreen = alternativeSplashScreen;
        Globals.cameraAd = cameraAd;
        Globals.stringGameVersion = stringGameVersion;
        
        Globals.musicClips = musicClips;
        Globals.soundGUI = soundGUI;

        //for pin mats
        Globals.pinMat = pinMat;
        Globals.pinMatHit = pinMatHit;
        Globals.pinPhysMat = pinPhysMat;
        Globals.scoreForEveryHit = scoreForEveryHit;
        Globals.scoreValue = scoreValue;
        Globals.scorePotMultiplier = scorePotMultiplier;
        Globals.scoreRemainBall = scoreRemainBall;

        //for boards info
        Globals.boardsInfo = boardsInfo;

        //for levels info
        Globals.levelsInfo = levelsInfo;
    }
}
