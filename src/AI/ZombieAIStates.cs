/*
 * Three Zombie AI states, with NotState holding value 0.
 */
namespace SkinningSample.AI
{
    public enum ZombieAIStates
    {
        NotState,
        Approach,
        Loiter
    }
}
