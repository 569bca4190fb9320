using UnityEngine;


[System.Serializable]
public class FxText : MonoBehaviour
{
	public FxTextType[] fxText;
	
	public void Start ()
	{
		// Without an array set in the inspector, an array of two null entries is made at Start.
		if (fxText == null || fxText.Length == 0)
			fxText = new FxTextType[2];
	}
}
