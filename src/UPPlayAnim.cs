/*
 * Animation responses to a hit: NoAnimation is 0, HitBack 1 and KnockDown 2.
 */
namespace SkinningSample
{
    enum UPPlayAnim
    {
        NoAnimation,
        HitBack,
        KnockDown
    }
}
