using System;
using UnityEngine;

[Serializable]
public class DoSelectBoardAndLevel : MonoBehaviour
{
    public int boardNum;
    public bool doLoad = false;

    public virtual void OnClick()
    {
        // The unlock check applies to the board selected before this click, not to boardNum.
        if (Globals.IsSelectedBoardUnlocked()) {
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
