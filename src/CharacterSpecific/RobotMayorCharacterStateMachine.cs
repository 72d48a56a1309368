/*
 * Maps the robot mayor's state enumeration onto the generic integer-keyed move machine.
 * BuildDerivedStateMachine registers one new state object for each of seven enum values. The typed
 * RequestStateChange and AddState overloads cast the enum to int before calling the base class.
 * The machine requests WalkAndStance when it is constructed and again whenever it is refreshed for
 * reuse.
 */
using SkinningSample.Collision;

namespace SkinningSample.CharacterSpecific
{
    class RobotMayorCharacterStateMachine : CharacterMovesMachine
    {

        #region Construction - Creation

        public RobotMayorCharacterStateMachine(CharacterController parent)
            : base(parent)
        {
            RequestStateChange(RobotMayorCharacterStates.WalkAndStance);
        }


        public override void RefreshAllToStartUp()
        {
            // Puts a reused machine back into WalkAndStance, the same state the constructor
            // requests.
            RequestStateChange(RobotMayorCharacterStates.WalkAndStance); 
        }


        protected override void BuildDerivedStateMachine()
        {

            AddState(RobotMayorCharacterStates.WalkAndStance, new RobotMayorWalkAndStanceState());            
            AddState(RobotMayorCharacterStates.FootStompShort, new RobotMayorFootStompState());
            AddState(RobotMayorCharacterStates.Roar, new RobotMayorRoarState());
            AddState(RobotMayorCharacterStates.Die, new RobotMayorDeathShakeState());
            AddState(RobotMayorCharacterStates.TurningFlame, new RobotMayorTurningFlameState());
            AddState(RobotMayorCharacterStates.RunningStomp, new RobotMayorStompingRunState());
            AddState(RobotMayorCharacterStates.Jump, new RobotMayorJumpState());
            
        }

        #endregion








        #region Change State - Character Specific : Overloaded function that only allows character specific enumerations

        /// <summary>
        /// Taking the robot enum instead of an int keeps other characters' state IDs out of these
        /// calls. The int cast here must match the keys that AddState registers.
        /// </summary>
        protected void RequestStateChange(RobotMayorCharacterStates stateID)
        {
            base.RequestStateChange((int)stateID);
        }

        private void AddState(RobotMayorCharacterStates stateID, RobotMayorCharacterState state)
        {
            // Only RobotMayorCharacterState objects can be registered, keyed by the same int cast
            // that RequestStateChange uses.
            base.AddState((int)stateID, state);
        }

        #endregion

    }
}
