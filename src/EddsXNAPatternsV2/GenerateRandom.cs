using System;
using Microsoft.Xna.Framework;

namespace EddsXNAPatternsV2
{
    /// <summary>
    /// Random numbers and chances. Chances are rolled once a frame; the game runs at 60 frames a second.
    /// </summary>
    public static class GenerateRandom
    {
        const float FramesPerSecond = 60.0f;

        static Random random = new Random();

        /// <summary>
        /// 0 (inclusive) to 1 (exclusive).
        /// </summary>
        public static float Float()
        {
            return (float)random.NextDouble();
        }

        public static float Float(float min, float max)
        {
            return min + (max - min) * Float();
        }

        /// <summary>
        /// -magnitude..+magnitude.
        /// </summary>
        public static float FloatPositiveOrNegative(float magnitude)
        {
            return Float(-magnitude, magnitude);
        }

        /// <summary>
        /// A size between min and max with a random sign.
        /// </summary>
        public static float FloatPositiveOrNegative(float min, float max)
        {
            float value = Float(min, max);
            return (random.Next(2) == 0) ? -value : value;
        }

        /// <summary>
        /// min..max, both included.
        /// </summary>
        public static int Integer(int min, int max)
        {
            return random.Next(min, max + 1);
        }

        public static int Integer_NumberOfFramesFromSeconds(float minSeconds, float maxSeconds)
        {
            return Integer((int)(minSeconds * FramesPerSecond), (int)(maxSeconds * FramesPerSecond));
        }

        /// <summary>
        /// True with a chance of 1 in n.
        /// </summary>
        public static bool Chance_OneOutOf(float n)
        {
            return Float() * n < 1.0f;
        }

        /// <summary>
        /// Rolled each frame, comes true on average once every n seconds.
        /// </summary>
        public static bool ChancePerSecond_OneOutOf(float n)
        {
            return Chance_OneOutOf(n * FramesPerSecond);
        }

        /// <summary>
        /// Rolled each frame, comes true on average once every n seconds.
        /// </summary>
        public static bool Chance_OnceEvery(float seconds)
        {
            return Chance_OneOutOf(seconds * FramesPerSecond);
        }

        /// <summary>
        /// A unit vector in any direction, spread evenly over the sphere.
        /// </summary>
        public static Vector3 DirectionVector()
        {
            float y = Float(-1.0f, 1.0f);
            float angle = Float(0.0f, MathHelper.TwoPi);
            float r = (float)Math.Sqrt(1.0f - y * y);
            return new Vector3(r * (float)Math.Cos(angle), y, r * (float)Math.Sin(angle));
        }

        /// <summary>
        /// Random red, green and blue with alpha 1.
        /// </summary>
        public static Vector4 Vec4OpaqueColour()
        {
            return new Vector4(Float(), Float(), Float(), 1.0f);
        }
    } // end class
}
