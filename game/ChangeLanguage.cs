using System;
using UnityEngine;

public class ChangeLanguage : MonoBehaviour {

	public String language;
	public bool forceChange = false;

	#region Unity Methods
	
	/// <summary>
	/// With forceChange set, the language is applied as soon as the scene starts instead of waiting
	/// for a click.
	/// </summary>
	void Start () {
		if (forceChange) {
			if (Localization.instance != null) {
				Localization.instance.currentLanguage = language;
			} else {
				print ( "Localization Not Started" );
			}
		}
	}
	
	void OnClick () {
		if ( Localization.instance != null ) {
			Localization.instance.currentLanguage = language;
		} else {
			print ( "Localization Click Fail" );
		}
	}

	#endregion
}
