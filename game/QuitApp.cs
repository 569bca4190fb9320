using UnityEngine;

[System.Serializable]
public class QuitApp : MonoBehaviour {
	
	private bool						backPressed		= false;
	private bool						menuPressed		= false;
	private BallManager					objBallManager;
	
	// Use this for initialization
	void Start () {
		// only valid for GameScreen
		objBallManager = (BallManager) GameObject.Find("GameManager").GetComponent(typeof(BallManager));
	}
	
	// Update is called once per frame
	void Update () {
		// Reads objBallManager before its null check, so this component needs a GameManager with a
		// BallManager in the scene.
		if (Globals.IsActiveScreenGUI() == false && objBallManager.IsShowingScores() == false) {
			// in game screen verify only for resign back and menu
			if (InputRedir.GetKeyUp(KeyCode.Escape) && objBallManager != null) objBallManager.ShowScores();		// back shows the scores dialog
			
			// Key-ups are read through InputRedir, and only while no GUI screen or score dialog is
			// showing.
			if (InputRedir.GetKeyUp(KeyCode.Menu)) Globals.ShowScreen(tScreenType.ScreenOptions);					// menu opens up options dialog
		}
	}
}
