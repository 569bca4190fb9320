// Stand-in for the ex2D plug-in's sprites (exPlane, exSpriteBase, exSprite, exSpriteBorder, exGUIBorder): small
// working replacement written from its callers. Not the real plug-in. There is no sprite mesh here: the sprite's
// colour is shown through its object's renderer material.
using UnityEngine;

/// <summary>Base of ex2D's drawable planes.</summary>
public class exPlane : MonoBehaviour
{
}

/// <summary>A sprite with a tint colour; Commit applies a changed colour.</summary>
public class exSpriteBase : exPlane
{
	[SerializeField] private Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// <summary>Applies the colour to the object's renderer material (nothing without a renderer).</summary>
	public void Commit()
	{
		Renderer r = GetComponent<Renderer>();
		if (r != null) r.material.color = mColor;
	}
}

public class exSprite : exSpriteBase
{
}

/// <summary>A sprite drawn with a border description (exGUIBorder).</summary>
public class exSpriteBorder : exSpriteBase
{
	public exGUIBorder guiBorder;
}

/// <summary>ex2D's border description asset (which texture, which border widths): a data holder.</summary>
public class exGUIBorder : Object
{
}
