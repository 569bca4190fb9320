/*
 * Keeps one object from the cue array active and drives the prize labels under it: multiplier
 * text, on/off colours, timed blinking and the final-prize swap. Start launches CallSetCue, which
 * polls every frame until the BallManager on "GameManager" is found, then selects a cue. SetCue
 * caches the BottomTriggers and prize transforms that UpdateMultiplier, PrizesOnOff,
 * ShowFinalPrize and PrizeBlink all read, so it must succeed before any of those are called. A
 * static instance set in Awake and cleared in OnDestroy exposes the component through GetInstance.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class CueManager : MonoBehaviour
{
	public GameObject[] cue;
	/// <summary>
	/// -1 means no cue is selected yet; CallSetCue treats it as index 0.
	/// </summary>
	public int cueIndex = -1;
	public Color colorOn = Color.white;
	public Color colorOff = Color.grey;
	/// <summary>
	/// Seconds between colour toggles while a prize blinks.
	/// </summary>
	public float blinkInterval = 0.1f;
	private Transform bottomTriggers;
	private Transform bottomPrizes;
	[System.NonSerialized]
	private static CueManager myInstance;
	private BallManager objBallManager;
	public void Awake()
	{
		CueManager.myInstance = this;
	}
	public void OnDestroy()
	{
		CueManager.myInstance = null;
	}
	public void Start()
	{
		this.StartCoroutine(this.CallSetCue());
	}
	public IEnumerator CallSetCue()
	{
		while (true)
		{
			if (this.objBallManager == null && GameObject.Find("GameManager"))
			{
				this.objBallManager = GameObject.Find("GameManager").GetComponent<BallManager>();
			}
                        //After BallManager is found we can call SetCue
			if (this.objBallManager != null && !object.ReferenceEquals(this.cue, null) && this.cue.Length > 0)
			{
			  	// A negative index is clamped to 0. SetCue then stores that index, so cueIndex is
			  	// no longer -1 and the loop ends on the first pass where the BallManager and a
			  	// non-empty cue array are both present.
			  	int myIndex = this.cueIndex;
			  	if (myIndex < 0)
			   	 myIndex = 0;
			  	this.SetCue(myIndex);
			  	if (this.cueIndex != -1)
			   		 break;
			}
			yield return null;
		}
	}
	public static CueManager GetInstance()
	{
		return CueManager.myInstance;
	}
	public void SetCue(int index)
	{
		// An empty or missing cue array resets the selection to none.
		if (this.cue == null || this.cue.Length == 0)
		{
			this.cueIndex = -1;
		}
		else
		{
			int i = 0;
			GameObject[] cues = this.cue;
			// Every cue is switched off first so that at most one stays active. An out-of-range
			// index leaves all of them off and cueIndex unchanged.
			for (int count = cues.Length; i < count; i++)
			{
				GameObject cueObject = cues[i];
				cueObject.SetActiveRecursively(false);
			}
			if (index >= 0 && index < this.cue.Length)
			{
				this.cue[index].SetActiveRecursively(true);
				// These transforms are cached before the calls below, which read them.
				this.bottomTriggers = this.cue[index].transform.Find("BottomTriggers");
				this.bottomPrizes = this.cue[index].transform.Find("Marcadores/BottomPrizes/Prizes");
				this.PrizesOnOff(this.objBallManager != null && this.objBallManager.IsActivatedPoolPoints());
				this.ShowFinalPrize(false);
				if (this.objBallManager != null)
				{
					this.UpdateMultiplier(this.objBallManager.GetRoundMultiplier());
				}
				this.cueIndex = index;
			}
		}
	}
	public void UpdateMultiplier(int multiplier)
	{
		Attributes_Label label = null;
		BottomTrigger trigger = null;
		// Fills labels Text_01..Text_05 from triggers BottomTrigger01..BottomTrigger05. "00"
		// zero-pads the number, so 1 becomes "01". Example: a trigger pot multiplier of 3 and a
		// round multiplier of 2 give "x6".
		for (int i = 1; i <= 5; i++)
		{
			label = (Attributes_Label)(this.bottomPrizes.Find("Text_" + i.ToString("00")).GetComponent(typeof(Attributes_Label)));
			trigger = (BottomTrigger)(this.bottomTriggers.Find("BottomTrigger" + i.ToString("00")).GetComponent(typeof(BottomTrigger)));
			label.text = "x" + (Globals.GetPotMultiplier(trigger.type) * multiplier);
		}
	}
	public void PrizeBlink(int idxPrize)
	{
		// The coroutine is started by name so that StopCoroutine("PrizeBlinkUpdate") in
		// PrizesOnOff can cancel it. The packed arguments are the prize index, the blink interval
		// and a total duration of 2 seconds.
		this.StartCoroutine("PrizeBlinkUpdate", new Array(new object[]
		{
			idxPrize,
			this.blinkInterval,
			2f
		}));
	}
	public IEnumerator PrizeBlinkUpdate(Array objList)
	{
		bool colorState = true;
		int idxPrize = UnityBuiltins.parseInt(objList[0].ToString());
		// Values are read back through strings because they arrive as untyped Array entries.
		float blinkTime = UnityBuiltins.parseFloat(objList[1].ToString());
		float finishTime = UnityBuiltins.parseFloat(objList[2].ToString());
		GameObject[] blinkList = this.bottomPrizes.GetComponent<PrizeTexts>().GetTextArray(idxPrize);
		// Each pass paints every label in one colour, flips the colour, then subtracts one
		// interval from the remaining time. With 0.1 and 2 that gives 20 toggles over about 2
		// seconds. A non-positive interval paints once and exits. A null list skips the loop.
		while (!(finishTime <= 0) && !object.ReferenceEquals(blinkList, null))
		{
			foreach (GameObject objBlink in blinkList)
			{
				Attributes_Label attrLabel = objBlink.GetComponent<Attributes_Label>();
				if (attrLabel != null)
					if (colorState == true)
					{
						attrLabel.color = this.colorOn;
					} 
					else
					{
						attrLabel.color = this.colorOff;
					}
			}
			colorState = !colorState;
			if (!(blinkTime <= 0))
			{
				finishTime -= blinkTime;
				yield return new WaitForSeconds(blinkTime);
			}
			else
			{
				finishTime = 0;
			}   
		}
		// Restores the steady colours that match the pool-points state.
		this.PrizesOnOff(this.objBallManager.IsActivatedPoolPoints());
	}
	public void PrizesOnOff(bool value) {
		// Stops any running blink so it cannot overwrite the colours set here.
		this.StopCoroutine("PrizeBlinkUpdate");
		TextMesh textMesh = null;
		Attributes_Label label = null;
		Transform prize = null;

		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.bottomPrizes);
		{
			// Walks the direct children of the prize transform. Children carrying a TextMesh are
			// left as they are; children carrying only an Attributes_Label get colorOn or
			// colorOff.
			while (enumerator.MoveNext())
			{
				object obj = enumerator.Current;
				prize = (obj as Transform);
				UnityRuntimeServices.Update(enumerator, obj);
				textMesh = prize.GetComponent<TextMesh>();
				label = prize.GetComponent<Attributes_Label>();
				if (textMesh != null)
				{
				}
				else if (label != null)
				{
					if (value)
					{
						label.color = this.colorOn;
					}
					else
					{
						label.color = this.colorOff;
					}
				}
			}
		}
	}
	public void ShowFinalPrize(bool doShow)
	{
		Attributes_Label label = null;
		Transform prizeTransform = null;
		// doShow true hides Text_03A and Text_03B and shows TextPot_03 and Text_03; false does the
		// reverse. Any child that is not found is skipped.
		prizeTransform = this.bottomPrizes.Find("Text_03A");
		if (prizeTransform != null)
		{
			label = (Attributes_Label)(prizeTransform.GetComponent(typeof(Attributes_Label)));
			label.gameObject.active = !doShow;
		}
		prizeTransform = this.bottomPrizes.Find("Text_03B");
		if (prizeTransform != null)
		{
			label = (Attributes_Label)(prizeTransform.GetComponent(typeof(Attributes_Label)));
			label.gameObject.active = !doShow;
		}
		prizeTransform = this.bottomPrizes.Find("TextPot_03");
		if (prizeTransform != null)
		{
			label = (Attributes_Label)(prizeTransform.GetComponent(typeof(Attributes_Label)));
			label.gameObject.active = doShow;
		}
		prizeTransform = this.bottomPrizes.Find("Text_03");
		if (prizeTransform != null)
		{
			label = (Attributes_Label)(prizeTransform.GetComponent(typeof(Attributes_Label)));
			label.gameObject.active = doShow;
		}
	}
	public void Main()
	{
	}
}
