using Microsoft.Xna.Framework;
using RendavanXNAPatternsV2;
using RendavanXNAPatternsV2.FiniteStateMachines;
using RendavanXNAPatternsV2.GarbageFree;
using SkinningSample.GameWorld;

using RendavanXNAPatternsV2.HelpersSpecificToGame;


namespace SkinningSample.AI
{
    /// <summary>
    /// Idle state that waits a random 15 to 120 frames, then returns to Approach if there is a
    /// target that is not grounded.
    /// </summary>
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
