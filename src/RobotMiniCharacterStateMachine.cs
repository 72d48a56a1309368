/*
 * Maps RobotMiniCharacterStates to three state objects: walk/stance, roar and explode/die. It
 * requests WalkAndStance both when built and when refreshed. The enum-typed wrappers cast to int,
 * so state keys and requests use the same values.
 */
namespace SkinningSample
{
    namespace CharacterSpecific
    {
        class RobotMiniCharacterStateMachine : CharacterMovesMachine
        {
            public RobotMiniCharacterStateMachine(CharacterController parent)
                : base(parent)
            {
                RequestStateChange(RobotMiniCharacterStates.WalkAndStance);
            }


            public override void RefreshAllToStartUp()
            {
                RequestStateChange(RobotMiniCharacterStates.WalkAndStance);
            }

            protected override void BuildDerivedStateMachine()
            {
                AddState(RobotMiniCharacterStates.WalkAndStance, new RobotMiniWalkAndStanceState());
                AddState(RobotMiniCharacterStates.Roar, new RobotMiniRoarState());
                AddState(RobotMiniCharacterStates.Explode, new RobotMiniExplodeAndDieState());
            }

            /// <summary>
            /// The int cast here must match the cast in AddState, or requests will not find their
            /// state.
            /// </summary>
            protected void RequestStateChange(RobotMiniCharacterStates stateID)
            {
                RequestStateChange((int)stateID);
            }

            void AddState(RobotMiniCharacterStates stateID, RobotMiniCharacterState state)
            {
                AddState((int)stateID, state);
            }
        }
    }
}
