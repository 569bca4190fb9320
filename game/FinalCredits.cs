/*
 * Shows a set of credit objects one at a time by moving the shown one to x = 0 and parking the
 * rest at x = 100, with music chosen by whether Globals is at the end credits. Outside the end
 * credits, DoShowNextCredit steps from entry 1 on an Invoke timer. At the end credits,
 * CustomUpdate restarts the ShowCredits coroutine each time it finishes, and isPlayingCredits
 * keeps runs from overlapping.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FinalCredits : MonoBehaviour
{
	public GameObject[] credits;
	public float autoPlayCreditsTime;
	public GameObject touchToContinue;
	private bool isPlayingCredits;
	private bool firstLoopDone;
	private float timeCreditsFrame;
	private int currentCredit;

	public FinalCredits()
	{
		autoPlayCreditsTime = 3f;
		timeCreditsFrame = 3f;
	}

	public virtual void Start()
	{
		if (touchToContinue != null)
		{
			touchToContinue.SetActiveRecursively(false);
		}
		if (!Globals.IsEndCredits())
		{
			Globals.PlayMusic(tMusicType.Credits);
			if (touchToContinue != null)
			{
				touchToContinue.SetActiveRecursively(true);
			}
			Invoke("DoShowNextCredit", 0f);
		}
		else
		{
			Globals.PlayMusic(tMusicType.GameOver);
			StartCoroutine("CustomUpdate");
		}
	}

	public virtual IEnumerator CustomUpdate()
	{
		while (true)
		{
			yield return null;
			if (!isPlayingCredits)
			{
				StartCoroutine_Auto(ShowCredits());
			}
		}
	}

	public virtual void DoShowNextCredit()
	{
		if (isPlayingCredits)
		{
			return;
		}
		// Wraps past the last entry back to 1, not 0: with four credits the order is 1, 2, 3, 1.
		// Entry 0 is shown only by the end-credits run of ShowCredits.
		if (currentCredit + 1 < credits.Length)
		{
			currentCredit++;
		}
		else
		{
			currentCredit = 1;
		}
		if (currentCredit < 1)
		{
			currentCredit = 1;
		}
		for (int i = 0; i < credits.Length; i++)
		{
			Vector3 position = credits[i].transform.position;
			position.x = 100f;
			credits[i].transform.position = position;
		}
		Vector3 shownPosition = credits[currentCredit].transform.position;
		shownPosition.x = 0f;
		credits[currentCredit].transform.position = shownPosition;
		if (autoPlayCreditsTime > 0f)
		{
			// Cancelling first leaves one pending call, so an extra call does not start a second
			// timer.
			CancelInvoke();
			Invoke("DoShowNextCredit", autoPlayCreditsTime);
		}
	}

	public virtual IEnumerator ShowCredits()
	{
		int starterCredits = 0;
		isPlayingCredits = true;
		if (!Globals.IsEndCredits())
		{
			if (touchToContinue != null)
			{
				touchToContinue.SetActiveRecursively(true);
			}
			starterCredits = 1;
		}
		else
		{
			// Clearing the flag makes the next loop started by CustomUpdate begin at entry 1 and
			// show touchToContinue.
			Globals.SetEndCredits(false);
		}
		GameObject credit = null;
		int idx = starterCredits;
		while (idx < credits.Length)
		{
			credit = credits[idx];
			currentCredit = idx;
			Vector3 position = credit.transform.position;
			position.x = 0f;
			credit.transform.position = position;
			yield return new WaitForSeconds(timeCreditsFrame);
			Vector3 hiddenPosition = credit.transform.position;
			hiddenPosition.x = 100f;
			credit.transform.position = hiddenPosition;
			idx++;
		}
		isPlayingCredits = false;
		if (!firstLoopDone)
		{
			if (touchToContinue != null)
			{
				touchToContinue.SetActiveRecursively(true);
			}
			firstLoopDone = true;
		}
	}
}
