using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialDoWaitForPowerUp : MonoBehaviour {

	/// <summary>
	/// Target component to send message
	/// </summary>
	public GameObject[]					messageTarget;
	
	/// <summary>
	/// Message to be sent to target
	/// </summary>
	public string						message			= "OnClick";
	
	private	BallManager					objBallManager 	= null;					// reference to the ball manager
	private	bool						waitingPowerUpFinish 	= false;
	private	bool						waitingRoundFinish 	= false;
	
	void Start() {
		if (GameObject.Find("GameManager")) 	objBallManager = (BallManager) GameObject.Find("GameManager").GetComponent(typeof(BallManager));
	}

	/// <summary>
	/// Nothing in this class starts this coroutine, so it must be started by name from outside; it
	/// waits until every pin in slot 4 is hit.
	/// </summary>
	IEnumerator DoWaitForPowerUp() {
		if (waitingPowerUpFinish == true)	yield break;
		
		waitingPowerUpFinish = true;
		// Unlike the coin variant, this loop ignores enabled and active state.
		while (waitingPowerUpFinish) {
			yield return 0;
			
			if (Globals.selectedBoardHittedPins[(int)tPinType.Special] == Globals.selectedBoardMaxPins[(int)tPinType.Special]) {
				waitingPowerUpFinish = false;		// make condition to break while broken
			}
		}
		
		StartCoroutine("DoWaitForPowerUpEndRound");
	}

	IEnumerator DoWaitForPowerUpEndRound() {
		if (waitingRoundFinish == true)	yield break;
		
		waitingRoundFinish = true;
		// objBallManager is read without a null check here, so a scene without GameManager throws
		// on the first frame.
		for (;;) {
			yield return 0;
			
			if (objBallManager.CanThrowNewBall()) {
				// ball can be thrown again
				if ( objBallManager.GetBallsToLaunch() <= 0 || objBallManager.GetBallsInGame() == 0 ) {
					// no more balls are in game or to be launched, the match is between user and computer now
					break;
				}
			}
		}
		DoSendMessage();
		waitingRoundFinish = false;
	}

	/// <summary>
	/// With no targets assigned the message goes to this object itself.
	/// </summary>
	public virtual void DoSendMessage() {
		// send message to caller
		if (messageTarget.Length > 0) {
			foreach (GameObject obj in messageTarget) {
				obj.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			}
		} else {
			SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
