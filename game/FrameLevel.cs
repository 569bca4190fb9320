/*
 * Keeps a chapter button in the level menu in step with its state: the chapter or bonus title,
 * board progress text, lock or coming-soon overlay, chapter icon, and a statistics button once the
 * chapter's last board has been won. Every setter stores its value and reruns SyncComponents. When
 * syncWithSelectedBoard is set, Update follows the level and board selected in Globals.
 * DoShowStats opens the statistics scene with this chapter selected.
 */
using System;
using UnityEngine;

[Serializable]
public class FrameLevel : MonoBehaviour
{
	/// <summary>
	/// This value is 1-based, while Globals level indices are 0-based, so Globals calls pass
	/// levelNumber - 1 and Update compares against the selection + 1.
	/// </summary>
	private int levelNumber;
	public int maxBoards;
	public bool locked;
	public bool comingSoon;
	public bool syncWithSelectedBoard;
	public Material[] iconMaterial;
	public bool useIcon;
	public Vector3 posIconWin;
	public GameObject objBackIcon;
	public GameObject objCmdStats;
	public GameObject objStatsRibbon;
	public GameObject objStatsMedal;
	public Attributes_Label objTextLevel;
	public Attributes_Label objTextBoard;
	public GameObject objLock;
	public GameObject objComingSoon;
	private int currentBoard;

	public FrameLevel()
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
		// The board syncs only when the level already matches, so after a level change the board
		// text catches up on the next frame.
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
		Button3D button3D = null;
		if (Globals.IsLevelBonus(levelNumber - 1))
		{
			objTextLevel.ForceLocalize("Label_MenuBonus", new string[] { string.Empty });
		}
		else
		{
			objTextLevel.ForceLocalize("Label_MenuChapter", new string[] { levelNumber.ToString() });
		}
		// The win count comes from the extra stats of the level's last board (index count - 1), so
		// the stats button and the icon's win position appear only once that board has been won.
		ClassBoardExtraStats classBoardExtraStats = new ClassBoardExtraStats(Globals.GetBoardExtraStats(levelNumber - 1, Globals.GetLevelBoardsCount(levelNumber - 1) - 1));
		if (objCmdStats != null)
		{
			if (classBoardExtraStats.timesWin > 0)
			{
				objCmdStats.SetActiveRecursively(true);
				if (objStatsRibbon != null)
				{
					exSprite ribbonSprite = objStatsRibbon.GetComponent<exSprite>();
					if (ribbonSprite != null && levelNumber >= 1 && levelNumber <= iconMaterial.Length)
					{
						// The ribbon takes the chapter icon colour doubled; without an icon it keeps its own.
						ribbonSprite.color = iconMaterial[levelNumber - 1].color * 2f;
						ribbonSprite.Commit();
					}
				}
			}
			else
			{
				objCmdStats.SetActiveRecursively(false);
			}
		}
		// The icon material is indexed by levelNumber - 1 and used only when that entry exists;
		// otherwise the icon is hidden.
		if (useIcon && levelNumber >= 1 && levelNumber <= iconMaterial.Length)
		{
			if (objBackIcon != null)
			{
				if (classBoardExtraStats.timesWin > 0)
				{
					objBackIcon.transform.localPosition = posIconWin;
				}
				objBackIcon.SetActiveRecursively(true);
				objBackIcon.renderer.material = iconMaterial[levelNumber - 1];
			}
		}
		else if (objBackIcon != null)
		{
			objBackIcon.SetActiveRecursively(false);
		}
		// Coming soon takes precedence over locked: it shows ?/?, disables the button and returns
		// before the lock state is applied.
		if (comingSoon)
		{
			objTextBoard.text = "?/?";
			objLock.SetActiveRecursively(false);
			button3D = (Button3D)GetComponent("Button3D");
			if (button3D != null)
			{
				button3D.enabled = false;
			}
			objComingSoon.SetActiveRecursively(true);
			return;
		}
		objComingSoon.SetActiveRecursively(false);
		if (!locked)
		{
			objTextBoard.text = string.Empty + currentBoard + "/" + maxBoards;
			objLock.SetActiveRecursively(false);
			button3D = (Button3D)GetComponent("Button3D");
			if (button3D != null)
			{
				button3D.enabled = true;
			}
		}
		else
		{
			objTextBoard.text = string.Empty + "-/" + maxBoards;
			objLock.SetActiveRecursively(true);
			button3D = (Button3D)GetComponent("Button3D");
			if (button3D != null)
			{
				button3D.enabled = false;
			}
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

	public virtual void SetLocked(bool val)
	{
		locked = val;
		SyncComponents();
	}

	public virtual void SetComingSoon(bool val)
	{
		comingSoon = val;
		SyncComponents();
	}

	public virtual void OnChangedSelectedBoard()
	{
		SyncComponents();
	}

	public virtual void DoShowStats()
	{
		// The index is clamped into 0..count-1, so a levelNumber past the last level opens the
		// last level's stats, starting from its first board.
		int val = Mathf.Clamp(levelNumber - 1, 0, Globals.GetLevelsCount() - 1);
		Globals.SetSelectedLevel(val);
		Globals.SetSelectedBoard(0);
		Application.LoadLevel("9_Statistics");
	}
}
