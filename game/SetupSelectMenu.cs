using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SetupSelectMenu : MonoBehaviour
{
	public GameObject framePrefab;
	public int frameRows;
	public float frameHeightStep;
	public float frameWidthStep;
	public GameObject frameScroll;
	public float frameHeightOffset;
	public SetupSelectMenu ()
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
		if (framePrefab == null) {
			return;
		}
		if (frameScroll == null) {
			return;
		}
		// offset para situar los niveles que sobran en la cabecera y no en el footer 
		float tmpPanelHeightOffset = (4 - Globals.GetLevelsCount ()) * frameHeightOffset;
		GameObject tmpNewFrame = null;
		FrameLevel tmpNewFrameLevel = null;
		for (int iLevel = 0; iLevel < Globals.GetLevelsCount (); iLevel++) {
			// instancia un nuevo tablero dentro de la capa y lo sitúa dentro de la tabla 
			tmpNewFrame = (GameObject)Object.Instantiate (framePrefab, frameScroll.transform.position + new Vector3 (frameWidthStep * Mathf.Floor (iLevel / frameRows), -frameHeightStep * (iLevel % frameRows) + tmpPanelHeightOffset, 0), Quaternion.identity);
			tmpNewFrameLevel = (FrameLevel)(tmpNewFrame.GetComponent (typeof(FrameLevel)));
			tmpNewFrame.transform.parent = frameScroll.transform;
			// indica el número de nivel y el número máximo de tableros en el mismo 
			tmpNewFrameLevel.SetLevelNumber (iLevel + 1);
			tmpNewFrameLevel.maxBoards = Globals.GetLevelBoardsCount (iLevel);
			tmpNewFrameLevel.locked = !Globals.IsLevelUnlocked (iLevel);
			tmpNewFrameLevel.comingSoon = Globals.IsLevelComingSoon (iLevel);
			// indica el número de tablero máximo disponible 
			for (int iBoard = Globals.GetLevelBoardsCount (iLevel) - 1; iBoard >= 0; iBoard--) {
				if (Globals.IsBoardUnlocked (iLevel, iBoard)) {
					tmpNewFrameLevel.SetCurrentBoard (iBoard + 1);
					break;
				}
			}
			// update components 
			tmpNewFrameLevel.SyncComponents ();
		}
	}
	public virtual void Main ()
	{
	}
}
