/*
 * Six hit responses; Uppercut, at 1, supplies the splash-apart launch angle and speed.
 */
namespace SkinningSample.Collision
{
    public enum HitResponseDescription
    {
        Light,
        Uppercut,
        Headbutt,
        OmniMedium,
        AirbornHitForwards,
        JumpKick
    }
}
