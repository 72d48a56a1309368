/*
 * Five pill effects, from NoEffect at 0 to InvincibleGetUp at 4.
 */
namespace SkinningSample.GlobalIdentifiers
{
    public enum PillEffect
    {
        NoEffect,
        Drunk,
        Powerful,
        DeathPill,
        InvincibleGetUp
    }

}
