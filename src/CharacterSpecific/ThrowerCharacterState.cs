/*
 * Base class for the thrower character's move states. It links each state to its
 * ThrowerCharacterStateMachine and turns ThrowerCharacterStates values into the int ids that the
 * parent machine uses. It also narrows the shared collision dispatcher to handle knock-down only
 * or knock-back only.
 */
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;


namespace SkinningSample.CharacterSpecific
{
    class ThrowerCharacterState : CharacterMovesState
    {
        protected ThrowerCharacterStateMachine derivedParentLink;


        protected override void SetDerivedClassesParentLink()
        {
            // Uses an as cast, so if the parent is any other machine type the link stays null and
            // GetCharacterController then returns null.
            derivedParentLink = parentMachine as ThrowerCharacterStateMachine;
        }


        /// <summary>
        /// Does nothing when the state has no parent machine yet.
        /// </summary>
        public void RequestStateChange(ThrowerCharacterStates stateID)
        {
            if (parentMachine != null)
            {
                parentMachine.RequestStateChange((int)stateID);
            }
        }


        public void RequestStateChange(ThrowerCharacterStates stateID, bool runNextState)
        {
            if (parentMachine != null)
            {
                parentMachine.RequestStateChange((int)stateID, runNextState);
            }
        }


        // Get logic:
        public ThrowerCharacterController GetCharacterController()
        {
            // Each missing link returns null rather than throwing. Callers get null when the state
            // is detached or when the controller is not a ThrowerCharacterController.
            if (derivedParentLink == null)
                return null;

            if (derivedParentLink.parentCharacterController == null)
                return null;

            return derivedParentLink.parentCharacterController as ThrowerCharacterController;
        }


        // This helper function is used by many many other move-state classes of this character:
        public bool UniversalCollisionMessagesDispatcher_General(ThrowerCharacterStates knockDown_StateId, ThrowerCharacterStates knockBack_StateId)
        {
            return base.UniversalCollisionMessagesDispatcher_General((int)knockDown_StateId, (int)knockBack_StateId);
        }

        public bool UniversalCollisionMessagesDispatcher_KnockDownOnly(ThrowerCharacterStates knockDown_StateId)
        {
            // Same dispatcher as the general version, with 0 in the knock-back slot. KnockBackOnly
            // mirrors this with 0 in the knock-down slot.
            return base.UniversalCollisionMessagesDispatcher_General((int)knockDown_StateId, 0);
        }

        public bool UniversalCollisionMessagesDispatcher_KnockBackOnly(ThrowerCharacterStates knockBack_StateId)
        {
            return base.UniversalCollisionMessagesDispatcher_General(0, (int)knockBack_StateId);
        }
    }
}
