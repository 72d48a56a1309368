/*
 * Zombie behaviour states build on this base. It adds a typed link to the zombie state machine and
 * wrappers that take ZombieCharacterStates values in place of raw ints.
 * SetDerivedClassesParentLink casts parentMachine to ZombieCharacterStateMachine, and
 * GetCharacterController reads the controller through that link, so it returns null until the link
 * has been set. State-change requests and collision dispatching cast the enum to int and forward
 * it to the base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SkinningSample.CharacterSpecific
{
    class ZombieCharacterState : CharacterMovesState
    {
       /// <summary>
       /// Typed copy of parentMachine. It stays null when the parent is not a
       /// ZombieCharacterStateMachine, because the "as" cast yields null instead of throwing.
       /// </summary>
       protected ZombieCharacterStateMachine derivedParentLink = null;

        protected override void SetDerivedClassesParentLink()
        {
            derivedParentLink = parentMachine as ZombieCharacterStateMachine;
        }

        /// <summary>
        /// Does nothing when no parent machine is attached; otherwise the enum is forwarded as its
        /// int value.
        /// </summary>
        public void RequestStateChange(ZombieCharacterStates stateID)
        {
            if (parentMachine != null)
            {
                parentMachine.RequestStateChange((int)stateID);
            }
        }
        public void RequestStateChange(ZombieCharacterStates stateID, bool runNextState)
        {
            if (parentMachine != null)
            {
                parentMachine.RequestStateChange((int)stateID, runNextState);
            }
        }
        /// <summary>
        /// Returns null in three cases: the typed link is missing, the link has no controller, or
        /// the controller is not a ZombieCharacterController.
        /// </summary>
        public ZombieCharacterController GetCharacterController()
        {
            if (derivedParentLink == null)
            {
                return null;
            }
            if (derivedParentLink.parentCharacterController == null)
            {
                return null;
            }
            return derivedParentLink.parentCharacterController as ZombieCharacterController;
        }

        /// <summary>
        /// The comparison is strict. With a limit of 5, a counter of 5 is not bored and 6 is.
        /// Without a controller this is always false.
        /// </summary>
        protected bool HasGottenBored(int time_to_get_bored_in_seconds)
        {
            ZombieCharacterController cc = GetCharacterController();
            if (cc == null)
            {
                return false;
            }

            return (cc.GaryGetsBoredCounter > time_to_get_bored_in_seconds);
        }

        /// <summary>
        /// Unlike HasGottenBored, this method does not check for null, so calling it with no
        /// controller throws a NullReferenceException.
        /// </summary>
        public void SetCurrentCollisionClipTo_ZombieWalkStance( bool isDangerousToTouch)
        {
           ZombieCharacterController cc = GetCharacterController();
           cc.SetZombieWalkStanceCollisionClip(isDangerousToTouch);
        }

        /// <summary>
        /// The two enum values are cast to int and passed to the base class's int overload.
        /// </summary>
        public bool UniversalCollisionMessagesDispatcher_General(ZombieCharacterStates knockDown_StateId,
                                                          ZombieCharacterStates knockBack_StateId)
        {
            return base.UniversalCollisionMessagesDispatcher_General((int)knockDown_StateId,
                                                          (int)knockBack_StateId);
        }

        /// <summary>
        /// Passes 0 in the knock-back slot and the given state in the knock-down slot.
        /// </summary>
        public bool UniversalCollisionMessagesDispatcher_KnockDownOnly(ZombieCharacterStates knockDown_StateId)
        {
            return base.UniversalCollisionMessagesDispatcher_General((int)knockDown_StateId,
                                                          0);
        }
        /// <summary>
        /// Mirror of the knock-down-only wrapper: 0 goes in the knock-down slot.
        /// </summary>
        public bool UniversalCollisionMessagesDispatcher_KnockBackOnly(ZombieCharacterStates knockBack_StateId)
        {
            return base.UniversalCollisionMessagesDispatcher_General(0,
                                                          (int)knockBack_StateId);
        }
        /// <summary>
        /// Passes WalkAndStance in both the knock-down and the knock-back slots.
        /// </summary>
        public bool UniversalCollisionMessagesDispatcher_DoNotDispatch()
        {
            return UniversalCollisionMessagesDispatcher_General(ZombieCharacterStates.WalkAndStance, ZombieCharacterStates.WalkAndStance);                                         
        }
    }
    
}
