/*
 * Three Blocker AI states: NotState is 0, Approach 1, Loiter 2.
 */
namespace SkinningSample.AI
{
    public enum BlockerAIStates
    {
        NotState,
        Approach,
        Loiter
    }
}
