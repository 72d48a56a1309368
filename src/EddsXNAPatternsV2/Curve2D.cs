using Microsoft.Xna.Framework;

namespace EddsXNAPatternsV2
{
    /// <summary>
    /// A curve built from x,y pairs, with one tangent mode for all keys.
    /// </summary>
    public class Curve2D
    {
        Curve curve = new Curve();

        public Curve2D(CurveTangent tangent, CurveLoopType preLoop, CurveLoopType postLoop, float[] xyPairs)
        {
            for (int i = 0; i + 1 < xyPairs.Length; i += 2)
            {
                curve.Keys.Add(new CurveKey(xyPairs[i], xyPairs[i + 1]));
            }
            curve.PreLoop = preLoop;
            curve.PostLoop = postLoop;
            curve.ComputeTangents(tangent);
        }

        public float Evaluate(float position)
        {
            return curve.Evaluate(position);
        }
    } // end class

    public static class CurveHelpers
    {
        /// <summary>
        /// Quadratic ease-in from start to end as t goes 0..1.
        /// </summary>
        public static float SmoothIn_Quadratic(float start, float end, float t)
        {
            return start + (end - start) * t * t;
        }
    } // end class
}
