/*
 * Once level loading has finished, assigns pin types to objects tagged "PinUndefined" until each
 * type reaches its quota. It records each type's pin total and a zero hit count in Globals,
 * applies optional BallManager overrides, and then removes itself. Types are filled in order
 * Target, Multiplier, Special, Bonus, then Common with a very large quota, so Common takes every
 * pin still left over. Globals marks the board's pins as unflagged in Awake and flagged only after
 * all assignments are done.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;
[System.Serializable]
public class FlagNewPins : MonoBehaviour
{
	public int maxTarget = 1;
	public int maxMultiplier = 0;
	public int maxSpecial = 0;
	public int maxBonus = 0;
	/// <summary>
	/// Values of 0 or less keep the BallManager's own setting.
	/// </summary>
	public int overrideMaxBallsAtStart = -1;
	public int overrideMaxRounds = -1;
	private bool firstRun = true;
	public void Awake()
	{
		Globals.SetSelectedBoardAllPinsFlagged(false);
	}
	public void Start()
	{
                this.StartCoroutine("CustomUpdate");
	}
	public IEnumerator CustomUpdate()
	{
		// Waits one frame at a time while a level is loading, and assigns types only once.
		while (this.firstRun)
		{
			if (this.firstRun && !Application.isLoadingLevel)
			{
				this.firstRun = false;
				this.FlagPins(this.maxTarget, tPinType.Target);
				this.FlagPins(this.maxMultiplier, tPinType.Multiplier);
				this.FlagPins(this.maxSpecial, tPinType.Special);
				this.FlagPins(this.maxBonus, tPinType.Bonus);
				this.FlagPins(100000, tPinType.Common);
			}
			yield return null;
		}
		Globals.SetSelectedBoardAllPinsFlagged(true);
		BallManager objBallManager = (BallManager)(GameObject.Find("GameManager").GetComponent("BallManager"));
		if (overrideMaxBallsAtStart > 0)
			objBallManager.maxBallsAtStart = overrideMaxBallsAtStart;
		if (overrideMaxRounds > 0)
			objBallManager.SetMaxRounds(overrideMaxRounds);
		Object.Destroy(this);
	}
	public void FlagPins(int maxPins, tPinType pinType)
	{
		GameObject[] undefinedPins = null;
		// The undefined list is a snapshot. Pins retagged "Pin" by earlier calls are counted as
		// existing instead.
		undefinedPins = GameObject.FindGameObjectsWithTag("PinUndefined");
		if (maxPins <= 0)
			return;
		int flagged = 0;
		GameObject pinObject = null;
		ObjPin objPin = null;
		int existing = 0;

		GameObject[] pins = null;
		pins = GameObject.FindGameObjectsWithTag("Pin");
		int randomIndex;
		IEnumerator enumerator = pins.GetEnumerator();
		while (enumerator.MoveNext()) {
			pinObject = (GameObject) enumerator.Current;
			objPin = (ObjPin) pinObject.GetComponent(typeof(ObjPin));
			if (objPin != null && objPin.pinType == pinType) // pin may lack ObjPin script
				existing++;
		}
		// Case one: more pins of this type than the quota, so the existing count becomes the
		// total. Case two: the remaining need is at least the number of undefined pins, so every
		// undefined pin is converted. Example: quota 100000, 0 existing, 40 undefined gives a
		// total of 40. Case three: random picks fill the gap. Example: quota 3, 1 existing, 10
		// undefined converts 2 pins.
		if (existing > maxPins)
		{
			Globals.selectedBoardMaxPins[(int) pinType] = existing;
			Globals.selectedBoardHittedPins[(int) pinType] = 0;
			Debug.LogWarning("Board: " + (Globals.GetSelectedLevel() + 1) + ":" + (Globals.GetSelectedBoard() + 1) + " - Existem mais pinos do tipo '" + pinType + "' no tabuleiro, que o estipulado em FlagNewPins!!");
		}
		else if (maxPins - existing >= undefinedPins.Length)
		{
			maxPins = undefinedPins.Length;
			enumerator = undefinedPins.GetEnumerator();
			while (enumerator.MoveNext())
			{
				pinObject = (GameObject) enumerator.Current;
				objPin = (ObjPin) pinObject.GetComponent(typeof(ObjPin));
				objPin.pinType = pinType;
				pinObject.tag = "Pin";
			}
			Globals.selectedBoardMaxPins[(int) pinType] = maxPins + existing;
			Globals.selectedBoardHittedPins[(int) pinType] = 0;
		}
		else
		{
			Globals.selectedBoardMaxPins[(int) pinType] = maxPins;
			Globals.selectedBoardHittedPins[(int) pinType] = 0;
			while (flagged < maxPins - existing)
			{
				randomIndex = Random.Range(0, undefinedPins.Length);
				pinObject = undefinedPins[randomIndex];
				objPin = (ObjPin) pinObject.GetComponent(typeof(ObjPin));
				// Because the snapshot may contain pins already converted in this loop, only pins
				// still Undefined are counted as flagged.
				if (objPin.pinType == tPinType.Undefined)
				{
					objPin.pinType = pinType;
					pinObject.tag = "Pin";
					flagged++;
				}
			}
		}
	}
	public void Main()
	{
	}
}
