// Stand-in for the NGUI plug-in's UITable: small working replacement written from its callers. Not the real plug-in.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its children out in a grid of <c>columns</c> columns (1: one under another), left to right and
/// top to bottom, each cell as large as the renderer bounds of the largest child in its column / row, plus padding.</summary>
public class UITable : MonoBehaviour
{
	public int columns = 1;
	public Vector2 padding = Vector2.zero;
	/// <summary>Children in name order (the game names its rows "NN.DataField"); off: in transform order.</summary>
	public bool sorted = true;
	public bool hideInactive = true;

	void Start()
	{
		Reposition();
	}

	/// <summary>Places the children now.</summary>
	public void Reposition()
	{
		var children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child != null && (!hideInactive || child.gameObject.active)) children.Add(child);
		}
		if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int cols = Math.Max(1, columns);
		int rows = (children.Count + cols - 1) / cols;
		var mins = new Vector3[children.Count];
		var maxs = new Vector3[children.Count];
		var widths = new float[cols];
		var heights = new float[rows];
		for (int i = 0; i < children.Count; i++)
		{
			// The child's own bounds (relative to its pivot) scaled into the table's space.
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(children[i]);
			Vector3 s = children[i].localScale;
			mins[i] = Vector3.Scale(b.min, s);
			maxs[i] = Vector3.Scale(b.max, s);
			widths[i % cols] = Mathf.Max(widths[i % cols], maxs[i].x - mins[i].x);
			heights[i / cols] = Mathf.Max(heights[i / cols], maxs[i].y - mins[i].y);
		}

		float y = 0f;
		for (int row = 0; row < rows; row++)
		{
			float x = 0f;
			for (int col = 0; col < cols; col++)
			{
				int i = row * cols + col;
				if (i >= children.Count) break;
				Vector3 pos = children[i].localPosition;
				pos.x = x + padding.x - mins[i].x;
				pos.y = -(y + padding.y) - maxs[i].y;
				children[i].localPosition = pos;
				x += widths[col] + padding.x * 2f;
			}
			y += heights[row] + padding.y * 2f;
		}
	}
}
