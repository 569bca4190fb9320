/*
 * Shows an unstuck hint while balls stay in play without hitting pins. A coroutine started in
 * Start adds frame time to a timer while the ball manager reports balls in game. After
 * timeForTextUnstuck seconds it shows a countdown text, and after both times combined it swaps the
 * text for a button whose handler DoUnstuckBall resets the ball. OnPinHit restarts the timer, and
 * when no balls are in game the timer resets and both are hidden.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Unstuck : MonoBehaviour {
	
	public Attributes_Label					textUnstuck;
	public GameObject						cmdUnstuck;
	public GameObject						bgUnstuck;
	public float							timeForTextUnstuck 		= 10.0f;
	public float							timeForButtonUnstuck	= 30.0f;
	
	private BallManager						objBallManager;

	private int								prevPot = 0;
	private float							unstuckTimer = 0;
	private bool							isShowingText = false;
	private bool							isShowingButton = false;

	// Use this for initialization
	void Start () {
		objBallManager = GameObject.Find("GameManager").GetComponent<BallManager>();

		textUnstuck.gameObject.SetActiveRecursively(isShowingText);
		cmdUnstuck.SetActiveRecursively(isShowingButton);
		if (bgUnstuck != null) bgUnstuck.SetActiveRecursively(isShowingButton || isShowingText);
		StartCoroutine("CustomUpdate");
	}

	IEnumerator CustomUpdate() {
		for(;;) {
			yield return 0;

			if (objBallManager != null) {
				if (objBallManager.GetBallsInGame() > 0) {
					// own processing
					unstuckTimer += Time.deltaTime;
					if (unstuckTimer >= timeForTextUnstuck + timeForButtonUnstuck) {
						// hide message, show button
						DoShowUnstuckText(false);
						DoShowUnstuckButton(true);
					} else if (unstuckTimer >= timeForTextUnstuck) {
						// show message with time
						DoShowUnstuckText(true);
						// The argument is the whole seconds left until the button appears; with
						// the defaults 10 and 30 and a timer of 12.4, it is floor(40 - 12.4) = 27.
						textUnstuck.ForceLocalize(null, new string[] {
							Mathf.FloorToInt(timeForButtonUnstuck + timeForTextUnstuck - unstuckTimer).ToString()
						});
					} else {
						// hide both
						DoShowUnstuckButton(false);
						DoShowUnstuckText(false);
					}
				} else {
					unstuckTimer = 0;
					DoShowUnstuckButton(false);
					DoShowUnstuckText(false);
				}
			}
		}
	}
	
	public virtual void OnPinHit(ObjPin objPin) {
		unstuckTimer = 0;
	}
	
	public virtual void DoShowUnstuckText(bool doShow) {
		// Comparing with the stored flag means activation calls happen only on a change, not every
		// frame; the background stays active while either the text or the button is shown.
		if (doShow != isShowingText) {
			textUnstuck.gameObject.SetActiveRecursively(doShow);
			isShowingText = doShow;
			if (bgUnstuck != null) bgUnstuck.SetActiveRecursively(isShowingButton || isShowingText);
		}
	}

	public virtual void DoShowUnstuckButton(bool doShow) {
		if (doShow != isShowingButton) {
			cmdUnstuck.SetActiveRecursively(doShow);
			isShowingButton = doShow;
			if (bgUnstuck != null) bgUnstuck.SetActiveRecursively(isShowingButton || isShowingText);
		}
	}

	public virtual void DoUnstuckBall() {
		objBallManager.BallReset();
	}
}
