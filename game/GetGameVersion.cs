/*
 * Writes the game version string into the Attributes_Label on the same object, on Start and again
 * each time the object is enabled.
 */
using System;
using UnityEngine;

[Serializable]
public class GetGameVersion : MonoBehaviour
{
	public virtual void Start()
	{
		GetVersion();
	}

	public virtual void OnEnable()
	{
		GetVersion();
	}

	public virtual void GetVersion()
	{
		Attributes_Label label = gameObject.GetComponent<Attributes_Label>();
		if (label != null)
		{
			label.ForceLocalize(string.Empty, new string[] { Globals.stringGameVersion });
		}
	}
}
