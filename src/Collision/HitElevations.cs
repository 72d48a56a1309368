namespace SkinningSample.Collision
{
    public enum HitElevationDescription
    {
        Medium
    }

    /// <summary>
    /// Elevation, in degrees above the ground plane, at which a knock-down sends a body away from
    /// its attacker (passed to MiscHelpers.HitElevationHelper).
    /// </summary>
    public static class HitElevations
    {
        public static int GetHitElevation(HitElevationDescription description)
        {
            // Medium is the 75 degrees the shared knock-down handler uses
            // (CharacterMovesState.UP_Handle_MessageType_Hit_KnockDown).
            return 75;
        }
    }
}
