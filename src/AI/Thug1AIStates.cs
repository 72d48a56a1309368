/*
 * Three Thug1 AI states: Loiter is 0, Wander 1 and Attack 2.
 */
namespace SkinningSample.AI
{
    public enum Thug1AIStates
    {
        Loiter,
        Wander,
        Attack
    }
}
