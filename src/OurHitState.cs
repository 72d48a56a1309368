/*
 * Two hit states: NoHitMessage is 0 and HasBeenHit is 1.
 */
namespace SkinningSample
{
    enum OurHitState
    {
        NoHitMessage,
        HasBeenHit
    }
}
