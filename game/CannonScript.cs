/*
 * Aims and fires balls from a cannon, driven each frame by pointer input. LateUpdate skips work
 * while a level loads, the game is not ready, a GUI screen or the scores are showing, or the
 * camera is at another size. Otherwise it dispatches by cannonType to one of three handlers.
 * LookTo opens the shoot frames and power-up buttons through iTween once a new ball is allowed,
 * keeps a preview running, turns the cannon after the pointer and fires through Shoot. The
 * top-slide handlers slide the cannon sideways instead, and the magnetic one holds the ball on a
 * spring joint until release.
 */
using UnityEngine;

[System.Serializable]
public class CannonScript : MonoBehaviour {
	public Camera mainCamera = null;
	public Camera cameraInterface = null;
	public Collider colliderArea = null;
	public tCannonType cannonType;
	public bool extendedPreview = false;
	public bool kineticBall = false;
	public double frameMoveScale = 1.0f;
	public Transform frameShoot = null;
	public double frameShootYShow = -2.0f;
	public double frameShootYHide = -9.0f;
	public Transform frameShootUp = null;
	public double frameShootUpYShow;
	public double frameShootUpYHide = 9.0f;
	public double frameShootUpYPressed = 2.0f;
	public Transform framePowerUps = null;
	public double framePowerUpsLeftXShow = -7.2f;
	public double framePowerUpsLeftXHide = -20;
	public double framePowerUpsRightXShow = 7.7f;
	public double framePowerUpsRightXHide = 20;
	public string frameEaseShow = "easeOutExpo";
	public string frameEaseHide = "easeOutExpo";
	public float clampIncrementalX = 1.0f;

	private Vector3 lookAt;
	private double forceThrow = 0;
	private SpringJoint joint = null;
	private BallManager objBallManager = null;
	private GameObject objBall = null;
	/// <summary>
	/// Set when a shot is armed and cleared by Shoot or by a release. The aiming and firing
	/// branches all require it.
	/// </summary>
	private bool canThrow;
	/// <summary>
	/// Screen offset between the press point and the last aim point, so incremental aiming follows
	/// the drag instead of jumping to the pointer.
	/// </summary>
	private Vector3 incrementalMouseOffset = new Vector3(0, 0, 0);
	private Vector3 prevMousePosition;
	/// <summary>
	/// Aim point in screen pixels used by incremental movement. It starts at the horizontal centre
	/// of the screen.
	/// </summary>
	private Vector3 lastIncremental = new Vector3(Screen.width / 2, 0, 0);
	private bool resetIncrement;
	/// <summary>
	/// Total angle already applied to the transform, in degrees. Rotations are applied as
	/// differences from it, so it must stay in step with the real rotation.
	/// </summary>
	private float prevAngle;
	/// <summary>
	/// Edge flag that Shoot clears. Because of it, only the first frame in which a new ball is
	/// allowed opens the frames.
	/// </summary>
	private bool prevCanThrowNewBall;
	/// <summary>
	/// Guard against overlapping runs of ProcessCameraLookTo. Every exit after it is set clears it
	/// again.
	/// </summary>
	private bool isProcessingCameraLookTo;
	private bool isPowerUpShow;
	/// <summary>
	/// These cached visibility requests let each Show method return early when asked for the state
	/// it already recorded, so tweens are not restarted every frame.
	/// </summary>
	private bool lastShowFrameShoot;
	private bool lastShowFrameShootUp;
	private bool lastShowPowerUpButtons;
	private bool isShootUpActive;
	/// <summary>
	/// Makes the end-of-level hide run once. Nothing in this class clears it.
	/// </summary>
	private bool flagDisabledWhenFinished;

	public virtual void Start() {
		// The manager is looked up once. LateUpdate and the handlers use it without a null check.
		if (GameObject.Find("GameManager"))
			objBallManager = (BallManager)GameObject.Find("GameManager").GetComponent(typeof(BallManager));
		lastShowFrameShoot = false;
		lastShowFrameShootUp = false;
		lastShowPowerUpButtons = false;
		isShootUpActive = false;
	}

	public virtual void LateUpdate() {
		if (Application.isLoadingLevel) return;
		if (!Globals.IsReadyToPlay() || Globals.IsActiveScreenGUI() || objBallManager.IsShowingScores())
            return;
		// Aiming runs only while the main camera is at exactly this orthographic size.
		if (mainCamera.orthographicSize != 17.8f)
            return;
		switch (cannonType) {
			case tCannonType.LookTo: StartCoroutine("ProcessCameraLookTo"); break;
			case tCannonType.TopSlideHard: StartCoroutine("ProcessCameraTopSlideHard"); break;
			case tCannonType.TopSlideMagnetic: StartCoroutine("ProcessCameraTopSlideMacnetic"); break;
		}
	}

	/// <summary>
	/// Returns true only when the first collider hit by a ray from the interface camera through the
	/// pointer is colliderArea. Anything in front of it blocks the hit.
	/// </summary>
	public virtual bool HasHitCannonArea() {
		RaycastHit hit;
		Ray ray = cameraInterface.ScreenPointToRay(Input.mousePosition);
		return Physics.Raycast(ray, out hit) && hit.collider == colliderArea;
	}

	public virtual void ShowFrameShoot(bool show) {
		if (show == lastShowFrameShoot)
            return;
		lastShowFrameShoot = show;
		float time = 0.3f;
		// The target height is the offset times frameMoveScale plus the parent's height, e.g. -2 ×
		// 1 + 0 = -2. A show request after the level finishes still slides the frame to its hidden
		// height while recording it as shown.
		if (show && !objBallManager.IsLevelFinished())
			iTween.MoveTo(frameShoot.gameObject, iTween.Hash("time", time, "y", frameShootYShow * frameMoveScale + frameShoot.parent.position.y, "easeType", frameEaseShow, "loopType", "none", "delay", 0f));
		else
			iTween.MoveTo(frameShoot.gameObject, iTween.Hash("time", time, "y", frameShootYHide * frameMoveScale + frameShoot.parent.position.y, "easeType", frameEaseHide, "loopType", "none", "delay", 0f));
	}

	public virtual void MoveFrameShootUp() {
		// Clearing the cached state means the next ShowFrameShootUp(true) tweens the frame back
		// from its pressed height instead of returning early.
		lastShowFrameShootUp = false;
		float time = 0.3f;
		iTween.MoveTo(frameShootUp.gameObject, iTween.Hash("time", time, "y", frameShootUpYPressed * frameMoveScale + frameShootUp.parent.position.y, "easeType", "easeOutExpo", "loopType", "none", "delay", 0f));
	}

	public virtual void ShowFrameShootUp(bool show) {
		if (show == lastShowFrameShootUp)
            return;
		lastShowFrameShootUp = show;
		float time = 0.3f;
		if (show)
			iTween.MoveTo(frameShootUp.gameObject, iTween.Hash("time", time, "y", frameShootUpYShow * frameMoveScale + frameShootUp.parent.position.y, "easeType", frameEaseShow, "loopType", "none", "delay", 0f));
		else
			iTween.MoveTo(frameShootUp.gameObject, iTween.Hash("time", time, "y", frameShootUpYHide * frameMoveScale + frameShootUp.parent.position.y, "easeType", frameEaseHide, "loopType", "none", "delay", 0f));
	}

	public virtual void ShowPowerUpButtons(bool show) {
		if (show == lastShowPowerUpButtons)
            return;
		lastShowPowerUpButtons = show;
		float time = 0.3f;
		float timeHide = 0.8f;
		GameObject leftButton = null;
		GameObject rightButton = null;
		// Both buttons are found by child name under framePowerUps, so those children must exist.
		leftButton = framePowerUps.Find("cmdPwrUp01").gameObject;
		rightButton = framePowerUps.Find("cmdPwrUp02").gameObject;
		float parentPositionX = framePowerUps.parent.position.x;
		// Buttons slide in only while the manager holds a power-up. The button of an active
		// power-up stays out: left for the extended preview, right for the kinetic ball. The flag
		// is recorded even with no power-up, so another show(true) does nothing until a
		// show(false) comes first.
		if (show && objBallManager.HasPowerUp()) {
			isPowerUpShow = true;
			if (!extendedPreview)
				iTween.MoveTo(leftButton, iTween.Hash("time", time, "x", framePowerUpsLeftXShow + parentPositionX, "easeType", frameEaseShow, "loopType", "none", "delay", 0f));
			if (!kineticBall)
				iTween.MoveTo(rightButton, iTween.Hash("time", time, "x", framePowerUpsRightXShow + parentPositionX, "easeType", frameEaseShow, "loopType", "none", "delay", 0f));
		} else {
			isPowerUpShow = false;
			iTween.MoveTo(leftButton, iTween.Hash("time", timeHide, "x", framePowerUpsLeftXHide + parentPositionX, "easeType", frameEaseHide, "loopType", "none", "delay", 0f));
			iTween.MoveTo(rightButton, iTween.Hash("time", timeHide, "x", framePowerUpsRightXHide + parentPositionX, "easeType", frameEaseHide, "loopType", "none", "delay", 0f));
		}
	}

	public virtual void ProcessCameraLookTo() {
        if (isProcessingCameraLookTo)
            return;
		isProcessingCameraLookTo = true;
		if (objBallManager.CanThrowNewBall()) {
			// Runs once per allowed ball: only the first frame after Shoot reset the edge flag
			// arms canThrow and opens the frames and buttons.
			if (!prevCanThrowNewBall && !objBallManager.IsLevelFinished()) {
				prevCanThrowNewBall = true;
				canThrow = true;
				ShowFrameShoot(true);
				ShowFrameShootUp(true);
				ShowPowerUpButtons(true);
			}
			if (isPowerUpShow && !objBallManager.HasPowerUp())
				ShowPowerUpButtons(false);
			// While armed, a preview coroutine is started every frame. The normal preview shows
			// only when the extended preview is off.
			if (canThrow) {
				if (extendedPreview)
					objBallManager.ShowPreview(false);
				else
					objBallManager.ShowPreview(true);
				objBallManager.StartCoroutine_Auto(objBallManager.NewPreviewBall(gameObject, 2.0f, extendedPreview));
			}
		} else if (objBallManager.IsLevelFinished() && !flagDisabledWhenFinished) {
			// Hides the frames and buttons once, when the level has ended and no new ball is
			// allowed.
			flagDisabledWhenFinished = true;
			ShowFrameShoot(false);
			ShowFrameShootUp(false);
			ShowPowerUpButtons(false);
		}
		// Pointer input is ignored off the cannon area unless shoot-up mode is on. In that mode it
		// counts anywhere on screen.
		if (!HasHitCannonArea() && !isShootUpActive) {
			isProcessingCameraLookTo = false;
			return;
		}
		// On press the offset is measured from the last aim point, so aiming continues from where
		// it was rather than snapping to the press point.
		if (Input.GetButtonDown("Fire1") && canThrow && !isShootUpActive) {
			if (resetIncrement) {
				incrementalMouseOffset = Vector3.zero;
				resetIncrement = false;
			} else
				incrementalMouseOffset = Input.mousePosition - lastIncremental;
		}
		if (Input.GetButton("Fire1") && canThrow) {
			Vector3 mousePosition = Input.mousePosition;
			// Work is done only when the pointer moved since the last applied aim.
			if (prevMousePosition != mousePosition) {
				if (!isShootUpActive && Globals.IsIncrementalMoveEnabled()) {
					// x follows the drag, clamped to the centre ± width × clampIncrementalX. For
					// example, width 800 and clamp 1 allow -400 to 1200. y ends at mid-screen.
					lastIncremental.x = Mathf.Clamp(mousePosition.x - incrementalMouseOffset.x, -(Screen.width * clampIncrementalX) + Screen.width / 2f, (Screen.width * clampIncrementalX) + Screen.width / 2f);
					lastIncremental.y = Mathf.Clamp(mousePosition.y - incrementalMouseOffset.y, (float)Screen.height / 5.0f, Screen.height - Screen.height / 5.0f);
					lastIncremental.y = Screen.height / 2f;
					mousePosition = lastIncremental;
				} else {
					// In direct aiming, y stays at least one eleventh of the height from each
					// edge, e.g. 100 to 1000 on a 1100-pixel screen.
					if (Globals.IsIncrementalMoveEnabled()) {
						lastIncremental.x = mousePosition.x;
						lastIncremental.y = Mathf.Clamp(mousePosition.y, Screen.height / 11f, Screen.height - Screen.height / 11f);
					} else {
						lastIncremental.x = mousePosition.x;
						lastIncremental.y = Mathf.Clamp(mousePosition.y, Screen.height / 11f, Screen.height - Screen.height / 11f);
					}
					mousePosition = lastIncremental;
				}
				// Angles are measured from the top centre of the screen. The cannon's own screen
				// offset is folded below that point and acts as the zero direction.
				Vector3 centerPosition = new Vector3(Screen.width / 2, Screen.height, 0);
				Vector3 distance = mousePosition - centerPosition;
				Vector3 cannonDistance = mainCamera.WorldToScreenPoint(transform.position) - centerPosition;
				if (cannonDistance.y > 0)
					cannonDistance.y = -cannonDistance.y;
				cannonDistance.z = 0;
				// Atan covers only ±90°, so aims left of centre get 180° added. Example: an aim
				// offset of (-100, -100) gives 45° and a cannon offset of (100, -100) gives -45°.
				// The difference is 90°, plus 180° makes 270°.
				float angle = (Mathf.Atan(distance.y / distance.x) - Mathf.Atan(cannonDistance.y / cannonDistance.x)) * Mathf.Rad2Deg;
				if (distance.x < 0)
					angle += 180f;
				// Rotating by the change from prevAngle makes the total rotation equal the
				// computed angle.
				transform.Rotate(transform.up, angle - prevAngle, Space.World);
				prevAngle = angle;
				prevMousePosition = mousePosition;
			}
		}
		// In shoot-up mode the shot fires on the release of Fire1, even off the cannon area.
		if (isShootUpActive && Input.GetButtonUp("Fire1") && canThrow) {
			isShootUpActive = false;
			Shoot();
			Globals.PlaySoundGUI(tSoundGUI.ButtonShoot);
		}
		isProcessingCameraLookTo = false;
	}

	public virtual bool GetPowerupShow() {
		return isPowerUpShow;
	}

	public virtual bool GetFrameShootShow() {
		return lastShowFrameShoot;
	}

	public virtual bool IsShootUpActive() {
		return isShootUpActive;
	}

	public virtual void SetShootUpActive(bool val) {
		isShootUpActive = val;
	}

	public virtual void Shoot() {
		if (canThrow) {
			// Does nothing unless armed. It disarms and clears the edge flag, so the next allowed
			// ball opens the frames again.
			prevCanThrowNewBall = false;
			canThrow = false;
			objBallManager.ShowPreview(false);
			if (kineticBall)
				objBall = objBallManager.NewBall(gameObject, 2.0f);
			else
				objBall = objBallManager.NewBall(gameObject, 2.0f);
			GameObject[] previews = null;
			// Every object tagged BallPreview is destroyed, not only this cannon's previews.
			previews = GameObject.FindGameObjectsWithTag("BallPreview");
			for (int pos = 0; pos < previews.Length; pos += 1) {
				Destroy(previews[pos]);
			}
			ShowFrameShoot(false);
			ShowFrameShootUp(false);
			ShowPowerUpButtons(false);
			// Power-ups last one shot, so both are switched off here.
			ActivatePerfectPreview(false);
			ActivateKineticBall(false);
		}
	}

	public virtual void ActivatePerfectPreview(bool activate) {
		// Switching on happens only from off and only when ConsumePowerUp succeeds; a failed
		// consume leaves it off. Switching off costs nothing.
		if (activate && extendedPreview != activate && objBallManager.ConsumePowerUp())
			extendedPreview = activate;
		else if (!activate)
			extendedPreview = activate;
	}

	public virtual void ActivateKineticBall(bool activate) {
		// Follows the same rule as ActivatePerfectPreview. On success an extra-ball position
		// coroutine is also started and then released.
		if (activate && kineticBall != activate && objBallManager.ConsumePowerUp()) {
			kineticBall = activate;
            for (int i = 0; i < 1; i++) {
				objBallManager.StartCoroutine(objBallManager.PosExtraBall(null));
                objBallManager.ReleasePosExtraBall();
            }
		}
		else if (!activate)
			kineticBall = activate;
	}

	public virtual void ProcessCameraTopSlideHard() {
		// A press arms the throw and turns the cannon 90° about the world X axis. Holding keeps
		// its local x at the pointer's world x, and releasing spawns the ball.
		if (Input.GetButtonDown("Fire1")) {
			canThrow = true;
			gameObject.transform.rotation = Quaternion.AngleAxis(90, Vector3.right);
		}
		if (Input.GetButton("Fire1") && canThrow) {
			lookAt = mainCamera.ScreenToWorldPoint(Input.mousePosition);
			lookAt.z = 0;
			Vector3 localPosition = gameObject.transform.localPosition;
			localPosition.x = lookAt.x;
			gameObject.transform.localPosition = localPosition;
		}
		if (Input.GetButtonUp("Fire1") && canThrow) {
			canThrow = false;
			objBall = objBallManager.NewBall(gameObject, 2.0f);
		}
	}

	public virtual void ProcessCameraTopSlideMacnetic() {
		if (Input.GetButtonDown("Fire1")) {
			canThrow = true;
			gameObject.transform.rotation = Quaternion.AngleAxis(90, Vector3.right);
			// The ball is spawned on press and hung on the Magnet object's spring joint, which is
			// added if missing. An infinite break force keeps the ball attached while the cannon
			// slides.
			objBall = objBallManager.NewBall(gameObject, 0.0f);
			if (objBall != null) {
				joint = (SpringJoint)GameObject.Find("Magnet").GetComponent("SpringJoint");
				if (joint == null)
					joint = (SpringJoint)GameObject.Find("Magnet").AddComponent(typeof(SpringJoint));
				joint.anchor = new Vector3(0, 0, 1);
				joint.breakForce = Mathf.Infinity;
				joint.connectedBody = objBall.rigidbody;
			}
		}
		if (Input.GetButton("Fire1") && canThrow) {
			lookAt = mainCamera.ScreenToWorldPoint(Input.mousePosition);
			lookAt.z = 0;
			Vector3 localPosition = gameObject.transform.localPosition;
			localPosition.x = lookAt.x;
			gameObject.transform.localPosition = localPosition;
		}
		if (Input.GetButtonUp("Fire1") && canThrow) {
			canThrow = false;
			// Dropping the break force to zero lets the joint break and frees the ball.
			joint = (SpringJoint)GameObject.Find("Magnet").GetComponent("SpringJoint");
			if (joint != null)
				joint.breakForce = 0;
		}
	}

	public virtual void RotateBy(float angle) {
		// Wraps a negative result up by 360 for the range tests. Example: prevAngle 10 and a step
		// of -15 give -5, so prevAngle becomes 370 and the step is tested at 355.
		if (prevAngle + angle < 0)
			prevAngle += 360;
		// A positive step is allowed when the result is at most 80 or at least 180. A negative
		// step is allowed when it is at least 280 or at most 180. Example: 78 + 5 is refused and
		// 70 + 5 is applied.
		if ((prevAngle + angle <= 80 && angle > 0) || (prevAngle + angle - 360f >= -180 && angle > 0) || (prevAngle + angle - 360f >= -80 && angle < 0) || (prevAngle + angle <= 180 && angle < 0)) {
			Vector3 targetScreen = new Vector3();
			// The screen offset from lastIncremental to the point 10 units ahead is kept across
			// the turn, so incremental aiming resumes in the new direction.
			targetScreen = mainCamera.WorldToScreenPoint(transform.position + transform.forward * 10);
			incrementalMouseOffset = new Vector3(targetScreen.x, targetScreen.y, 0) - lastIncremental;
			prevAngle += angle;
			transform.Rotate(transform.up, angle, Space.World);
			targetScreen = mainCamera.WorldToScreenPoint(transform.position + transform.forward * 10);
			lastIncremental = new Vector3(targetScreen.x, targetScreen.y, 0) - incrementalMouseOffset;
		}
	}

	/// <summary>
	/// The value is not normalised; RotateBy can leave it above 360, e.g. 350 + 15 = 365.
	/// </summary>
	public virtual float GetAngle() {
		return prevAngle;
	}
}
