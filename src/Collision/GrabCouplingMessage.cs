/*
 * Six grab-coupling messages, from NotSet at 0 to PositionOffset at 5.
 */
namespace SkinningSample.Collision
{
    public enum GrabCouplingMessage
    {
        NotSet,
        Thrown,
        BuddyThrown,
        HeadButtNormal,
        HeadbuttKnockdown,
        PositionOffset

    }
}
