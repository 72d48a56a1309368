/*
 * A waiting state for the blocker: on entry it picks a random wait between 15 and 120, and once
 * frameCounter passes it, it goes back to Approach as soon as AI_HaveGotHumanTargetAndNotGrounded
 * holds.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.GarbageFree;
using SkinningSample.GameWorld;



namespace SkinningSample.AI
{
    public class BlockerLoiter : GenericAIState
    {

        int loiterTime;
     

        public BlockerLoiter()
        {
            loiterTime = 30;
        }

        public override void EnterAI()
        {
            loiterTime = GenerateRandom.Integer(15, 120);
        }

        public override void UpdateAI()
        {
            if (frameCounter > loiterTime)
            {
                if (AI_HaveGotHumanTargetAndNotGrounded())
                {
                    RequestStateChange(BlockerAIStates.Approach);
                    return;
                }
            }
        }
    }
}
