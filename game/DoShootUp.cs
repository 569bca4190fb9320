/*
 * Handles press and release for the cannon's upward shot. Pressing turns shoot-up mode on, hides
 * the shoot frame and power-up buttons and moves the shoot-up frame. Releasing shows them again,
 * and turns the mode off only when the pointer is still over this button's collider.
 */
using System;
using UnityEngine;

[Serializable]
public class DoShootUp : MonoBehaviour
{
    public CannonScript objCannon;
    private bool hoverState;

    public virtual void OnPress(bool pressed)
    {
        if (pressed) {
            if (objCannon != null) {
                objCannon.SetShootUpActive(true);
                objCannon.ShowFrameShoot(false);
                objCannon.MoveFrameShootUp();
                objCannon.ShowPowerUpButtons(false);
            }
        } else {
            if (objCannon != null) {
                // Releasing away from the button leaves shoot-up mode on.
                if (HasHitButtonArea()) {
                    objCannon.SetShootUpActive(false);
                }
                objCannon.ShowFrameShoot(true);
                objCannon.ShowFrameShootUp(true);
                objCannon.ShowPowerUpButtons(true);
            }
        }
        return;
    }

    public virtual void OnHover(bool isOver)
    {
        hoverState = isOver;
        return;
    }

    /// <summary>
    /// Casts a ray from the cannon's interface camera through the mouse position and is true only
    /// when the first collider hit is this object's. It reads objCannon directly, so a cannon must
    /// be assigned; OnPress calls it only inside its null check.
    /// </summary>
    public virtual bool HasHitButtonArea()
    {
        var ray = default(Ray);
        var hit = default(RaycastHit);
        var cam = objCannon.cameraInterface;
        ray = cam.ScreenPointToRay(Input.mousePosition);
        return Physics.Raycast(ray, out hit) && hit.collider == this.gameObject.collider;
    }

    public virtual void Main()
    {
        return;
    }
}
