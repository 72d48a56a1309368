
namespace SkinningSample.CharacterSpecific
{
    /// <summary>
    /// Defines Robot micro's finite state machine
    /// </summary>
    class RobotMicroCharacterStateMachine : CharacterMovesMachine
    {
        /// <summary>
        /// constructor: pass top level to the base constructor
        /// and request the start state.
        /// </summary>
        public RobotMicroCharacterStateMachine(CharacterController parent)
            : base(parent)
        {
            // The start state is requested in the constructor, and again by RefreshAllToStartUp so
            // that a reused pooled character begins in the same state.
            RequestStateChange(RobotMicroCharacterStates.WalkAndStance);
        }

        public override void RefreshAllToStartUp()
        {
            RequestStateChange(RobotMicroCharacterStates.WalkAndStance);
        }

        /// <summary>
        /// Just build the leaf level nodes, tells the base
        /// the actual states that need to be instanced for
        /// use by the character
        /// </summary>
        protected override void BuildDerivedStateMachine()
        {
            AddState(RobotMicroCharacterStates.WalkAndStance, new RobotMicroWalkAndStanceState());
            AddState(RobotMicroCharacterStates.Jump, new RobotMicroJumpState());
            // The Die state reuses RobotMicroGroundedState and has no separate die state class.
            AddState(RobotMicroCharacterStates.Die, new RobotMicroGroundedState());
        }

        //shortcut to hide required cast
        protected void RequestStateChange(RobotMicroCharacterStates stateID)
        {
            // This hides the base RequestStateChange(int) so callers pass the typed enum. The cast
            // to int must map onto the same IDs that were registered through AddState.
            base.RequestStateChange((int)stateID);
        }
        //shortcut to hide required cast
        private void AddState(RobotMicroCharacterStates stateID, RobotMicroCharacterState state)
        {
            base.AddState((int)stateID, state);
        }
    }
}
