#region Using Statements
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
#endregion


namespace SkinningSample.AI
{
    /// <summary>
    /// Single-state machine. The robot starts in Approach and is put back there on every
    /// reset.
    /// </summary>
    public class RobotMiniAIStateMachine : AIStateMachine
    {
        public RobotMiniAIStateMachine()
            : base()
        {

        }

        protected override void BuildDerivedStateMachine()
        {
            // The state must be added before the change request that names it.
            AddState((int)RobotMiniAIStates.Approach, new RobotMiniMenaceApproach());
            RequestStateChange((int)RobotMiniAIStates.Approach);
        }

        protected override void RefreshAllToStartUp()
        {
            RequestStateChange((int)RobotMiniAIStates.Approach);
        }

        protected override void SetDefaultState()
        {

        }

        

    }//eoc
}
