/*
 * Hit handling priorities, from NoResponse at 0 to FireAndIceCollisionHack at 4.
 */
namespace SkinningSample
{
    public enum UPHandleHitPriority
    {
        NoResponse,
        HitBack,
        HitBackDead,
        KnockDown,
        FireAndIceCollisionHack
    }
}
