/*
 * On click, turns on the cannon's kinetic ball power-up; with no cannon assigned the click does
 * nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class DoPowerUpKineticBall : MonoBehaviour
{
    public CannonScript objCannon;

    public virtual void OnClick()
    {
        if (objCannon != null) {
            objCannon.ActivateKineticBall(true);
        }
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
