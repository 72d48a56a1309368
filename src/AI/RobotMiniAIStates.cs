/*
 * Two Robot Mini AI states: NotState is 0 and Approach is 1.
 */
namespace SkinningSample.AI
{
    public enum RobotMiniAIStates
    {
        NotState,
        Approach
    }
}
