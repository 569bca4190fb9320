using UnityEngine;
using System;

/// <summary>
/// Turns NGUI press, drag and click into configurable messages and cancels a click once the pointer
/// has moved too far.
/// </summary>
[Serializable]
public class _NGUIButtonDispatch : MonoBehaviour {

	public static string				kStrDefaultMessageOnClick		= "OnClick";
	public static string				kStrDefaultMessageOnStartClick	= "OnStartClick";
	
	public BaboonSendMessage[]			customMessageTarget			= null;
	public string						defaultMessageOnClick		= kStrDefaultMessageOnClick;
	public string						defaultMessageOnStartClick	= kStrDefaultMessageOnStartClick;
	public tSoundGUI					soundOnClick				= tSoundGUI.None;

	// check control over percentage of height for start touch moving
	public float						moveThresholdPercent		= 1;			// the percentage where the button tolerates a movement before it cancels the OnClick
	public bool 						checkForMove				= true;			// whether or not to perform checking for severe movements causing cancelation of OnClick
	
	private bool						isButtonPressed				= false;		// for internal NGUI control
	private float						thresholdDelta				= 0;
	
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// The click only counts if a press started it and no drag past the threshold cancelled it.
	/// </summary>
	void OnClick() {
		if (isButtonPressed == true) {
			if (soundOnClick != tSoundGUI.None) Globals.PlaySoundGUI(soundOnClick);
			CallSendMessageOnClick();
		}
		thresholdDelta = 0;
		isButtonPressed = false;
	}
	
	/// <summary>
	/// The start-click message goes out on every press, even if the click is later cancelled.
	/// </summary>
	void OnPress(bool pressed) {
		// use OnPress to control when mouse/touch is in just one point
		// OnClick has a tolerance treshold and sometimes does not apply
		if (pressed == true) {
			// forefully reset check for new position if user pressed again in the middle of move
			thresholdDelta = 0;
			isButtonPressed = true;

			CallSendMessageOnStartClick();
		}
	}
	
	void OnDrag(Vector2 delta) {
		if (enabled == true && gameObject.active == true && checkForMove == true) {
			// check for distance of movement for validating OnClick
			thresholdDelta += delta.magnitude;
			// Tolerance is a percentage of screen height, e.g. 1% of 720 px = 7.2 px of total
			// movement.
			float moveTolerance = moveThresholdPercent * Screen.height / 100;
			if (thresholdDelta > moveTolerance) {
				// threshold surpassed, cancel the OnClick
				isButtonPressed = false;
			}
		}
	}
	
	void OnScroll(float delta) {
		if (enabled == true && gameObject.active == true && checkForMove == true) {
			// check for distance of movement for validating OnClick
			thresholdDelta += Mathf.Abs(delta);
			float moveTolerance = moveThresholdPercent * Screen.height / 100;
			if (thresholdDelta > moveTolerance) {
				// threshold surpassed, cancel the OnClick
				isButtonPressed = false;
			}
		}
	}

	// send click message to target component
	public virtual void CallSendMessageOnClick() {
		// Unlike start-click, nothing is sent to this object when no targets are listed.
		if (customMessageTarget != null && customMessageTarget.Length > 0) {
			foreach (BaboonSendMessage sendTarget in customMessageTarget) {
				if (sendTarget != null && 
					sendTarget.target != null) {
					// verify if the target element is not itself (to avoid call and receive message twice)
					if (sendTarget.messageOnClick != string.Empty && 
						sendTarget.messageOnClick != defaultMessageOnClick) {
						// send custom message
						// verify also if the message is sent to a different game object to avoid receival twice
						if (sendTarget.target != gameObject || 
							sendTarget.messageOnClick != defaultMessageOnClick) 
							sendTarget.target.SendMessage(sendTarget.messageOnClick, SendMessageOptions.DontRequireReceiver);
					} else {
						// send default message
						// verify also if the message is sent to a different game object to avoid receival twice
						if (sendTarget.target != gameObject) 					
							sendTarget.target.SendMessage(defaultMessageOnClick, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}		
	}
	
	/// <summary>
	/// An empty messageOnStartClick falls back to the default start-click message.
	/// </summary>
	public virtual void CallSendMessageOnStartClick() {
		if (customMessageTarget != null && customMessageTarget.Length > 0) {
			foreach (BaboonSendMessage sendTarget in customMessageTarget) {
				if (sendTarget != null && 
					sendTarget.target != null) {
					if (sendTarget.messageOnStartClick != string.Empty) {
						sendTarget.target.SendMessage(sendTarget.messageOnStartClick, SendMessageOptions.DontRequireReceiver);
					} else {
						sendTarget.target.SendMessage(defaultMessageOnStartClick, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		} else {
			SendMessage(defaultMessageOnStartClick, SendMessageOptions.DontRequireReceiver);
		}
	}

}
