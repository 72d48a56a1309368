/*
 * Two-state AI for the robot micro. Approach walks forward at full urgency, turns toward the
 * attacker, and also sends Attack when a human target that is not grounded is within 3. Approach
 * drops to Loiter when there is no human target. Loiter waits a random number of frames, then
 * returns to Approach once a target that is not grounded exists. The machine starts, and restarts,
 * in Approach.
 */
#define release

using Microsoft.Xna.Framework;

using EddsXNAPatternsV2;

using SkinningSample.Collision;
using SkinningSample.GlobalIdentifiers;


namespace SkinningSample
{
    namespace AI
    {
        public class RobotMicroAIStateMachine : AIStateMachine
        {
            public RobotMicroAIStateMachine()
            {
                
            }

            protected override void BuildDerivedStateMachine()
            {
                AddState((int)RobotMicroAIStates.Approach, new RobotMicroMenaceApproach());
                AddState((int)RobotMicroAIStates.Loiter, new RobotMicroLoiter());

                RequestStateChange((int)RobotMicroAIStates.Approach);
            }

            protected override void RefreshAllToStartUp()
            {
                RequestStateChange((int)RobotMicroAIStates.Approach);
            }

            protected override void SetDefaultState()
            {
            }
        }







        public class RobotMicroMenaceApproach : GenericAIState
        {
            public RobotMicroMenaceApproach()
            {
            }

            public override void EnterAI()
            {
            }

            /// <summary>
            /// The Loiter request does not return, so the attack check and the walk and turn
            /// commands below still run that frame.
            /// </summary>
            public override void UpdateAI()
            {
                if (!HaveGotHumanTarget)
                {
                    RequestStateChange(RobotMicroAIStates.Loiter);
                }

                if (AI_HaveGotHumanTargetAndNotGrounded() && AI_IsHumanTargetWithinRange(3f))
                {
                    // Attack is sent in addition to the walk command, not instead of it.
                    SendAICommandMessage(AICharacterCommands.Attack, 0);
                }

                SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1f);
                AI_TurnTowardsAttacker(130f);
            }
        }





        public class RobotMicroLoiter : GenericAIState
        {
            private int loiterTime;

            public RobotMicroLoiter()
            {
                loiterTime = 30;
            }

            public override void EnterAI()
            {
                // Each entry draws a fresh wait from GenerateRandom.Integer(60, 120).
                loiterTime = GenerateRandom.Integer(60, 120);
            }

            public override void UpdateAI()
            {
                // With no human target that is not grounded, Loiter lasts however long the wait
                // has passed.
                if (frameCounter > loiterTime && AI_HaveGotHumanTargetAndNotGrounded())
                {
                    RequestStateChange(RobotMicroAIStates.Approach);
                }
                return;
            }
        }
    }
}
