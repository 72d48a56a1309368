using EddsXNAPatternsV2;
using SkinningSample.GameWorld;

namespace SkinningSample.AI
{
    // An example of changing the state machine. All this is duplicated in the
    // Child we're tweaking for the AIPlayer pattern, so we'll test it and 
    // explore the design possibilitiies a bit..
    public class WomanAIStateMachine : AIStateMachine
    {
        /// <summary>
        /// Three states, approach, loiter and kick follow-up; starts in approach.
        /// </summary>
        public WomanAIStateMachine()
        {            
        }

        protected override void BuildDerivedStateMachine()
        {
            this.AddState((int)GenericAIStates.Approach, new GenericMenaceApproach());
            this.AddState((int)GenericAIStates.Loiter, new WomanLoiter());
            this.AddState((int)GenericAIStates.WomanWaitToKick, new WomanWaitToKick());
            RequestStateChange((int)GenericAIStates.Approach);
        }

        protected override void RefreshAllToStartUp()
        {
            RequestStateChange((int)GenericAIStates.Approach);
        }

        protected override void SetDefaultState()
        {
        }
    }
}
