using EddsXNAPatternsV2;
using SkinningSample.GameWorld;

namespace SkinningSample.AI
{
    /// <summary>
    /// Zombie AI with two states, approach and loiter; it always starts in approach.
    /// </summary>
    public class ZombieAIStateMachine : AIStateMachine
    {
        public ZombieAIStateMachine()
        {
        }

        protected override void BuildDerivedStateMachine()
        {
            this.AddState(ZombieAIStates.Approach, new ZombieMenaceApproach());
            this.AddState(ZombieAIStates.Loiter, new ZombieLoiter());
            RequestStateChange(ZombieAIStates.Approach);
        }

        protected override void RefreshAllToStartUp()
        {
            RequestStateChange(ZombieAIStates.Approach);
        }

        protected override void SetDefaultState()
        {                  
        }
    }
}
