// Stand-in for the NGUI plug-in's NGUIMath: small working replacement written from its callers. Not the real plug-in.
// A "widget" here is any enabled renderer on an active object under the transform; its bounds are the renderer's.
using System.Collections.Generic;
using UnityEngine;

public static class NGUIMath
{
	/// <summary>World-space bounds of the renderers under trans (itself included); none: a point at its position.</summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		List<Vector3> corners = WorldCorners(trans);
		if (corners.Count == 0) return new Bounds(trans.position, Vector3.zero);
		return Enclose(corners);
	}

	/// <summary>Bounds of the renderers under trans, in trans' local space; none: empty bounds at its origin.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans);
	}

	/// <summary>Bounds of the renderers under content, in root's local space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform content)
	{
		List<Vector3> corners = WorldCorners(content);
		if (corners.Count == 0) return new Bounds(root.InverseTransformPoint(content.position), Vector3.zero);
		for (int i = 0; i < corners.Count; i++) corners[i] = root.InverseTransformPoint(corners[i]);
		return Enclose(corners);
	}

	private static List<Vector3> WorldCorners(Transform trans)
	{
		var corners = new List<Vector3>();
		foreach (Component c in trans.GetComponentsInChildren(typeof(Renderer)))
		{
			Renderer r = c as Renderer;
			if (r == null || !r.enabled || !r.gameObject.active) continue;
			Bounds b = r.bounds;
			Vector3 mn = b.min, mx = b.max;
			for (int k = 0; k < 8; k++)
				corners.Add(new Vector3((k & 1) == 0 ? mn.x : mx.x, (k & 2) == 0 ? mn.y : mx.y, (k & 4) == 0 ? mn.z : mx.z));
		}
		return corners;
	}

	private static Bounds Enclose(List<Vector3> points)
	{
		Vector3 mn = points[0], mx = points[0];
		foreach (Vector3 p in points)
		{
			mn = new Vector3(Mathf.Min(mn.x, p.x), Mathf.Min(mn.y, p.y), Mathf.Min(mn.z, p.z));
			mx = new Vector3(Mathf.Max(mx.x, p.x), Mathf.Max(mx.y, p.y), Mathf.Max(mx.z, p.z));
		}
		return new Bounds((mn + mx) * 0.5f, mx - mn);
	}
}
