/*
 * On click, turns on the cannon's perfect preview power-up; with no cannon assigned the click does
 * nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class DoPowerUpPerfectPreview : MonoBehaviour
{
    public CannonScript objCannon;

    public virtual void OnClick()
    {
        if (objCannon != null) {
            objCannon.ActivatePerfectPreview(true);
        }
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
