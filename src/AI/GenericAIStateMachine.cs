/*
 * A concrete AI machine with four registered states: go away, approach, attack and loiter. Both
 * building the machine and refreshing it request the Approach state, so the AI always starts out
 * approaching.
 */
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

        protected override void BuildDerivedStateMachine()
        {
            AddState((int)GenericAIStates.GoAway, new GenericGoAway());
            AddState((int)GenericAIStates.Approach, new GenericApproach());
            AddState((int)GenericAIStates.Attack1, new GenericAttack());
            AddState((int)GenericAIStates.Loiter, new GenericLoiter());

            // The request is made after all four states are added, so the Approach id is already
            // registered when it is asked for.
            RequestStateChange((int)GenericAIStates.Approach);
        }

        protected override void RefreshAllToStartUp()
        {
            // Refresh in the base machine calls ResetToNoStateSet just before this, so Approach is
            // requested again after every refresh.
            RequestStateChange((int)GenericAIStates.Approach);
        }

        protected override void SetDefaultState()
        {
        }
    }
}
