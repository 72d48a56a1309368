/*
 * AI idle state that waits a random number of frames on each entry. It hands control back to
 * walk-towards once that wait has passed and a human target exists while the character is not
 * grounded.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;

namespace SkinningSample.AI
{
    public class FireAndIceLoiter : GenericAIState
    {
        int loiterTime;

        public FireAndIceLoiter() : base()
        {
            loiterTime = 30;
        }

        public override void EnterAI()
        {
            // Each entry draws a fresh wait, so the constructor's 30 only holds before the first
            // entry.
            loiterTime = GenerateRandom.Integer(15, 120);
        }

        public override void UpdateAI()
        {
            if (base.frameCounter > this.loiterTime && this.AI_HaveGotHumanTargetAndNotGrounded() == true)
            {
                RequestStateChange(FireAndIceAIStates.WalkTowards);
            }
        }

    }
}
