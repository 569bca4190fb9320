/*
 * While enabled, moves a list of objects under a control found by name; when disabled, puts them
 * back and deactivates them. OnEnable restarts the DoAttach coroutine, which polls each frame
 * until a GameObject called findControlName exists and caches it as newParent. It then moves each
 * listed object under that control, recording the previous parent and, with resetPosition, the
 * previous world position. OnDisable stops the coroutine. If detachOnDisable is set, DoDetach
 * restores those parents and positions and clears the records, so the next attach records afresh.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// One entry of attachList: the object to move, whether to place it at the control's position plus
/// offset, and that offset.
/// </summary>
[System.Serializable]
public class AttachObject
{
	public GameObject control;
	public bool resetPosition;
	public Vector3 offset;
}

[System.Serializable]
public class TutorialAttachToControl : MonoBehaviour
{
	public AttachObject[] attachList;
	public string findControlName;
	public bool detachOnDisable;
	/// <summary>
	/// oldPosition and oldParent run parallel to attachList by index; they are allocated on the
	/// first attach after construction or after a detach.
	/// </summary>
	private Vector3[] oldPosition;
	private GameObject[] oldParent;
	private GameObject newParent;
	private bool alreadySavedOldParent;
	public TutorialAttachToControl ()
	{
		detachOnDisable = true;
	}
	public virtual void Start ()
	{
	}
	public virtual void OnEnable ()
	{
		StopCoroutine ("DoAttach");
		StartCoroutine ("DoAttach");
	}
	public virtual void OnDisable ()
	{
		StopCoroutine ("DoAttach");
		if (detachOnDisable) {
			DoDetach ();
			foreach (AttachObject item in attachList) {
				if (!RuntimeServices.EqualityOperator (item, null)) {
					if (item.control != null) {
						item.control.SetActiveRecursively (false);
					}
				}
			}
		}
	}
	public virtual System.Collections.IEnumerator DoAttach ()
	{
		// newParent is kept across disable and enable, so the name search only runs until it first
		// succeeds. The loop ends once the object is found or the component or its object is no
		// longer active; with an empty name it just yields each frame.
		if (newParent == null) {
			GameObject findControl = null;
			while (findControl == null && (this.enabled && this.gameObject.active)) {
				if (findControlName != string.Empty && this.enabled) {
					findControl = GameObject.Find (findControlName);
					if (findControl != null) {
						break;
					}
				}
				yield return null;
			}
			newParent = findControl;
		}
		if (newParent != null) {
			int idxControl;
			// save old parent only the first time
			if (!alreadySavedOldParent) {
				oldParent = new GameObject[attachList.Length];
				oldPosition = new Vector3[attachList.Length];
				alreadySavedOldParent = true;
			}
			// attach the indicated objects
			for (idxControl = 0; idxControl < attachList.Length; idxControl++) {
				if (attachList [idxControl].resetPosition) {
					// An object already under the control counts as attached, so repeated attaches
					// do not overwrite the saved parent.
					if (attachList [idxControl].control.transform.parent != newParent.transform) {
						oldParent [idxControl] = attachList [idxControl].control.transform.parent.gameObject;
						oldPosition [idxControl] = attachList [idxControl].control.transform.position;
						// The world position is set before reparenting; Transform.parent keeps
						// world position, so the object stays at control position plus offset.
						attachList [idxControl].control.transform.position = newParent.transform.position + attachList [idxControl].offset;
						attachList [idxControl].control.transform.parent = newParent.transform;
					}
				} else {
					if (attachList [idxControl].control.transform.parent != newParent.transform) {
						oldParent [idxControl] = attachList [idxControl].control.transform.parent.gameObject;
						attachList [idxControl].control.transform.parent = newParent.transform;
					}
				}
			}
		}
	}
	public virtual void DoDetach ()
	{
		// detach the indicated objects
		if (!RuntimeServices.EqualityOperator (oldParent, null) && oldParent.Length > 0) {
			int idxControl;
			for (idxControl = 0; idxControl < attachList.Length; idxControl++) {
				// reset the position of the objects to be restored
				if (attachList [idxControl].resetPosition) {
					// A saved parent is restored only when it still exists, the control exists,
					// and that parent differs from the current one.
					if (oldParent [idxControl] != null && attachList [idxControl].control != null && oldParent [idxControl] != attachList [idxControl].control.transform.parent) {
						attachList [idxControl].control.transform.parent = oldParent [idxControl].transform;
						attachList [idxControl].control.transform.position = oldPosition [idxControl];
					}
				} else {
					if (oldParent [idxControl] != null && attachList [idxControl].control != null && oldParent [idxControl] != attachList [idxControl].control.transform.parent) {
						attachList [idxControl].control.transform.parent = oldParent [idxControl].transform;
					}
				}
			}
			alreadySavedOldParent = false;
			oldParent = new GameObject[0];
			oldPosition = new Vector3[0];
		}
	}
	public virtual void Main ()
	{
	}
}
