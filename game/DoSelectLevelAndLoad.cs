/*
 * On click, stores the frame's level and board, each reduced by one, as the selection and loads
 * the game scene at once.
 */
using System;
using UnityEngine;

[Serializable]
public class DoSelectLevelAndLoad : MonoBehaviour
{
    public FrameLevel frameLevel;

    public virtual void OnClick()
    {
        Globals.SetSelectedLevel(frameLevel.GetLevelNumber() - 1);
        Globals.SetSelectedBoard(frameLevel.GetCurrentBoard() - 1);
        Application.LoadLevel("4_2D Game");
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
