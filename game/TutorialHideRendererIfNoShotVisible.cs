/*
 * Switches the renderers of every target object on or off to match whether the cannon currently
 * shows any of the shots chosen by the check flags. Each time the component is enabled, a
 * coroutine polls every frame for an object named "Cannon", then recomputes visibility every frame
 * and writes renderer state only when it changes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialHideRendererIfNoShotVisible : MonoBehaviour {
	public GameObject[]			target;
	
	public bool					checkFineShot = false;
	public bool					checkQuickShot = false;
	public bool					checkPoweUp = false;
	
	// Use this for initialization
	void Start () {
	}

	void OnEnable() {
		StartCoroutine("CustomUpdate");
	}

	IEnumerator CustomUpdate() {
		GameObject 	objFind	= null;
		CannonScript	cannon	= null;
		
		bool			visibleMarked = false;
		bool			isShootVisible = false;

		while (cannon == null && this.enabled == true && gameObject.active == true) {
			objFind = GameObject.Find("Cannon");
			if (objFind != null) cannon = objFind.GetComponent<CannonScript>();
			yield return 0;
		}

		if (cannon != null) {
			// set initial
			isShootVisible = checkFineShot && cannon.GetFrameShootShow() || 
				(checkQuickShot && cannon.GetFrameShootShow() || checkQuickShot && cannon.IsShootUpActive() ||
				 checkPoweUp && cannon.GetPowerupShow());
			// Starting visibleMarked opposite to the computed value forces the first loop pass to
			// write the initial state to all target renderers.
			visibleMarked = !isShootVisible;
		}
		
		while (cannon != null && this.enabled == true && gameObject.active == true) {
			if (visibleMarked != isShootVisible) {
				// update visible for all renderers
				foreach (GameObject obj in target) obj.renderer.enabled = isShootVisible;
				visibleMarked = isShootVisible;
			}

			// visibility processing
			isShootVisible = checkFineShot && cannon.GetFrameShootShow() || 
				(checkQuickShot && cannon.GetFrameShootShow() || checkQuickShot && cannon.IsShootUpActive() || 
				 checkPoweUp && cannon.GetPowerupShow());
			
			yield return 0;
		}
	}
}
