/*
 * Registers the blocker's Approach and Loiter states under their BlockerAIStates ids, and requests
 * Approach both when the machine is built and when it is refreshed to start-up, so every run
 * begins by closing in on the human target.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using SkinningSample.GameWorld;
using SkinningSample.AI;


namespace SkinningSample.AI
{
    public class BlockerAIStateMachine : AIStateMachine
    {

        public BlockerAIStateMachine()
            : base()
        {
        }

        protected override void BuildDerivedStateMachine()
        {
            AddState((int)BlockerAIStates.Approach, new BlockerMenaceApproach());
            AddState((int)BlockerAIStates.Loiter, new BlockerLoiter());

            RequestStateChange((int)BlockerAIStates.Approach);
        }

        protected override void RefreshAllToStartUp()
        {
            RequestStateChange((int)BlockerAIStates.Approach);
        }

        protected override void SetDefaultState()
        {
        }
    }

}
