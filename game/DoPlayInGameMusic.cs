using System;
using UnityEngine;

[Serializable]
public class DoPlayInGameMusic : MonoBehaviour
{
    public virtual void Start()
    {
        if (Globals.GetNumBoardMusics() != 0) {
            // Board musics start at InGame01. The board number wraps around the music count,
            // and the zero check guards the modulo.
            Globals.PlayMusic((tMusicType)((int)tMusicType.InGame01 + Globals.GetSelectedBoard() % Globals.GetNumBoardMusics()));
        }
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
