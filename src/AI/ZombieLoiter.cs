/*
 * Zombie pause state. It ends early when the zombie is hit, and otherwise after a random wait once
 * a standing human target exists.
 */
using SkinningSample.GameWorld;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;

namespace SkinningSample.AI
{
    public class ZombieLoiter : GenericAIState
    {
        private int loiterTime;

        public ZombieLoiter()
        {
            loiterTime = 30;
        }

        public override void EnterAI()
        {
            // Wait of 60 to 120 frames, drawn fresh on each entry.
            loiterTime = GenerateRandom.Integer(60, 120);
        }

        public override void UpdateAI()
        {
            if (AI_CheckIfWeAreBeingAttacked())
            {
                RequestStateChange(ZombieAIStates.Approach);
                return;
            }

            if (frameCounter > loiterTime && AI_HaveGotHumanTargetAndNotGrounded())
            {
                RequestStateChange(ZombieAIStates.Approach);
            }
        }
    }
}
