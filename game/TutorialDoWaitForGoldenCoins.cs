using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialDoWaitForGoldenCoins : MonoBehaviour {

	/// <summary>
	/// Target component to send message
	/// </summary>
	public GameObject[]					messageTarget;
	
	/// <summary>
	/// Message to be sent to target
	/// </summary>
	public string						message			= "OnClick";
	
	/// <summary>
	/// Wait for end round or throw message as soon as level finishes
	/// </summary>
	public bool							waitForEndRound	= true;
	
	private	BallManager					objBallManager 	= null;					// reference to the ball manager
	private	bool						waitingGoldenFinish 	= false;
	private	bool						waitingRoundFinish 	= false;
	
	void Awake() {
		if (GameObject.Find("GameManager")) 	objBallManager = (BallManager) GameObject.Find("GameManager").GetComponent(typeof(BallManager));
	}

	void OnEnable() {
		StartCoroutine("DoWaitForGoldenCoins");
	}

	// A wait stopped by deactivation never clears its own flag; OnEnable starts it again.
	void OnDisable() {
		waitingGoldenFinish = false;
		waitingRoundFinish = false;
	}

	/// <summary>
	/// Waits until every pin in slot 2 of the selected board is hit, polling once per frame; the
	/// guard flag keeps a second start from running a parallel wait.
	/// </summary>
	IEnumerator DoWaitForGoldenCoins() {
		if (waitingGoldenFinish == true)	yield break;
		
		waitingGoldenFinish = true;
		while (waitingGoldenFinish && gameObject.active == true && enabled == true) {
			yield return 0;
			
			if (Globals.selectedBoardHittedPins[(int)tPinType.Target] == Globals.selectedBoardMaxPins[(int)tPinType.Target]) {
				waitingGoldenFinish = false;		// make condition to break while broken
			}
		}

		// A wait ended by disabling the component sends nothing.
		if (Globals.selectedBoardHittedPins[(int)tPinType.Target] != Globals.selectedBoardMaxPins[(int)tPinType.Target])	yield break;

		// With waitForEndRound the message waits for the round to finish, otherwise it goes out as
		// soon as the last one is hit.
		if (waitForEndRound) {
			StartCoroutine("DoWaitForGoldEndRound");
		} else {
			DoSendMessage();
		}
	}

	IEnumerator DoWaitForGoldEndRound() {
		if (waitingRoundFinish == true)	yield break;
		
		waitingRoundFinish = true;
		// Runs until the ball manager can throw and no balls remain to launch or in play;
		// disabling the component ends the loop and still sends the message.
		while (gameObject.active == true && enabled == true) {
			yield return 0;
			
			if (objBallManager != null && objBallManager.CanThrowNewBall()) {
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
