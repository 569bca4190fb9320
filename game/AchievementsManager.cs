using UnityEngine;

[System.Serializable]
public class AchievementsManager : MonoBehaviour {

	// singleton implementation
	[System.NonSerialized]
	private static AchievementsManager	instance;

	// initialization
	void Awake () {
		// The first instance survives scene loads; any later copy destroys its whole GameObject.
		if (instance == null) {
			instance = this;
			
			// initialize variables as soon as this component activates
			DontDestroyOnLoad(this);
		} else {
			Destroy(gameObject);
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// A perfect win means every pin slot 1 to 5 is fully hit; slot 0 is not checked.
	/// </summary>
	public static void ProcessAchievementsEndBoard(bool justOneRoundPlayed) {
		bool perfectWin = true;
		for (int i = 1; i <= 5; i++) {
			if (Globals.selectedBoardMaxPins[i] != Globals.selectedBoardHittedPins[i]) perfectWin = false;
		}
		if (perfectWin) {
			if (justOneRoundPlayed) {
				// just no miss
			}
		}
	}
}
