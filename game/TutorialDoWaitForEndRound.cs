/*
 * Waits for the current round to end, then sends message (OnClick by default) to each
 * messageTarget, or to its own object when the list is empty. The ball manager is taken from an
 * object named GameManager at Start.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TutorialDoWaitForEndRound : MonoBehaviour
{
	public GameObject[] messageTarget;
	public string message;
	private BallManager objBallManager;
	private bool waitingRoundFinish;
	public TutorialDoWaitForEndRound ()
	{
		message = "OnClick";
	}
	public virtual void Start ()
	{
		if (GameObject.Find ("GameManager")) {
			objBallManager = (BallManager)(GameObject.Find ("GameManager").GetComponent (typeof(BallManager)));
		}
	}
	public virtual void OnDisable ()
	{
		// A wait stopped by deactivation never clears its own flag.
		waitingRoundFinish = false;
	}
	public virtual System.Collections.IEnumerator DoWaitForEndRound ()
	{
		// waitingRoundFinish stops a second start from running a parallel wait.
		if (waitingRoundFinish) {
			yield break;
		}
		waitingRoundFinish = true;
		while (true) {
			yield return null;
			// Checked each frame after yielding: the round is over once a new ball can be thrown
			// and either no balls remain to launch or none is in play.
			if (objBallManager.CanThrowNewBall ()) {
				if (objBallManager.GetBallsToLaunch () <= 0 || objBallManager.GetBallsInGame () == 0) {
					// Si el jugador ha acabado el tablero
					DoSendMessage ();
					break;
				}
			}
		}
		waitingRoundFinish = false;
	}
	public virtual void DoSendMessage ()
	{
		if (messageTarget.Length > 0) {
			foreach (GameObject item in messageTarget) {
				item.SendMessage (message, SendMessageOptions.DontRequireReceiver);
			}
		} else {
			this.SendMessage (message, SendMessageOptions.DontRequireReceiver);
		}
	}
	public virtual void Main ()
	{
	}
}
