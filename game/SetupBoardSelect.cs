/*
 * Builds the level-select grid at Start. For each level it clones the frame prefab under the
 * FrameScroll child, laid out in columns of frameRows. It then fills the clone's FrameLevel with
 * the level number, board count, lock state and highest unlocked board. Nothing is built when no
 * object named Globals exists or no prefab is set.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SetupBoardSelect : MonoBehaviour
{
	public GameObject frameBoardSelect;
	public int frameRows;
	public float frameHeightStep;
	public float frameWidthStep;
	public SetupBoardSelect ()
	{
		frameRows = 4;
		frameHeightStep = 7;
		frameWidthStep = 23.8f;
	}
	public virtual void Start ()
	{
		if (!GameObject.Find ("Globals")) {
			return;
		}
		if (frameBoardSelect == null) {
			return;
		}
		Transform frameChapter = this.transform.Find ("FrameScroll");
		GameObject tmpNewFrame = null;
		FrameLevel tmpNewFrameLevel = null;
		for (int iLevel = 0; iLevel < Globals.GetLevelsCount (); iLevel++) {
			// The column is iLevel / frameRows and the row is iLevel % frameRows; with 4 rows,
			// level index 5 lands at (23.8, -7, 0) from FrameScroll.
			tmpNewFrame = (GameObject)Object.Instantiate (frameBoardSelect, frameChapter.transform.position + new Vector3 (frameWidthStep * Mathf.Floor (iLevel / frameRows), -frameHeightStep * (iLevel % frameRows), 0), Quaternion.identity);
			tmpNewFrameLevel = (FrameLevel)(tmpNewFrame.GetComponent (typeof(FrameLevel)));
			tmpNewFrame.transform.parent = frameChapter.transform;
			tmpNewFrameLevel.SetLevelNumber (iLevel + 1);
			tmpNewFrameLevel.maxBoards = Globals.GetLevelBoardsCount (iLevel);
			tmpNewFrameLevel.locked = !Globals.IsLevelUnlocked (iLevel);
			// Boards are scanned from the last down, stopping at the first unlocked one; with none
			// unlocked, SetCurrentBoard is not called.
			for (int iBoard = Globals.GetLevelBoardsCount (iLevel) - 1; iBoard >= 0; iBoard--) {
				if (Globals.IsBoardUnlocked (iLevel, iBoard)) {
					tmpNewFrameLevel.SetCurrentBoard (iBoard + 1);
					break;
				}
			}
		}
	}
	public virtual void Main ()
	{
	}
}
