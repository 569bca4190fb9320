/*
 * On click, selects this board within the level already selected. When doLoad is set, it also
 * loads the game scene; a locked board ignores the click.
 */
using System;
using UnityEngine;

[Serializable]
public class DoSelectBoardAndLevel : MonoBehaviour
{
    public int boardNum;
    public bool doLoad = false;

    public virtual void OnClick()
    {
        // Only an unlocked board of the selected level is selected.
        if (Globals.IsBoardUnlocked(Globals.GetSelectedLevel(), boardNum)) {
            Globals.SetSelectedBoard(boardNum);
            if (doLoad) {
                Application.LoadLevel("4_2D Game");
            }
        }
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
