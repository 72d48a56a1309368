/*
 * Registers the eight Barger move states under their enum ids and requests WalkAndStance, both
 * when first built and on RefreshAllToStartUp. Its private wrappers only cast the enum ids to the
 * ints the base machine uses.
 */
#define release

using Microsoft.Xna.Framework;



namespace SkinningSample
{
    namespace CharacterSpecific
    {
        class BargerCharacterStateMachine : CharacterMovesMachine
        {
            public BargerCharacterStateMachine(CharacterController parent)
                : base(parent)
            {
                
            }

            public override void RefreshAllToStartUp()
            {
                RequestStateChange(BargerCharacterStates.WalkAndStance);
            }

            /// <summary>
            /// All states are added before the opening request, so WalkAndStance already exists
            /// when it is asked for.
            /// </summary>
            protected override void BuildDerivedStateMachine()
            {
                AddState(BargerCharacterStates.WalkAndStance, new BargerWalkAndStanceState());

                AddState(BargerCharacterStates.KnockBack, new BargerKnockBackState());
                AddState(BargerCharacterStates.KnockDown, new BargerKnockDownState());
                AddState(BargerCharacterStates.Grabbed, new BargerGrabbedState());

                AddState(BargerCharacterStates.Grounded, new BargerGroundedState());

                AddState(BargerCharacterStates.GetUp, new BargerGetUpState());
                AddState(BargerCharacterStates.KnockedDead, new BargerKnockedDeadState());

                AddState(BargerCharacterStates.Punch, new BargerPunchState());

                RequestStateChange(BargerCharacterStates.WalkAndStance);
            }
        

            /// <summary>
            /// Casts the enum to int for the base request.
            /// </summary>
            protected void RequestStateChange(BargerCharacterStates stateID)
            {
                RequestStateChange((int)stateID);
            }

            /// <summary>
            /// Accepts only BargerCharacterState objects, and keys each one by its enum id cast to
            /// int.
            /// </summary>
            private void AddState(BargerCharacterStates stateID, BargerCharacterState state)
            {
                AddState((int)stateID, state);
            }
        }
    }
}
