/*
 * Gives an AI player the woman's state machine, made up of approach, loiter and wait-to-kick
 * states.
 */
namespace SkinningSample.AI
{
    public class WomanAIPlayer : AIPlayer
    {
        public WomanAIPlayer()
        {
            SetStateMachine(new WomanAIStateMachine());
        }
    }
}
