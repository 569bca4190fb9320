using UnityEngine;


[System.Serializable]
public class FxText : MonoBehaviour
{
	public FxTextType[] fxText;
	
	public void Start ()
	{
		// Replaces whatever array was set in the inspector with two null entries at Start.
		fxText = new FxTextType[2];
	}
}
