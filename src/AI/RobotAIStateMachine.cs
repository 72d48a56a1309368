/*
 * Robot AI state machine that registers Initial, WalkTowards and Idle, keyed by their
 * RobotAIStates values cast to int. It requests Initial when built and again on
 * RefreshAllToStartUp, and SetDefaultState does nothing.
 */
using Microsoft.Xna.Framework;
using SkinningSample.CharacterSpecific;

namespace SkinningSample.AI
{
    public class RobotAIStateMachine : AIStateMachine
    {
        public RobotAIStateMachine()
            : base()
        {
        }


        protected override void BuildDerivedStateMachine()
        {
            // per derived class start

            AddState((int)RobotAIStates.Initial, new RobotInitial());
            AddState((int)RobotAIStates.WalkTowards, new RobotWalkTowards());
            AddState((int)RobotAIStates.Idle, new RobotIdle());

            RequestStateChange((int)RobotAIStates.Initial);

            // per derived class end
        }


        protected override void RefreshAllToStartUp()
        {
            RequestStateChange((int)RobotAIStates.Initial);
        }


        protected override void SetDefaultState()
        { }

        internal RobotCharacterController GetRobotCharacterController()
        {
            // The as cast gives null when the character in charge isn't a
            // RobotCharacterController.
            return characterInChargeOf as RobotCharacterController;
        }
    }
}
