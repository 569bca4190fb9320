using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public class SendMessageOnClick : MonoBehaviour {

	public string message;
	public string subMessage = string.Empty;
	public GameObject[] targetList;

	#region MonoBehaviour Function

	void OnClick () {
		if ( !enabled ) {
			return;
		}

		foreach ( GameObject target in targetList ) {
			// A non-empty subMessage travels as a one-element Array argument; otherwise the
			// message is sent with no argument.
			if ( subMessage != null && subMessage != string.Empty ) {
				target.SendMessage ( message, new Array( subMessage ), SendMessageOptions.DontRequireReceiver );
			} else {
				target.SendMessage ( message, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	#endregion
}
