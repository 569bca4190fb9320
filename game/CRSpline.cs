// Catmull-Rom path through the world-space control points in pts; t runs 0..1 over the whole path.
using UnityEngine;

public class CRSpline : MonoBehaviour
{
    // Control points in world space; the curve passes through every one of them, in order.
    public Vector3[] pts = new Vector3[0];

    // Picks the section holding t and the local parameter u (0..1) inside it. The end points
    // are repeated as their own outer neighbours so the curve starts and ends on them.
    void Section(float t, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3, out float u, out int sections)
    {
        int n = pts.Length;
        sections = n - 1;
        float s = Mathf.Clamp01(t) * sections;
        int i = Mathf.Min(Mathf.FloorToInt(s), sections - 1);
        u = s - i;
        p0 = pts[Mathf.Max(i - 1, 0)];
        p1 = pts[i];
        p2 = pts[i + 1];
        p3 = pts[Mathf.Min(i + 2, n - 1)];
    }

    // Point on the path at t (0 = first control point, 1 = last).
    public Vector3 Interp(float t)
    {
        if (pts == null || pts.Length == 0) return transform.position;
        if (pts.Length == 1) return pts[0];
        Vector3 p0, p1, p2, p3; float u; int sections;
        Section(t, out p0, out p1, out p2, out p3, out u, out sections);
        return 0.5f * ((-p0 + 3f * p1 - 3f * p2 + p3) * (u * u * u)
                     + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u)
                     + (-p0 + p2) * u
                     + 2f * p1);
    }

    // Derivative of Interp with respect to t (the tangent direction along the path).
    public Vector3 Velocity(float t)
    {
        if (pts == null || pts.Length < 2) return Vector3.zero;
        Vector3 p0, p1, p2, p3; float u; int sections;
        Section(t, out p0, out p1, out p2, out p3, out u, out sections);
        Vector3 dPdu = 0.5f * ((-p0 + 3f * p1 - 3f * p2 + p3) * (3f * u * u)
                             + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (2f * u)
                             + (-p0 + p2));
        return dPdu * sections;
    }
}
