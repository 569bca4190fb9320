/*
 * Handles a ball entering a pot trigger. The ball may score the pot multiplier times the manager's
 * current pot, or it may earn an extra ball, and it is then either parked or removed.
 */
using UnityEngine;

[System.Serializable]
public class BottomTrigger : MonoBehaviour {
	public tPotType type;
	public LookupSendMessage messageSender = null;
	public int cueIndex = -1;

	public virtual void OnTriggerEnter(Collider other) {
		BallManager objBallManager = GameObject.Find("GameManager").GetComponent<BallManager>();
		if (other.CompareTag("Ball")) {
			int multiplier = Globals.GetPotMultiplier(type);
			bool isExtraBallPot = type == tPotType.ExtraBallPot;
			// Example: a multiplier of 3 and a current pot of 50 give a score of 150.
			int score = multiplier * objBallManager.GetCurrentPot();
			bool mustExtraBall = false;
			if (objBallManager.IsActivatedPoolPoints() || objBallManager.IsChuaRoundDecrease()) {
				if (!isExtraBallPot || (isExtraBallPot && objBallManager.IsLevelFinished())) {
					if (objBallManager.IsActivatedPoolPoints()) {
						objBallManager.AddEndPot(score);
						objBallManager.AddToScore(score);
						messageSender.SendMessage(new UnityScript.Lang.Array(new object[] { type, gameObject, cueIndex }));
					}
				} else {
					objBallManager.ExtraBall(other.gameObject);
					mustExtraBall = true;
				}
				CueManager.GetInstance().PrizeBlink(cueIndex);
			}
            // Every Ball that enters ends here. It sleeps only when the extra-ball branch ran, and
            // otherwise it is killed, even when no score was added.
            if (mustExtraBall)
                other.gameObject.rigidbody.Sleep();
            else
                objBallManager.KillBall(other.gameObject);
		}
	}
}
