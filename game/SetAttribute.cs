using UnityEngine;
using System;
using System.Globalization;

[System.Serializable]
public class SetAttribute : MonoBehaviour {
	
	public GameObject	target;		// reference to the object to be set
	public string		atributeName;
	
	private string		value;

	// set the string of the current saved element
	public virtual void SetValue(string newValue) {
		value = newValue;
		SyncValue();
	}
	
	// save the string value from integer
	public virtual void SetValue(int newValue) {
		// Invariant culture keeps the stored text the same on every device locale, e.g. 1.5 stays
		// "1.5".
		value = Convert.ToString(newValue, CultureInfo.InvariantCulture);
		SyncValue();
	}

	// save the string value from double
	public virtual void SetValue(double newValue) {
		value = Convert.ToString(newValue, CultureInfo.InvariantCulture);
		SyncValue();
	}

	// get the string value
	public virtual string GetValueStr() {
		return value;
	}

	// get the integer of the value
	public virtual int GetValueInt() {
		// Parsed as a 64-bit integer and then cast down, so values beyond the int range wrap.
		return (int) Convert.ToInt64(value);
	}

	// get double of the value
	public virtual double GetValueDouble() {
		return Convert.ToDouble(value, CultureInfo.InvariantCulture);
	}
	
	public virtual void SyncValue() {
		target.SendMessage(atributeName, value, SendMessageOptions.DontRequireReceiver);
	}
}
