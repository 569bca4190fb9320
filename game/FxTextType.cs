/*
 * Serializable animation settings for a floating text. The Use wrappers pair a value with a useIt
 * flag, and some also carry isRelative, so each setting can be marked on or off in the inspector.
 * FxTextType groups the text and its total time with position, colour, scale and alpha parts, and
 * each part has a delay and a time that defaults to 1.
 */
using UnityEngine;

[System.Serializable]
public class UseVector3 
{
	//..attribs
	public bool useIt;
	public bool isRelative;
	public Vector3 value;
}
//..end UseVector3 class

[System.Serializable]
public class UseColor
{
	//..attribs
	public bool useIt;
	public Color value;
	
	public UseColor () { }
}
//..end UseColor class

[System.Serializable]
public class UseFloat
{
	//..attribs
	public bool useIt;
	public bool isRelative;
	public float value;
	
	/// <summary>
	/// Because this is the only constructor, UseFloat has no parameterless constructor; cAlpha
	/// supplies 1 for both of its alpha ends.
	/// </summary>
	public UseFloat (float val) 
	{
		value = val;
	}
}
//..end UseFloat class


//..class for floating text with scale and alpha
[System.Serializable]
public class FxTextType 
{	
	public string text; 
	public float totalTime = 1f;
	
	public cPosition position;
	public cColor color;
	public cScale scale;
	public cAlpha alpha;

	//..parts for fx text animation
	[System.Serializable]
	public class cPosition
	{
		public float delay;
		public float time = 1;
		public UseVector3 startPos;
		public UseVector3 endPos;
	}

	[System.Serializable]
	public class cColor
	{
		public float delay;
		public float time = 1; 
		public UseColor startColor;
		public UseColor finalColor;
	}

	[System.Serializable]
	public class cScale
	{
		public float delay;
		public float time = 1; 
		/// <summary>
		/// Both ends default to (1, 1, 1), so an untouched cScale leaves the size unchanged.
		/// </summary>
		public Vector3 startScale = new Vector3 (1, 1, 1);
		public Vector3 finalScale = new Vector3 (1, 1, 1);
	}

	[System.Serializable]
	public class cAlpha
	{
		public float delay;
		public float time = 1;
		public UseFloat startAlpha = new UseFloat (1);
		public UseFloat finalAlpha = new UseFloat (1);
	}

}
//..end FxTextType class
