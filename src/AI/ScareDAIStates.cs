/*
 * Three ScareD AI states, from NotState at 0 to CircleToBehind at 2.
 */
namespace SkinningSample.AI
{
    public enum ScareDAIStates
    {
        NotState,
        Loiter,
        CircleToBehind
    }
}
