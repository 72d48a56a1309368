/*
 * Registers the two Barger states, running burst and loiter, and requests the running burst both
 * when the machine is built and on every reset to start-up.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
#endregion

namespace SkinningSample.AI
{
    public class BargerAIStateMachine : AIStateMachine
    {
        public BargerAIStateMachine()
            : base()
        {

        }

        protected override void BuildDerivedStateMachine()
        {
            AddState((int)BargerAIStates.RunningBurst, new BargerRunningBurst());
            AddState((int)BargerAIStates.Loiter, new BargerLoiter());

            RequestStateChange((int)BargerAIStates.RunningBurst);
        }

        protected override void RefreshAllToStartUp()
        {
            RequestStateChange((int)BargerAIStates.RunningBurst);
        }

        /// <summary>
        /// Left empty, because the build and refresh methods already request the starting state.
        /// </summary>
        protected override void SetDefaultState()
        {

        }

        
    }//eoc
}
