/*
 * On click, makes the assigned cannon shoot; with no cannon assigned the click does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class DoShoot : MonoBehaviour
{
    public CannonScript objCannon;

    public virtual void OnClick()
    {
        if (objCannon != null) {
            objCannon.Shoot();
        }
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
