/*
 * Player sides, with NullSide last at value 2.
 */
namespace SkinningSample.GlobalIdentifiers
{
    public enum PlayerSide
    {
        PlayerOneSide,
        PlayerTwoSide,
        NullSide
    }

}
