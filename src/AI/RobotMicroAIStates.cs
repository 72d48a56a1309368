/*
 * Three Robot Micro AI states, with NotState holding value 0.
 */
namespace SkinningSample.AI
{
    public enum RobotMicroAIStates
    {
        NotState,
        Approach,
        Loiter
    }
}
