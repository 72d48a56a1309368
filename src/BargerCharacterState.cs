/*
 * Base for Barger move states. It keeps a typed link to the BargerCharacterStateMachine, wraps
 * state-change requests so callers pass BargerCharacterStates values instead of ints, and forwards
 * the shared collision dispatcher with knock-down and knock-back reaction states. Requests do
 * nothing, and the controller lookup returns null, when the state is not attached to a matching
 * machine.
 */
#define release

using Microsoft.Xna.Framework;

using SkinningSample.Collision;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.Particles;
using SkinningSample.AI;
using SkinningSample.GameWorld;


namespace SkinningSample
{
    namespace CharacterSpecific
    {
        class BargerCharacterState : CharacterMovesState
        {
            /// <summary>
            /// Typed copy of parentMachine. It is null when the parent is unset or is not a
            /// BargerCharacterStateMachine.
            /// </summary>
            protected BargerCharacterStateMachine derivedParentLink;

            /// <summary>
            /// Refreshes the typed link. The as cast gives null on a type mismatch instead of
            /// throwing.
            /// </summary>
            protected override void SetDerivedClassesParentLink()
            {
                derivedParentLink = parentMachine as BargerCharacterStateMachine;
            }


            /// <summary>
            /// Does nothing when no machine is attached; otherwise the enum is passed on as its int
            /// value.
            /// </summary>
            public void RequestStateChange(BargerCharacterStates stateID)
            {
                if (parentMachine != null)
                {
                    parentMachine.RequestStateChange((int)stateID);
                }
            }

            public void RequestStateChange(BargerCharacterStates stateID, bool runNextState)
            {
                if (parentMachine != null)
                {
                    parentMachine.RequestStateChange((int)stateID, runNextState);
                }
            }

            /// <summary>
            /// Returns null when the link, its controller, or the controller's type does not match,
            /// so callers must check before using the clips.
            /// </summary>
            public BargerCharacterController GetCharacterController()
            {
                if (derivedParentLink == null)
                {
                    return null;
                }

                if (derivedParentLink.parentCharacterController == null)
                {
                    return null;
                }

                return derivedParentLink.parentCharacterController as BargerCharacterController;
            }


            #region Standard Messgae Handling

            /// <summary>
            /// Casts both reaction states to int for the base dispatcher and returns its result
            /// unchanged.
            /// </summary>
            public bool UniversalCollisionMessagesDispatcher_General(
                BargerCharacterStates knockDown_StateId, BargerCharacterStates knockBack_StateId)
            {
                return base.UniversalCollisionMessagesDispatcher_General(
                    (int)knockDown_StateId, (int)knockBack_StateId);
            }
            /// <summary>
            /// Passing 0 (no state) for the knockback state leaves only the knockdown reaction.
            /// </summary>
            public bool UniversalCollisionMessagesDispatcher_KnockDownOnly(
                BargerCharacterStates knockDown_StateId)
            {
                return base.UniversalCollisionMessagesDispatcher_General(
                    (int)knockDown_StateId, 0);
            }

            /// <summary>
            /// Passing 0 (no state) for the knockdown state leaves only the knockback reaction.
            /// </summary>
            public bool UniversalCollisionMessagesDispatcher_KnockBackOnly(
                BargerCharacterStates knockBack_StateId)
            {
                return base.UniversalCollisionMessagesDispatcher_General(
                    0, (int)knockBack_StateId);
            }

            #endregion
        }
    }
}
