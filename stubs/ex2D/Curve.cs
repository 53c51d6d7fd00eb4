// Stand-in for ex2D's ex2D.math.Curve (ex2D, a 2D sprite framework for Unity): curve math.
using UnityEngine;

namespace ex2D.math
{
    public static class Curve
    {
        /// <summary>The point at <paramref name="t"/> of the Bézier curve with these control points (de Casteljau;
        /// t outside 0..1 extends the curve).</summary>
        public static Vector3 Bezier(Vector3[] points, float t)
        {
            Vector3[] p = (Vector3[])points.Clone();
            for (int n = p.Length - 1; n > 0; n--)
                for (int i = 0; i < n; i++) p[i] = p[i] + (p[i + 1] - p[i]) * t;
            return p[0];
        }
    }
}
