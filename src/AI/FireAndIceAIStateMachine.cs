/*
 * Registers the loiter and walk-towards states for the fire-and-ice pair and starts in
 * walk-towards. It starts there both when first built and when refreshed to start-up, so
 * SetDefaultState has nothing left to choose.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample.Collision;

namespace SkinningSample.AI
{
    public class FireAndIceAIStateMachine : AIStateMachine
    {
        public FireAndIceAIStateMachine()
        {
        }

        protected override void BuildDerivedStateMachine()
        {
            AddState((int)FireAndIceAIStates.Loiter, new FireAndIceLoiter());
            AddState((int)FireAndIceAIStates.WalkTowards, new FireAndIceWalkTowards());
            // Requested only after both AddState calls, so the walk-towards key is already
            // registered.
            RequestStateChange((int)FireAndIceAIStates.WalkTowards);
        }

        protected override void RefreshAllToStartUp()
        {
            RequestStateChange((int)FireAndIceAIStates.WalkTowards);
        }

        protected override void SetDefaultState()
        {
            // do nothing
        }
    }
}
