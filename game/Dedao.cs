/*
 * Moves this object to follow the mouse pointer in world space at a fixed z, and shows
 * fingerTarget only while Fire1 is held. It does nothing while a level loads, before play is
 * ready, while a GUI screen is up or while scores show.
 */
using UnityEngine;

[System.Serializable]
public class Dedao : MonoBehaviour
{
	public double zOffzet = -5.0;
    public GameObject fingerTarget;
    public BallManager objBallManager;

	public virtual void OFF_Update ()
	{
		// Update the position of the ball if needed
		if (Application.isLoadingLevel)
			return;

		if (false == Globals.IsReadyToPlay () || Globals.IsActiveScreenGUI () || true == objBallManager.IsShowingScores ())
			return;

		Vector3 hitPointVec = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		hitPointVec.z = (float) zOffzet;

		// Update the position of the forearm
		gameObject.transform.localPosition = hitPointVec;

        if (Input.GetButtonDown("Fire1") && null != fingerTarget)
            fingerTarget.active = true;
        if (Input.GetButtonUp("Fire1") && null != fingerTarget)
            fingerTarget.active = false;

	}
}
