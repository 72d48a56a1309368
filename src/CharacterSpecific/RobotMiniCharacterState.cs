/*
 * Base state for the mini robot's moves. It turns the robot's enum state IDs into the int IDs that
 * the shared parent machine expects, and it reaches the robot controller through a link typed to
 * the robot state machine. It also wraps the controller's collision clip setters and the base
 * collision message dispatcher, so derived states can choose knock-down and knock-back targets by
 * enum.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkinningSample.Collision;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.CharacterSpecific
{
    class RobotMiniCharacterState : CharacterMovesState
    {

        /// <summary>
        /// Set in SetDerivedClassesParentLink by an "as" cast, so it stays null when the parent
        /// machine is not a RobotMiniCharacterStateMachine.
        /// </summary>
        protected RobotMiniCharacterStateMachine derivedParentLink;

        protected override void SetDerivedClassesParentLink()
        {
            derivedParentLink = parentMachine as RobotMiniCharacterStateMachine;
        }

        /// <summary>
        /// Casts the enum to int for the generic machine and does nothing when no parent machine is
        /// attached.
        /// </summary>
        public void RequestStateChange(RobotMiniCharacterStates stateID)
        {
            if (this.parentMachine != null)
            {
                this.parentMachine.RequestStateChange((int)stateID);
            }
        }

        public void RequestStateChange(RobotMiniCharacterStates stateID, bool runNextState)
        {
            if (this.parentMachine != null)
            {
                this.parentMachine.RequestStateChange((int)stateID, runNextState);
            }
        }

        /// <summary>
        /// Returns null when the link is missing, when it has no controller, or when that
        /// controller is not a RobotMiniCharacterController.
        /// </summary>
        public RobotMiniCharacterController GetCharacterController()
        {
            if (derivedParentLink == null)
            {
                return null;
            }

            if (derivedParentLink.parentCharacterController == null)
            {
                return null;
            }

            return derivedParentLink.parentCharacterController as RobotMiniCharacterController;
        }


        /// <summary>
        /// The controller is used without a null check, so this needs a fully linked robot
        /// controller.
        /// </summary>
        public void SetCurrentCollisionClipTo_RobotWalkStance()
        {
            RobotMiniCharacterController rc = GetCharacterController();

            rc.SetRobotWalkStanceCollisionClip();
        }

        public void SetCurrentCollisionClipTo_ExplosionHit()
        {
            RobotMiniCharacterController rc = GetCharacterController();

            rc.SetRobotExplosionHitCollisionClip();
        }

        public bool UniversalCollisionMessagesDispatcher_General(RobotMiniCharacterStates knockDown_StateId, RobotMiniCharacterStates knockBack_StateId)
        {
            return base.UniversalCollisionMessagesDispatcher_General((int)knockDown_StateId, (int)knockBack_StateId);
        }

        public bool UniversalCollisionMessagesDispatcher_KnockDownOnly(RobotMiniCharacterStates knockDown_StateId)
        {
            // Passes 0 in the knock-back slot, so only the knock-down target is given as a robot
            // state.
            return base.UniversalCollisionMessagesDispatcher_General((int)knockDown_StateId, 0);
        }

        public bool UniversalCollisionMessagesDispatcher_KnockBackOnly(RobotMiniCharacterStates knockBack_StateId)
        {
            return base.UniversalCollisionMessagesDispatcher_General(0, (int)knockBack_StateId);
        }

        /// <summary>
        /// Gives WalkAndStance as both the knock-down and the knock-back target.
        /// </summary>
        public bool UniversalCollisionMessagesDispatcher_DoNotDispatch()
        {
            return UniversalCollisionMessagesDispatcher_General(RobotMiniCharacterStates.WalkAndStance, RobotMiniCharacterStates.WalkAndStance);
        }
    }
}
