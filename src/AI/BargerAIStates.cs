/*
 * Three Barger AI states, with NotState first at value 0.
 */
namespace SkinningSample.AI
{
    public enum BargerAIStates
    {
        NotState,
        Loiter,
        RunningBurst
    }
}
