// Stand-in for the NGUI plug-in's UISlider: small working replacement written from its callers. Not the real plug-in.
using UnityEngine;

/// <summary>A horizontal bar: sliderValue (0..1) stretches the foreground's x scale from 0 to its full width.</summary>
public class UISlider : MonoBehaviour
{
	public Transform foreground;
	[SerializeField] private float mValue = 1f;
	private bool mHaveFull;
	private float mFullX;

	void Awake()
	{
		if (foreground != null && !mHaveFull) { mFullX = foreground.localScale.x; mHaveFull = true; }
	}

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			if (foreground == null) return;
			if (!mHaveFull) { mFullX = foreground.localScale.x; mHaveFull = true; }
			Vector3 s = foreground.localScale;
			s.x = mFullX * mValue;
			foreground.localScale = s;
		}
	}
}
