using System;
using Boo.Lang.Runtime;
using UnityEngine;

public class SwitchLanguage : MonoBehaviour {
	
	[NonSerialized]
	static int idxLanguage = -1;

	#region Unity Methods
	
	void Start () {
		if ( Localization.instance == null || Localization.instance.languages == null ) {
			return;
		}
		
		if ( idxLanguage == -1 && Localization.instance.languages.Length > 0 ) {
			// Falls back to the first language when the current one is not in the list.
			idxLanguage = 0;
			for ( int i=0; i<Localization.instance.languages.Length; i++ ) {
				if ( Localization.instance.currentLanguage == Localization.instance.languages[i].name ) {
					idxLanguage = i;
					break;
				}
			}
		}
	}
	
	void OnClick () {
		// Clicks do nothing until Start has found a language index.
		if ( idxLanguage < 0 ) {
			return;
		}

		// Steps to the next language and wraps to the first after the last; with three languages
		// index 2 goes to 0.
		if ( idxLanguage < Localization.instance.languages.Length - 1 ) {
			idxLanguage++;
		} else {
			idxLanguage = 0;
		}
		Localization.instance.currentLanguage = Localization.instance.languages[idxLanguage].name;
	}

	#endregion
}
