using System;

namespace SkinningSample.GameWorld
{
    /// <summary>
    /// This is HitLethalBystanderOnLevel due to be renamed.
    /// </summary>
    [Flags]
    public enum HitBystanderOnLevel
    {
        /// <summary>
        /// Flags with one bit per level, so several levels can be combined.
        /// </summary>
        NoFlagsSet = 0,
        DaSlumz = 1,
        Cemetery = 2,
        Laboratory = 4,
        Mansion = 8
    }
}
