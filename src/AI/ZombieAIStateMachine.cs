/*
 * Registers the zombie's approach and loiter states and starts in approach. Whenever the machine
 * is refreshed to start-up it returns to approach. There is no separate default state.
 */
using EddsXNAPatternsV2;
using SkinningSample.GameWorld;

namespace SkinningSample.AI
{
    public class ZombieAIStateMachine : AIStateMachine
    {
        public ZombieAIStateMachine()
        {
        }

        protected override void BuildDerivedStateMachine()
        {
            this.AddState((int)ZombieAIStates.Approach, new ZombieMenaceApproach());
            this.AddState((int)ZombieAIStates.Loiter, new ZombieLoiter());
            RequestStateChange((int)ZombieAIStates.Approach);
        }

        protected override void RefreshAllToStartUp()
        {
            RequestStateChange((int)ZombieAIStates.Approach);
        }

        protected override void SetDefaultState()
        {                  
        }
    }
}
