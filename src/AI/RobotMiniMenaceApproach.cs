/*
 * A single AI state that walks at full urgency while turning toward the attacker at 98. Once a
 * random countdown of 180 to 360 frames runs out, it sends the attack command on every update.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
#endregion

namespace SkinningSample.AI
{
    public class RobotMiniMenaceApproach : GenericAIState
    {
        int explosionCountdown;

        public RobotMiniMenaceApproach()
            : base()
        {
            explosionCountdown = 0;
        }

        public override void EnterAI()
        {
            explosionCountdown = GenerateRandom.Integer(SecToFrames(3f), SecToFrames(6f));
        }

        private int SecToFrames(float s)
        {
            // Assumes 60 frames per second and truncates, so 3 s gives 180 frames.
            int nFrames = (int)(s * 60);
            return nFrames;
        }

        public override void UpdateAI()
        {
            if (explosionCountdown == 0)
            {
                SendAICommandMessage(AICharacterCommands.Attack, 0f);
            }

            SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1f);
            AI_TurnTowardsAttacker(98f);

            if (explosionCountdown > 0)
            {
                --explosionCountdown;
            }
        }
    }
}
