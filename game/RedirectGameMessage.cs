using UnityEngine;
using UnityScript.Lang;

public class RedirectGameMessage : MonoBehaviour {
	
	public GameObject[] targetList;

	#region Unity Method
	
	void OnGameMessage (Array paramList) {
		foreach ( GameObject target in targetList ) {
			// Skips itself so a target list containing this object does not forward the message
			// back in a loop.
			if ( target != gameObject ) {
				target.SendMessage ( "OnGameMessage", paramList, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	#endregion
}
