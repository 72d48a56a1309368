/*
 * Robot AI player. Its constructor installs a new RobotAIStateMachine, and each DerivedUpdate
 * advances that machine through Update_Version2_ForAIMachine, skipping the call while
 * aiStateMachine is null.
 */
using Microsoft.Xna.Framework;
using SkinningSample.GameWorld;
using SkinningSample.GlobalIdentifiers;
using EddsXNAPatternsV2.FiniteStateMachines;

namespace SkinningSample.AI
{
    public class RobotAIPlayer : AIPlayer 
    {
        public RobotAIPlayer() : base()
        {
            SetStateMachine(new RobotAIStateMachine());
        }

        protected override void DerivedUpdate()
        {
            if (aiStateMachine != null)
            {
                aiStateMachine.Update_Version2_ForAIMachine();
            }
        }



    }
}
