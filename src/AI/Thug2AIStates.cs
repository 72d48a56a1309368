/*
 * Same three names as Thug1AIStates but a distinct type, so a cast is needed between them.
 */
namespace SkinningSample.AI
{
    public enum Thug2AIStates
    {
        Loiter,
        Wander,
        Attack
    }
}
