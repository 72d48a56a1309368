using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;

using Microsoft.Xna.Framework;


namespace SkinningSample.AI
{
    // ==<  An Example AI to use later, not used/needed by anyone for now.  >==
    public class GenericAIStateMachine : AIStateMachine
    {
        //  ==<  Derivers  >==

        public GenericAIStateMachine() : base()
        {
        }

        /// <summary>
        /// All four states are registered before Approach is requested as the start state.
        /// </summary>
        protected override void BuildDerivedStateMachine()
        {
            AddState((int)GenericAIFSMStates.GoAway, new GenericGoAway());
            AddState((int)GenericAIFSMStates.Approach, new GenericApproach());
            AddState((int)GenericAIFSMStates.Attack, new GenericAttack());
            AddState((int)GenericAIFSMStates.Loiter, new GenericLoiter());

            RequestStateChange((int)GenericAIFSMStates.Approach);
        }

        protected override void RefreshAllToStartUp()
        {
            // After a refresh the machine starts again in Approach.
            RequestStateChange((int)GenericAIFSMStates.Approach);
        }

        protected override void SetDefaultState()
        {
        }
    }
}
