using UnityEngine;

public class GameTracker : MonoBehaviour {

	public GameTracker myInstance;

	#region MonoBehaviour Function

	void Start () {
		myInstance = this;
		// Keeps the tracker across scene loads.
		DontDestroyOnLoad ( gameObject );
	}

	void OnApplicationPause ( bool pause ) {

	}

	void OnApplicationQuit () {
	}

	#endregion
}
