/*
 * Collects fixed conversion factors for speeds, frame timing and character facing angles used
 * across the game world.
 */
namespace SkinningSample.GameWorldMetrics
{
    public static class WorldMetrics
    {
        // unit conversions
        public const float MPH_TO_KPH = 1.609344f;
        public const float KPH_TO_MPH = 0.6213712f;

        // frame timing
        public const float FramesPerSecond = 59.940056f;
        /// <summary>
        /// SecondsPerFrame is 1 / FramesPerSecond, and MillisecondsPerFrame is that value times
        /// 1000.
        /// </summary>
        public const float SecondsPerFrame = 0.016683334f;
        public const float MillisecondsPerFrame = 16.683334f;

        // speed conversions to metres per frame
        public const float MetresPerSecond_to_MPF = 0.016683334f;
        /// <summary>
        /// Each factor is the speed in metres per second times SecondsPerFrame. For mph, 0.44704 ×
        /// 0.016683334 ≈ 0.0074581, so 10 mph moves about 0.0746 m per frame.
        /// </summary>
        public const float MilesPerHour_to_MPF = 0.007458118f;
        public const float KilometresPerHour_to_MPF = 0.0046342593f;

        public const float MetresPerSecond_to_KPH = 3.6f;
        public const float MetresPerSecond_to_MPH = 2.2369363f;
        public const float MPH_TO_MetresPerSecond = 0.44704f;
        public const float KPH_TO_MetresPerSecond = 0.2777778f;

        // character facing directions, in radians
        private const float eigth_of_circle = 0.7853981f;

        /// <summary>
        /// Quarter turns in radians, counting from 0: right is π/2, up is about π and left is 3π/2.
        /// </summary>
        public const float CharacterDirection_LookDown = 0f;
        public const float CharacterDirection_LookRight = 1.5707963f;
        public const float CharacterDirection_LookUp = 3.1415925f;
        public const float CharacterDirection_LookLeft = 4.712389f;

        static WorldMetrics()
        {
        }
    }
}
