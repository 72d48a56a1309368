/*
 * Pairs an AIPlayer with a RobotMicroAIStateMachine set at construction, and steps that machine
 * once per update while one is set.
 */
#define release

using Microsoft.Xna.Framework;


using SkinningSample;


namespace SkinningSample
{
    namespace AI
    {
        public class RobotMicroAIPlayer : AIPlayer
        {
            public RobotMicroAIPlayer()
            {
                SetStateMachine(new RobotMicroAIStateMachine());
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
}
