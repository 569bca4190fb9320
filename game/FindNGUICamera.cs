using System.Collections;
using UnityEngine;

public class FindNGUICamera : MonoBehaviour {

	public string layerName = "NGUI";

	#region Unity's Event

	void OnEnable () {
		StartCoroutine (FindCamera ());
	}

	#endregion

	/// <summary>
	/// Polls every frame until some camera sits on the layer named by layerName; does nothing when
	/// no Button3D is on this object.
	/// </summary>
	IEnumerator FindCamera () {
		Button3D myButton = gameObject.GetComponent<Button3D> ();

		if ( myButton == null ) {
			yield break;
		}

		object[] goList = null;
		Camera getCamera = null;
		bool haveFound = false;

		while ( !haveFound ) {
			goList = FindObjectsOfType ( typeof( Camera ) );
			if ( goList != null ) {
				foreach ( object getObj in goList ) {
					getCamera = getObj as Camera;
					// Every matching camera is passed in turn, so with several on the layer the
					// last one found wins.
					if ( getCamera.gameObject.layer == LayerMask.NameToLayer ( layerName ) ) {
						myButton.SetCustomCamera ( getCamera );
						haveFound = true;
					}
				}
			}
			yield return null;
		}

	}
}
