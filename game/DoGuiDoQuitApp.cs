/*
 * Offers Application.Quit as a method that other objects can call.
 */
using UnityEngine;

[System.Serializable]
public class DoGuiDoQuitApp : MonoBehaviour
{
	public virtual void DoQuitApp()
	{
		Application.Quit ();
	}
}
