/*
 * Three Robot Mayor AI states, from Initial at 0 to StompingRun at 2.
 */
namespace SkinningSample.AI
{
    public enum RobotMayorAIStates
    {
        Initial,
        WalkTowards,
        StompingRun
    }
}
