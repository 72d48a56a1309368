using System;
using Microsoft.Xna.Framework;

namespace EddsXNAPatternsV2
{
    /// <summary>
    /// Range mapping, curves and angle helpers. Angles are radians, wrapped into 0..2pi
    /// (the game's directions: down 0, right pi/2, up pi, left 3pi/2).
    /// </summary>
    public static class GeneralMathsHelpers
    {
        /// <summary>
        /// Maps value from inMin..inMax onto outMin..outMax, clamped to the output range.
        /// </summary>
        public static float MapTo(float inMin, float inMax, float outMin, float outMax, float value)
        {
            return outMin + (outMax - outMin) * MapToBetween0And1(inMin, inMax, value);
        }

        public static float MapToBetween0And1(float inMin, float inMax, float value)
        {
            return Clamp0To1((value - inMin) / (inMax - inMin));
        }

        /// <summary>
        /// 0 up to fadeInStart, rises to 1 at fadeInEnd, holds until fadeOutStart, falls to 0 at fadeOutEnd.
        /// </summary>
        public static float MapTo_FadeIn_Hold_FadeOut(float fadeInStart, float fadeInEnd, float fadeOutStart, float fadeOutEnd, float value)
        {
            if (value < fadeInStart) return 0.0f;
            if (value < fadeInEnd) return (value - fadeInStart) / (fadeInEnd - fadeInStart);
            if (value <= fadeOutStart) return 1.0f;
            if (value < fadeOutEnd) return 1.0f - (value - fadeOutStart) / (fadeOutEnd - fadeOutStart);
            return 0.0f;
        }

        public static float Clamp0To1(float value)
        {
            return MathHelper.Clamp(value, 0.0f, 1.0f);
        }

        /// <summary>
        /// Smooth bell over 0..1: 0 at both ends, 1 at 0.5, 0 outside.
        /// </summary>
        public static float Curve_Bell(float x)
        {
            x = Clamp0To1(x);
            return 0.5f - 0.5f * (float)Math.Cos(x * MathHelper.TwoPi);
        }

        /// <summary>
        /// The bell raised to a power: above 1 sharpens the peak.
        /// </summary>
        public static float Curve_Bell(float x, float power)
        {
            return (float)Math.Pow(Curve_Bell(x), power);
        }

        /// <summary>
        /// Wraps into 0..2pi.
        /// </summary>
        public static float WrapAngle(float angle)
        {
            angle %= MathHelper.TwoPi;
            if (angle < 0.0f) angle += MathHelper.TwoPi;
            if (angle >= MathHelper.TwoPi) angle = 0.0f;
            return angle;
        }

        /// <summary>
        /// Smallest unsigned angle between two directions, 0..pi.
        /// </summary>
        public static float FindAngleDifference(float a, float b)
        {
            float diff = WrapAngle(b - a);
            return (diff > MathHelper.Pi) ? MathHelper.TwoPi - diff : diff;
        }

        public static bool AreAnglesEqual(float a, float b, float toleranceDegrees)
        {
            return FindAngleDifference(a, b) <= MathHelper.ToRadians(toleranceDegrees);
        }

        /// <summary>
        /// Keeps the sign of value but makes its size at least minMagnitude.
        /// </summary>
        public static float SignedMinimumMagnitude(float value, float minMagnitude)
        {
            if (Math.Abs(value) >= minMagnitude) return value;
            return (value < 0.0f) ? -minMagnitude : minMagnitude;
        }

        /// <summary>
        /// Normalises v; returns false and leaves v alone when it has no length.
        /// </summary>
        public static bool SafeNormalize(ref Vector3 v)
        {
            float lengthSquared = v.LengthSquared();
            if (lengthSquared < 1.0e-12f) return false;
            v /= (float)Math.Sqrt(lengthSquared);
            return true;
        }

        /// <summary>
        /// Hermite ease of value from min..max onto 0..1, clamped.
        /// </summary>
        public static float SmoothStep(float min, float max, float value)
        {
            float t = MapToBetween0And1(min, max, value);
            return t * t * (3.0f - 2.0f * t);
        }

        /// <summary>
        /// Raises a stick value to a power, keeping its sign, so small tilts stay small.
        /// </summary>
        public static float PowerCurveForControlPad(float value, float power)
        {
            return Math.Sign(value) * (float)Math.Pow(Math.Abs(value), power);
        }
    } // end class
}
