/*
 * Four Thrower AI states, from NotState at 0 to WalkInAndThrow at 3.
 */
namespace SkinningSample.AI
{
    public enum ThrowerAIStates
    {
        NotState,
        Approach,
        Loiter,
        WalkInAndThrow
    }
}
