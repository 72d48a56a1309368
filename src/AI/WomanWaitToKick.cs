/*
 * Sends one kick on its first update and at once asks to return to the approach, so the state
 * lasts a single update.
 */
using SkinningSample.GameWorld;
using Microsoft.Xna.Framework;

namespace SkinningSample.AI
{
    public class WomanWaitToKick : GenericAIState
    {
        public WomanWaitToKick()
        {
        }

        public override void UpdateAI()
        {
            SendAICommandMessage(AICharacterCommands.Attack_Kick, 0);
            RequestStateChange(GenericAIStates.Approach);
        }
    }
}
