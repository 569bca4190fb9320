/*
 * Drives the score screen, which serves both as a pause report mid-board and as the final report
 * when the board ends. DoReport freezes Time.timeScale and shows the pause variant. DoFinalReport
 * shows the result, and when every target pin was hit it saves stats and unlocks the next board.
 * Both fill the labels through MakeScreen. Close or CloseNoUnpause hide everything, restore the
 * screen-darken setting and notify messageReceivers. prevTimeScale and prevScreenCanDarken carry
 * the values saved on open until the matching close.
 */
using System;
using UnityEngine;

[Serializable]
public class FrameFinish : MonoBehaviour
{
	public GameObject[] messageReceivers;
	public MessageBar header;
	/// <summary>
	/// Found on the GameManager object in Start. Update, DoReport, DoFinalReport and MakeScreen
	/// call it directly, so they require a GameManager with a BallManager in the scene.
	/// </summary>
	private BallManager objBallManager;
	private bool prevScreenCanDarken;
	private float prevTimeScale;
	/// <summary>
	/// Set on the frame the back key is released and acted on in a later Update, which closes the
	/// screen only while the board is unfinished.
	/// </summary>
	private bool backPressed;
	private bool isShowingScores;
	/// <summary>
	/// Keeps Close and CloseNoUnpause from running twice; cleared when the screen is shown again
	/// and at the end of PostSetShowingScores.
	/// </summary>
	private bool waitingForClose;

	public FrameFinish()
	{
		prevTimeScale = 1f;
	}

	public virtual void Start()
	{
		if (GameObject.Find("GameManager"))
		{
			objBallManager = (BallManager)GameObject.Find("GameManager").GetComponent(typeof(BallManager));
		}
		// Starts hidden, root included, until a report is requested.
		Show(false, false);
	}

	public virtual void ProcessMessage(string strMessage)
	{
		int i = 0;
		GameObject[] receivers = messageReceivers;
		for (int length = receivers.Length; i < length; i++)
		{
			// Each receiver gets the message name with _FrameFinish appended, so OnShow arrives as
			// OnShow_FrameFinish; receivers without that method are skipped.
			receivers[i].SendMessage(strMessage + "_FrameFinish", SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual bool IsShowingScores()
	{
		return isShowingScores;
	}

	public virtual void Update()
	{
		// Back is ignored while another GUI screen is active.
		if ((InputRedir.GetKeyUp(KeyCode.Escape) || InputRedir.GetKeyUp(KeyCode.Menu)) && !Globals.IsActiveScreenGUI())
		{
			backPressed = true;
			return;
		}
		if (backPressed && !waitingForClose)
		{
			backPressed = false;
			if (!objBallManager.IsBoardFinished())
			{
				Close();
			}
		}
	}

	public virtual void Show(bool show, bool excludeRootObject)
	{
		int i = 0;
		Component[] componentsInChildren = transform.GetComponentsInChildren(typeof(Transform), true);
		for (int length = componentsInChildren.Length; i < length; i++)
		{
			// With excludeRootObject set, the root object keeps its state and only its descendants
			// are switched; PostSetShowingScores deactivates the root afterwards.
			if (!excludeRootObject || (excludeRootObject && componentsInChildren[i].gameObject != gameObject))
			{
				componentsInChildren[i].gameObject.SetActiveRecursively(show);
			}
		}
		if (show)
		{
			int j = 0;
			Component[] pinComponents = transform.GetComponentsInChildren(typeof(ObjPin), true);
			for (int length = pinComponents.Length; j < length; j++)
			{
				((ObjPin)pinComponents[j]).updateType();
			}
			waitingForClose = false;
		}
		// _Disabled and its children stay hidden whatever show is, even after the loop above
		// turned them on.
		Transform disabled = base.transform.Find("_Disabled");
		if (disabled != null)
		{
			disabled.gameObject.SetActiveRecursively(false);
		}
	}

	public virtual void Close()
	{
		if (!waitingForClose)
		{
			waitingForClose = true;
			// Restores the scale saved by DoReport and resets the saved value to 1, so a close
			// after a final report, which saves nothing, sets time to normal speed.
			Time.timeScale = prevTimeScale;
			prevTimeScale = 1f;
			Show(false, true);
			Globals.SetAppScreenCanDarken(prevScreenCanDarken);
			PostSetShowingScores();
		}
	}

	/// <summary>
	/// Works like Close but leaves Time.timeScale untouched, so the game stays frozen if DoReport
	/// paused it.
	/// </summary>
	public virtual void CloseNoUnpause()
	{
		if (!waitingForClose)
		{
			waitingForClose = true;
			Show(false, true);
			Globals.SetAppScreenCanDarken(prevScreenCanDarken);
			PostSetShowingScores();
		}
	}

	public virtual void PostSetShowingScores()
	{
		isShowingScores = false;
		waitingForClose = false;
		// Deactivates the whole object, root included, then sends OnClose_FrameFinish to the
		// receivers.
		gameObject.SetActiveRecursively(false);
		ProcessMessage("OnClose");
	}

	/// <summary>
	/// Acts only while the board is still running. The pause variant shows cmdBackToGame and hides
	/// the advance button, final title, record label and medal.
	/// </summary>
	public virtual void DoReport(int score, int stars)
	{
		if (!objBallManager.IsBoardFinished())
		{
			isShowingScores = true;
			ProcessMessage("OnShow");
			// Saving before zeroing lets Close put back whatever scale was in force, not just 1.
			prevTimeScale = Time.timeScale;
			Time.timeScale = 0f;
			prevScreenCanDarken = Globals.GetAppScreenCanDarken();
			Globals.SetAppScreenCanDarken(true);
			MakeScreen(score, stars);
			Transform child = base.transform.Find("cmdAdvance");
			child.gameObject.SetActiveRecursively(false);
			child = base.transform.Find("cmdBackToGame");
			child.gameObject.SetActiveRecursively(true);
			child = base.transform.Find("Labels/lblTitleFinal");
			child.gameObject.SetActiveRecursively(false);
			child = base.transform.Find("Labels/lblTotalNewRecord");
			child.gameObject.SetActiveRecursively(false);
			child = base.transform.Find("medal");
			child.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Acts only once the board is finished and, unlike DoReport, leaves the time scale alone.
	/// </summary>
	public virtual void DoFinalReport(int score, int ballsUsed, int stars)
	{
		if (objBallManager.IsBoardFinished())
		{
			isShowingScores = true;
			ProcessMessage("OnShow");
			prevScreenCanDarken = Globals.GetAppScreenCanDarken();
			Globals.SetAppScreenCanDarken(true);
			MakeScreen(score, stars);
			Transform child = null;
			child = base.transform.Find("cmdBackToGame");
			child.gameObject.SetActiveRecursively(false);
			child = base.transform.Find("cmdClose");
			child.gameObject.SetActiveRecursively(false);
			child = base.transform.Find("Labels/lblTitlePause");
			child.gameObject.SetActiveRecursively(false);
			// A win means every target pin of the board was hit, for example 5/5 targets; the
			// other pin types do not count.
			if (Globals.selectedBoardHittedPins[(int)tPinType.Target] == Globals.selectedBoardMaxPins[(int)tPinType.Target])
			{
				child = base.transform.Find("Labels/lblTotalNewRecord");
				if (Globals.IsLevelInfoInitialized() && !Globals.IsSelectedBoardTutorial())
				{
					// Compares against the stored high score before the stats below are set and
					// saved, and only for a non-tutorial board with level info loaded.
					child.gameObject.SetActiveRecursively(score > Globals.GetSelectedBoardHighScore());
				}
				else
				{
					child.gameObject.SetActiveRecursively(false);
				}
				// Saving full stats and unlocking happen only on a win; a loss still saves the
				// extra stats below.
				Globals.SetCurrentBoardStats(score, ballsUsed, stars);
				Globals.SaveCurrentBoardStats();
				Globals.SaveCurrentBoardExtraStats();
				Globals.UnlockNextBoard(false);
				child = base.transform.Find("cmdAdvance");
				child.gameObject.SetActiveRecursively(true);
				child = base.transform.Find("medal");
				child.gameObject.SetActiveRecursively(true);
			}
			else
			{
				child = base.transform.Find("Labels/lblTotalNewRecord");
				child.gameObject.SetActiveRecursively(false);
				child = base.transform.Find("cmdAdvance");
				child.gameObject.SetActiveRecursively(false);
				child = base.transform.Find("medal");
				child.gameObject.SetActiveRecursively(false);
				Globals.SaveCurrentBoardExtraStats();
			}
			if (header != null)
			{
				header.SetCycle(header.currentCycle);
			}
		}
	}

	public virtual void MakeScreen(int score, int stars)
	{
		Attributes_Label label = null;
		int i = 0;
		Component[] componentsInChildren = transform.GetComponentsInChildren(typeof(Transform), true);
		int length;
		for (length = componentsInChildren.Length; i < length; i++)
		{
			componentsInChildren[i].gameObject.SetActiveRecursively(true);
			if (componentsInChildren[i].gameObject.name == "txtTarget")
			{
				label = (Attributes_Label)componentsInChildren[i].gameObject.GetComponent(typeof(Attributes_Label));
				// Each pin label reads hit/max for its type, so 3 of 4 targets hit gives 3/4.
				label.text = string.Empty + Globals.selectedBoardHittedPins[(int)tPinType.Target] + "/" + Globals.selectedBoardMaxPins[(int)tPinType.Target];
				continue;
			}
			if (componentsInChildren[i].gameObject.name == "txtMult")
			{
				label = (Attributes_Label)componentsInChildren[i].gameObject.GetComponent(typeof(Attributes_Label));
				label.text = string.Empty + Globals.selectedBoardHittedPins[(int)tPinType.Multiplier] + "/" + Globals.selectedBoardMaxPins[(int)tPinType.Multiplier];
				continue;
			}
			if (componentsInChildren[i].gameObject.name == "txtBonus")
			{
				label = (Attributes_Label)componentsInChildren[i].gameObject.GetComponent(typeof(Attributes_Label));
				label.text = string.Empty + Globals.selectedBoardHittedPins[(int)tPinType.Bonus] + "/" + Globals.selectedBoardMaxPins[(int)tPinType.Bonus];
				continue;
			}
			if (componentsInChildren[i].gameObject.name == "txtSpecial")
			{
				label = (Attributes_Label)componentsInChildren[i].gameObject.GetComponent(typeof(Attributes_Label));
				label.text = string.Empty + Globals.selectedBoardHittedPins[(int)tPinType.Special] + "/" + Globals.selectedBoardMaxPins[(int)tPinType.Special];
				continue;
			}
			if (componentsInChildren[i].gameObject.name == "txtCommon")
			{
				label = (Attributes_Label)componentsInChildren[i].gameObject.GetComponent(typeof(Attributes_Label));
				label.text = string.Empty + Globals.selectedBoardHittedPins[(int)tPinType.Common] + "/" + Globals.selectedBoardMaxPins[(int)tPinType.Common];
				continue;
			}
			if (componentsInChildren[i].gameObject.name == "txtRemainBalls")
			{
				label = (Attributes_Label)componentsInChildren[i].gameObject.GetComponent(typeof(Attributes_Label));
				label.text = string.Empty + objBallManager.GetRemainBallsScore();
				continue;
			}
			if (componentsInChildren[i].gameObject.name == "txtEndPot")
			{
				label = (Attributes_Label)componentsInChildren[i].gameObject.GetComponent(typeof(Attributes_Label));
				label.text = string.Empty + objBallManager.GetEndPot();
				continue;
			}
			if (componentsInChildren[i].gameObject.name == "txtTotal")
			{
				label = (Attributes_Label)componentsInChildren[i].gameObject.GetComponent(typeof(Attributes_Label));
				label.text = string.Empty + score;
				continue;
			}
			if (componentsInChildren[i].gameObject.name == "txtTotalPercent")
			{
				// The percent is all hit pins over the sum of the five max counts: 30 hits of 40
				// pins gives 75.0%, with one decimal.
				float totalPins = (float)Globals.selectedBoardMaxPins[(int)tPinType.Target] + (float)Globals.selectedBoardMaxPins[(int)tPinType.Multiplier] + (float)Globals.selectedBoardMaxPins[(int)tPinType.Bonus] + (float)Globals.selectedBoardMaxPins[(int)tPinType.Special] + (float)Globals.selectedBoardMaxPins[(int)tPinType.Common];
				float percent = (float)objBallManager.HittedPins() / totalPins * 100f;
				label = (Attributes_Label)componentsInChildren[i].gameObject.GetComponent(typeof(Attributes_Label));
				label.text = percent.ToString("F1") + "%";
			}
		}
		int j = 0;
		Component[] pinComponents = transform.GetComponentsInChildren(typeof(ObjPin), true);
		for (length = pinComponents.Length; j < length; j++)
		{
			((ObjPin)pinComponents[j]).updateType();
		}
		// The activation pass above turned _Disabled on too, so it is hidden again last.
		Transform disabled = base.transform.Find("_Disabled");
		if (disabled != null)
		{
			disabled.gameObject.SetActiveRecursively(false);
		}
	}
}
