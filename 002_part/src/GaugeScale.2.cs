using UnityEngine;

public class GaugeScale : MonoBehaviour {

	public GameObject gauge;
	public float starterValue = 0.0f;
	public float minValueRange = 0.0f;
	public float maxValueRange = 1.0f;
	public float minOjRange = 0.0f;
	public float maxObjRange = 1.0f;

	/// <summary>
	/// Starts at -1 so the first SetValue differs and always applies a scale.
	/// </summary>
	private float value = -1.0f;

	#region MonoBehaviour Function

	void Start () {
		SetValue ( starterValue );
	}

	#endregion

	public float GetValue () {
		return value;
	}

	/// <summary>
	/// Input is clamped into the value range and mapped linearly onto x scale. With ranges 0..1 and
	/// 0..2, a value of 0.25 gives scale 0.5.
	/// </summary>
	public void SetValue ( float newValue ) {
		newValue = Mathf.Clamp ( newValue, minValueRange, maxValueRange );
		if ( gauge != null && value != newValue ) {
			// An equal min and max value range divides by zero.
			float getScale = ( maxObjRange - minOjRange ) / ( maxValueRange - minValueRange ) * ( newValue - minValueRange ) + minOjRange;
			float setScale = Mathf.Clamp ( getScale, minOjRange, maxObjRange );
			Vector3 localScale = gauge.transform.localScale;
			localScale.x = setScale;
			gauge.transform.localScale = localScale;
			value = newValue;
		}
	}
}
