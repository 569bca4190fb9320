/*
 * Shows the chapter or bonus title and the current/max board text for a level. Each setter
 * refreshes it, and with syncWithSelectedBoard set, Update follows the level and board selected in
 * Globals.
 */
using System;
using UnityEngine;

[Serializable]
public class FrameLevelInfo : MonoBehaviour
{
	private int levelNumber;
	public int maxBoards;
	public bool syncWithSelectedBoard;
	public Attributes_Label objTextLevel;
	public Attributes_Label objTextBoard;
	private int currentBoard;

	public FrameLevelInfo()
	{
		levelNumber = 1;
		maxBoards = 1;
		currentBoard = 1;
	}

	public virtual void Start()
	{
		SyncComponents();
	}

	public virtual void Update()
	{
		if (levelNumber == Globals.GetSelectedLevel() + 1 && currentBoard != Globals.GetSelectedBoard() + 1 && syncWithSelectedBoard)
		{
			SetCurrentBoard(Globals.GetSelectedBoard() + 1);
		}
		if (levelNumber != Globals.GetSelectedLevel() + 1 && syncWithSelectedBoard)
		{
			SetLevelNumber(Globals.GetSelectedLevel() + 1);
		}
	}

	public virtual void SyncComponents()
	{
		// Nothing is written until level info is loaded; a skipped refresh happens only when a
		// setter, OnChangedSelectedBoard or an Update change runs again.
		if (!Globals.IsLevelInfoInitialized())
		{
			return;
		}
		if (Globals.IsLevelBonus(levelNumber - 1))
		{
			if (objTextLevel != null)
			{
				objTextLevel.ForceLocalize("Label_MenuBonus", new string[] { string.Empty });
			}
		}
		else if (objTextLevel != null)
		{
			objTextLevel.ForceLocalize("Label_MenuChapterFooter", new string[] { levelNumber.ToString() });
		}
		if (objTextBoard != null)
		{
			// Reads current/max, for example 3/10; currentBoard is 1-based, like levelNumber.
			objTextBoard.text = string.Empty + currentBoard + "/" + maxBoards;
		}
	}

	public virtual void SetCurrentBoard(int val)
	{
		currentBoard = val;
		SyncComponents();
	}

	public virtual int GetCurrentBoard()
	{
		return currentBoard;
	}

	public virtual void SetLevelNumber(int val)
	{
		levelNumber = val;
		SyncComponents();
	}

	public virtual int GetLevelNumber()
	{
		return levelNumber;
	}

	public virtual void OnChangedSelectedBoard()
	{
		SyncComponents();
	}
}
