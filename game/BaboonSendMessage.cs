using UnityEngine;
using System;

/// <summary>
/// Plain serializable data, one entry per target that a _NGUIButtonDispatch notifies.
/// </summary>
[Serializable]
public class BaboonSendMessage {
	
	/// <summary>
	/// The target.
	/// </summary>
	public GameObject		target					= null;			// game object that will receive the message
	public string			messageOnClick;							// custom message to be sent to the target on click. If empty, will send the default message
	public string			messageOnStartClick;					// custom message to be sent to the target on start of click. If empty, will send the default message
	
}
