using UnityEngine;
using UnityScript.Lang;

public class SendMessageToCollidingTriggers : MonoBehaviour {

	public Vector3 offset = Vector3.zero;
	public float radius = 1;
	public bool debug = false;

	#region Unity Methods
	
	void Start () {
		if ( radius <= 0 ) {
			radius = 0.1f;
		}
	}

	void OnDrawGizmos () {
		if (debug) {
			transform.TransformDirection(offset);
			Gizmos.DrawWireSphere(transform.position + transform.TransformDirection(offset), radius);
		}
	}
	
	void OnGameMessage (Array paramList) {
		// The sphere centre follows the object's rotation because the offset is in local space.
		Collider[] objectInSphere = Physics.OverlapSphere (
			transform.position + transform.TransformDirection(offset),
			radius);
		foreach ( Collider obj in objectInSphere ) {
			// Excludes this object's own collider from the receivers.
			if ( obj != collider ) {
				obj.SendMessage ( "OnGameMessage", paramList, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	#endregion
}
