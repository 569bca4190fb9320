/*
 * Handles ball contact for one pin. Each hit is reported to the BallManager; the first hit marks
 * the pin hit, retags it "RemoveAtTheRoundEnd", updates the per-type hit counters in Globals and
 * adds that type's score to the pot, with extra effects per type. Results go to other components
 * on the same object through the OnPinFirstHit, OnPinHit, OnPinWinnerHit and OnPinGhost messages.
 * OnCollisionStay turns a hit pin into a ghost when a ball rests against it or keeps touching it.
 * Without a "GameManager" object at Start, every collision is ignored.
 */
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class FlagPinAtCollision : MonoBehaviour
{
	private float emissiveDiv = 4f;
	/// <summary>
	/// Number of consecutive stay callbacks from the same ball before a hit pin becomes a ghost.
	/// </summary>
	private int maxCollisionCount = 10;
	private int collisionCount = 0;
	private GameObject lastCollider = null;
	[System.NonSerialized]
	private static GameObject lastPin;
	private BallManager objBallManager = null;
	private ObjPin objPin = null;
	private Globals myGlobals = null;
	public void Start()
	{
		if (GameObject.Find("GameManager"))
			this.objBallManager = (BallManager)(GameObject.Find("GameManager").GetComponent("BallManager"));
		this.objPin = (ObjPin)this.gameObject.transform.GetComponent(typeof(ObjPin));
		if (GameObject.Find("Globals"))
			this.myGlobals = (Globals)(GameObject.Find("Globals").GetComponent("Globals"));
	}
	public void OnCollisionEnter(Collision collision)
	{
		if (this.objBallManager == null) return;
		if (collision.transform.CompareTag("Ball"))
		{
			int score = 0;
			bool firstHit = false;
			if (this.objPin != null)
			{
				this.objBallManager.DoPinHit(this.objPin);
				if (!this.objPin.getHit())
				{
					firstHit = true;
					this.gameObject.transform.tag = "RemoveAtTheRoundEnd";
					this.objPin.setHit(true);
				switch (this.objPin.pinType)
					{
				case tPinType.Common:
					Globals.selectedBoardHittedPins[(int)tPinType.Common]++;
					score += Globals.scoreValue[(int)tPinType.Common];
					break;
				case tPinType.Target:
					Globals.selectedBoardHittedPins[(int)tPinType.Target]++;
					score += Globals.scoreValue[(int)tPinType.Target];
					{
						// The hit that brings the Target count up to the board's Target total ends
						// the level. The early return skips OnPinFirstHit, the per-hit score and
						// the lastPin update.
						if (Globals.selectedBoardHittedPins[(int)tPinType.Target] == Globals.selectedBoardMaxPins[(int)tPinType.Target])
						{
							this.objBallManager.AddToPot(score);
							this.objBallManager.LevelDone();
							this.SendMessage("OnPinWinnerHit", new Array(new object[]
							{
								this.gameObject,
								collision.gameObject
							}), SendMessageOptions.DontRequireReceiver);
							return;
						}
					}
					break;
				case tPinType.Multiplier:
					Globals.selectedBoardHittedPins[(int)tPinType.Multiplier]++;
					score += Globals.scoreValue[(int)tPinType.Multiplier];
					{
						// Each Multiplier pin applies a factor of 2 to the round multiplier.
						this.objBallManager.AddToRoundMultiplierMult(2);
					}
					break;
				case tPinType.Special:
					Globals.selectedBoardHittedPins[(int)tPinType.Special]++;
					score += Globals.scoreValue[(int)tPinType.Special];
					{
						this.objBallManager.CollectPowerUp();
					}
					break;
				case tPinType.Bonus:
					Globals.selectedBoardHittedPins[(int)tPinType.Bonus]++;
					score += Globals.scoreValue[(int)tPinType.Bonus];
					break;
				default:
					break;
				}
				if (score != 0)
					this.objBallManager.AddToPot(score);
				this.SendMessage("OnPinFirstHit", collision, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					this.SendMessage("OnPinHit", collision, SendMessageOptions.DontRequireReceiver);
				}
				// A flat score added on every ball contact, first hit or not.
				if (Globals.scoreForEveryHit != 0)
					this.objBallManager.AddToPot(Globals.scoreForEveryHit);
				FlagPinAtCollision.lastPin = this.objPin.gameObject;
			}
		}
	}
	public void OnCollisionStay(Collision collision)
	{
		if (this.objBallManager == null) return;
		if (collision.transform.CompareTag("Ball"))
		{
			// Counting happens only on pins that have already been hit. A different ball restarts
			// the count at 0.
			if (this.transform.CompareTag("RemoveAtTheRoundEnd"))
			{
				if (this.lastCollider == collision.gameObject)
				{
					this.collisionCount++;
				}
				else
				{
					this.lastCollider = collision.gameObject;
					this.collisionCount = 0;
				}
			}
			else
			{
				this.collisionCount = 0;
				this.lastCollider = null;
			}
		}
		// After 10 consecutive stays from the same ball, the pin becomes a ghost unless its
		// collider is a trigger; the counter is then reset either way.
		if (this.collisionCount >= this.maxCollisionCount)
		{
			if (this.lastCollider != null && this.objPin != null && this.objPin.gameObject.GetComponent<Collider>().isTrigger == false)
			{
				this.objPin.setGhost();
				this.SendMessage("OnPinGhost", SendMessageOptions.DontRequireReceiver);
			}
			this.collisionCount = 0;
			this.lastCollider = null;
		}
		if (collision.transform.CompareTag("Ball") && this.transform.CompareTag("RemoveAtTheRoundEnd"))
		{
			// A relative speed below 0.1 (squared value 0.01) means the ball is resting on a hit
			// pin, so the pin becomes a ghost at once.
			if (collision.relativeVelocity.sqrMagnitude < 0.01f)
			{
				if ((this.gameObject.GetComponent<Collider>().isTrigger == false) && this.objPin != null && this.objPin.gameObject.GetComponent<Collider>().isTrigger == false)
				{
					this.objPin.setGhost();
					this.SendMessage("OnPinGhost", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	public void Main()
	{
	}
}
