/*
 * Builds the board-select grid for the selected level by cloning a ButtonBoard template once per
 * board and filling each clone from Globals with its lock, score, tutorial flag, rounds and
 * percent. It then scrolls a camera object to the row of the board to focus. Start picks the grid
 * size, stretches the scroll area, creates the buttons and calls RepositionScroll, which reads the
 * idxBoardToFocus set during creation.
 */
using System;
using UnityEngine;

[Serializable]
public class FrameBoardSelect : MonoBehaviour
{
	public ButtonBoard buttonBoard;
	public int boardStart;
	public int cols;
	public int rows;
	public int colsBonus;
	public int rowsBonus;
	public float width;
	public float height;
	public float gapHeight;
	public Vector3 offset;
	public GameObject objScrollSize;
	public GameObject objCameraScroll;
	/// <summary>
	/// -1 means no focus has been found yet; RepositionScroll turns it into 0.
	/// </summary>
	private int idxBoardToFocus;
	private Vector3 starterCameraPos;

	public FrameBoardSelect()
	{
		cols = 3;
		rows = 3;
		colsBonus = 3;
		rowsBonus = 3;
		width = 12f;
		height = 5f;
		gapHeight = 0.3f;
		idxBoardToFocus = -1;
	}

	public virtual void Start()
	{
		if (objCameraScroll != null)
		{
			// Kept so RepositionScroll offsets from the starting position rather than from
			// wherever the camera already is.
			starterCameraPos = objCameraScroll.transform.localPosition;
		}
		int colCount = cols;
		int rowCount = rows;
		if (!GameObject.Find("Globals") || buttonBoard == null)
		{
			return;
		}
		if (Globals.IsSelectedLevelBonus())
		{
			colCount = colsBonus;
			rowCount = rowsBonus;
		}
		if (objScrollSize != null)
		{
			// Dividing by the lossy/local ratio cancels the parent's scale, so the world height is
			// rowCount*(height+gapHeight): 3 rows at 5 + 0.3 give 15.9.
			float scaleRatio = objScrollSize.transform.lossyScale.y / objScrollSize.transform.localScale.y;
			float y = (float)rowCount * (height + gapHeight) / scaleRatio;
			Vector3 localScale = objScrollSize.transform.localScale;
			localScale.y = y;
			objScrollSize.transform.localScale = localScale;
		}
		for (int i = 0; i < rowCount; i++)
		{
			int col = 0;
			while (col < colCount)
			{
				// The board index is col + row*colCount + boardStart, so with 3 columns, row 1 col
				// 2 is board 5 plus boardStart. Creation stops at the level's board count, so the
				// last row can be partial.
				if (col + i * colCount + boardStart >= Globals.GetSelectedLevelBoardsCount())
				{
					RepositionScroll();
					return;
				}
				ButtonBoard newButtonBoard = UnityEngine.Object.Instantiate(this.buttonBoard) as ButtonBoard;
				newButtonBoard.transform.parent = base.transform;
				newButtonBoard.transform.localEulerAngles = Vector3.zero;
				if (colCount > 1)
				{
					// Columns spread evenly over width, centred on 0: width 12 with 3 columns
					// gives x = -6, 0, 6. Rows step down by 5.25, starting at -5.25.
					newButtonBoard.transform.localPosition = new Vector3(width / (float)(colCount - 1) * (float)col - width / 2f, (float)(-i) * 5.25f - 5.25f, 0f);
				}
				else
				{
					newButtonBoard.transform.localPosition = new Vector3(0f, (float)(-i) * (height + gapHeight), 0f) + offset;
				}
				newButtonBoard.SetBoardNum(col + i * colCount + boardStart);
				if (Globals.IsBoardUnlocked(Globals.GetSelectedLevel(), col + i * colCount + boardStart))
				{
					newButtonBoard.SetLocked(false);
					newButtonBoard.SetScore(Globals.GetBoardHighScore(Globals.GetSelectedLevel(), col + i * colCount + boardStart));
					newButtonBoard.SetDoLoad(true);
				}
				else
				{
					newButtonBoard.SetLocked(true);
				}
				newButtonBoard.SetTutorial(Globals.IsBoardTutorial(Globals.GetSelectedLevel(), col + i * colCount + boardStart));
				newButtonBoard.SetRounds(Globals.GetBoardLowBallsUsed(Globals.GetSelectedLevel(), col + i * colCount + boardStart), Globals.GetBoardHighBallsUsed(Globals.GetSelectedLevel(), col + i * colCount + boardStart));
				newButtonBoard.SetPercent((float)Globals.GetBoardHighPercent(Globals.GetSelectedLevel(), col + i * colCount + boardStart));
				// The first unlocked board with no score yet becomes the focus.
				if (newButtonBoard.GetScore() == 0 && !newButtonBoard.GetSetLocked() && idxBoardToFocus == -1)
				{
					idxBoardToFocus = col + i * colCount + boardStart;
				}
				col++;
			}
		}
		RepositionScroll();
	}

	public virtual void RepositionScroll()
	{
		int colCount = cols;
		float scaleRatio = 1f;
		if (idxBoardToFocus == -1)
		{
			idxBoardToFocus = 0;
		}
		if (objCameraScroll == null)
		{
			return;
		}
		if (Globals.IsSelectedLevelBonus())
		{
			colCount = colsBonus;
		}
		if (objCameraScroll != null)
		{
			scaleRatio = objCameraScroll.transform.lossyScale.y / objCameraScroll.transform.localScale.y;
		}
		// The focus row is idx/colCount in integer division: board 7 with 3 columns is row 2, so y
		// moves by -2*5.3 plus offset.y and half a gap, divided by the parent ratio.
		float y = starterCameraPos.y + (-Mathf.Floor(idxBoardToFocus / colCount) * (height + gapHeight) + offset.y + gapHeight / 2f) / scaleRatio;
		Vector3 localPosition = objCameraScroll.transform.localPosition;
		localPosition.y = y;
		objCameraScroll.transform.localPosition = localPosition;
	}
}
