/*
 * Five collision message kinds stored as a byte, numbered from NotSet at 0 up to 4.
 */
namespace SkinningSample.Collision
{
    public enum CollisionMessageTypeEnum : byte
    {
        NotSet,
        Hit,
        AttackConnecting,
        ThrownInitiation,
        HeadbuttKnockDownThrowInitiation,
    }
}
