using UnityEngine;

public class SkipLogo : MonoBehaviour {

	public string nextLevelToLoad;
	public float timeShowingLogo = 3.0f;

	/// <summary>
	/// The logo stays for timeShowingLogo seconds only when the alternative splash screen is
	/// active; otherwise the next level loads at once.
	/// </summary>
	void Start () {
		if ( Globals.alternativeSplashScreen != null && Globals.alternativeSplashScreen.active == true ) {
			Invoke("FinishShowing", timeShowingLogo);
		} else {
			Invoke("FinishShowing", 0);
		}
	}

	void FinishShowing () {
		// An empty name keeps the current scene.
		if ( nextLevelToLoad != string.Empty ) {
			Application.LoadLevel(nextLevelToLoad);
		}
	}

	void Update () {
		if ( Input.anyKey || Input.anyKeyDown || Input.GetButton( "Fire1" ) || Input.GetButtonDown( "Fire1" ) ) {
			// Input skips the wait only while the alternative splash screen is active; the pending
			// timed load is cancelled so it cannot fire twice.
			if ( Globals.alternativeSplashScreen != null && Globals.alternativeSplashScreen.active == true ) {
				CancelInvoke();
				if ( nextLevelToLoad != string.Empty ) {
					Application.LoadLevel(nextLevelToLoad);
				}
			}
		}
	}
}
