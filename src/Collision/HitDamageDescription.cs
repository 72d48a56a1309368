/*
 * Eight hit damage grades, from VLight at 0 to VHard at 7.
 */
namespace SkinningSample.Collision
{
    public enum HitDamageDescription
    {
        VLight,
        Light,
        Medium,//normal punch,
        Hard,
        JumpKick,
        BKick,
        BJumpKick,
        VHard
    }
}
