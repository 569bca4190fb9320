/*
 * Hides the cannon's shoot frames and power-up buttons while the fire button is held down on this
 * object, and shows them again on release. On a frame where the button is pressed or released, it
 * casts a ray from the chosen camera through the mouse position. It acts only when this collider
 * is hit first and the ball manager allows a new throw.
 */
using System;
using UnityEngine;

[Serializable]
public class DoShowHideShoot : MonoBehaviour
{
    public BallManager objBallManager;
    public CannonScript objCannon;
    public Camera objCamera;
    private Camera cam;
    private Ray ray;
    private RaycastHit hit;

    public virtual void Start()
    {
        // With no camera assigned, the main camera is used.
        cam = !(objCamera != null) ? Camera.main : objCamera;
        return;
    }

    public virtual void Update()
    {
        // The raycast runs only on frames where the button changes state, not on every frame it is
        // held.
        if (Input.GetButtonDown("Fire1") || Input.GetButtonUp("Fire1")) {
            ray = cam.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit) && hit.collider == this.collider) {
                if (Input.GetButtonDown("Fire1") && objBallManager.CanThrowNewBall()) {
                    objCannon.ShowFrameShoot(false);
                    objCannon.ShowFrameShootUp(false);
                    objCannon.ShowPowerUpButtons(false);
                }
                if (Input.GetButtonUp("Fire1") && objBallManager.CanThrowNewBall()) {
                    objCannon.ShowFrameShoot(true);
                    objCannon.ShowFrameShootUp(true);
                    objCannon.ShowPowerUpButtons(true);
                }
            }
        }
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
