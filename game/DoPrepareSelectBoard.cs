/*
 * On click, stores the frame's level and board as the current selection and loads the board
 * selection scene.
 */
using System;
using UnityEngine;

[Serializable]
public class DoPrepareSelectBoard : MonoBehaviour
{
    public FrameLevel frameLevel;

    public virtual void OnClick()
    {
        // The frame's numbers are reduced by one before storing, so level 1 is stored as 0.
        Globals.SetSelectedLevel(frameLevel.GetLevelNumber() - 1);
        Globals.SetSelectedBoard(frameLevel.GetCurrentBoard() - 1);
        Application.LoadLevel("3_BoardSelect");
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
