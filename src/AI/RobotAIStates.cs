/*
 * Three robot AI states: Idle is 0, Initial 1 and WalkTowards 2.
 */
namespace SkinningSample.AI
{
    public enum RobotAIStates
    {
        Idle,
        Initial,
        WalkTowards
    }
}
