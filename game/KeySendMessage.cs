using UnityEngine;

public class KeySendMessage : MonoBehaviour {

	public KeyCode key = 0;
	public GameObject[] target;
	public string message = "OnKeyPressed";

	public bool useKeyDownFunction = false;

	private bool clicked = false;

	#region MonoBehaviour Function

	void Update () {
		if ( useKeyDownFunction ) {
			if ( InputRedir.GetKeyDown ( key ) ) {
				clicked = true;
			}
		} else if ( InputRedir.GetKeyUp ( key ) ) {
			clicked = true;
		}

		// The flag is cleared right after sending, so each key event is delivered once to every
		// target.
		if ( clicked ) {
			if ( target != null ) {
				foreach ( GameObject getTarget in target ) {
					getTarget.SendMessage ( message, SendMessageOptions.DontRequireReceiver );
				}
			}
			clicked = false;
		}
	}

	#endregion
}
