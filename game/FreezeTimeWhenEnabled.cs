using UnityEngine;

public class FreezeTimeWhenEnabled : MonoBehaviour {

	public bool forceUnpause = false;

	private bool flagTimeScaleChange = false;
	
	#region MonoBehaviour Function

	/// <summary>
	/// A time scale already below 0.1 counts as paused, so this object leaves it alone and does not
	/// restore it later.
	/// </summary>
	void OnEnable () {
		if ( Time.timeScale < 0.1f ) {
			flagTimeScaleChange = false;
		} else {
			flagTimeScaleChange = true;
			Time.timeScale = 0;
		}
	}

	void OnDisable () {
		// Restores full speed only if this object did the pausing, unless forceUnpause asks to
		// resume regardless.
		if ( flagTimeScaleChange || forceUnpause ) {
			flagTimeScaleChange = false;
			Time.timeScale = 1;
		}
	}

	#endregion
}
