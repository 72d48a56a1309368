/*
 * Idle pause state for the woman AI. When hit she strikes back without leaving the state. After a
 * random wait she returns to the approach if a target exists.
 */
using SkinningSample.GameWorld;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;

namespace SkinningSample.AI
{
    public class WomanLoiter : GenericAIState
    {

        private bool attackNext;
        
        private int loiterTime;

        public WomanLoiter()
        {
            loiterTime = 30;
            attackNext = false;
        }

        public override void EnterAI()
        {
            // Each entry draws a new wait between 15 and 120 frames, which is compared against
            // frameCounter below.
            loiterTime = GenerateRandom.Integer(15, 120);
            attackNext = false;
        }

        public override void UpdateAI()
        {
            if (AI_CheckIfWeAreBeingAttacked())
            {
                // hack to implement a "defensive strike" idea
                SendAICommandMessage(AICharacterCommands.Attack, 0);
                return;
            }

            if (frameCounter > loiterTime && HaveGotHumanTarget)
            {
                RequestStateChange(GenericAIStates.Approach);
            }
        }
    }
}
