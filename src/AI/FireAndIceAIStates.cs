/*
 * Four FireAndIce AI states, from NotState at 0 to Loiter at 3.
 */
namespace SkinningSample.AI
{
    public enum FireAndIceAIStates
    {
        NotState,
        Menace,
        WalkTowards,
        Loiter
    }
}
