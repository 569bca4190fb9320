// Stand-in for the NGUI plug-in's UICheckbox: small working replacement written from its callers. Not the real plug-in.
using UnityEngine;

/// <summary>A checkbox, or a radio button when radioButtonRoot is set (checking it unchecks the other
/// checkboxes of the same root). Each change sends OnActivate(state) to its object.</summary>
public class UICheckbox : MonoBehaviour
{
	public Transform radioButtonRoot;
	[SerializeField] private bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set { Set(value); }
	}

	/// <summary>A click toggles it; a checked radio button stays checked.</summary>
	void OnClick()
	{
		if (!enabled) return;
		if (radioButtonRoot != null && mChecked) return;
		Set(!mChecked);
	}

	/// <summary>Changes the state (also the message the game sends); no change, no message.</summary>
	public void Set(bool state)
	{
		if (state == mChecked) return;
		if (state && radioButtonRoot != null)
		{
			foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (other != this && other.radioButtonRoot == radioButtonRoot) other.Set(false);
		}
		mChecked = state;
		gameObject.SendMessage("OnActivate", state, SendMessageOptions.DontRequireReceiver);
	}
}
