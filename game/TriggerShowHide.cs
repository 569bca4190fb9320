using UnityEngine;

public enum ShowHideToggle {
	hide,
	show,
	toggle,
}

public class TriggerShowHide : MonoBehaviour {

	public GameObject target;
	public GameObject[] collideWith;

	public ShowHideToggle action = ShowHideToggle.toggle;

	#region MonoBehaviour Function

	void OnTriggerEnter ( Collider other ) {
		if ( !enabled ) {
			return;
		}

		GameObject getTarget = target;
		// With no target set, the trigger shows or hides its own object.
		if ( getTarget == null ) {
			getTarget = gameObject;
		}

		foreach ( GameObject obj in collideWith ) {
			// Acts once for each listed object whose collider matches, so a duplicate entry
			// applies the action again and can toggle back.
			if ( other == obj.collider ) {
				if ( action == ShowHideToggle.hide ) {
					getTarget.SetActiveRecursively( false );
				} else if ( action == ShowHideToggle.show ) {
					getTarget.SetActiveRecursively( true );
				} else if ( action == ShowHideToggle.toggle ) {
					getTarget.SetActiveRecursively( !getTarget.active );
				}
			}
		}
	}

	#endregion

}
