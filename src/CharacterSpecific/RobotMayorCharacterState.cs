/*
 * Builds the base for the robot mayor's move states on top of the generic character state. It adds
 * typed wrappers that cast the robot's state enum to the int IDs the machine uses, a typed
 * controller accessor, its own hit handling, and helpers that start flame attacks and choose the
 * active collision clip. Hits here never move the robot: damage, a sound and a hit flash are
 * applied, and only a result code comes back.
 */
using EddsXNAPatternsV2.FiniteStateMachines;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using SkinningSample.Collision;
using SkinningSample.Gamer;

namespace SkinningSample.CharacterSpecific
{
    class RobotMayorCharacterState : CharacterMovesState
    {
        /// <summary>
        /// Null until linked, and also null when the machine is of another type.
        /// </summary>
        protected RobotMayorCharacterStateMachine derivedParentLink;

        protected override void SetDerivedClassesParentLink()
        {
            derivedParentLink = parentMachine as RobotMayorCharacterStateMachine;
        }

        /// <summary>
        /// Both overloads ignore the request when no machine is set.
        /// </summary>
        public void RequestStateChange(RobotMayorCharacterStates stateID)
        {
            if (parentMachine != null)
            {
                parentMachine.RequestStateChange((int)stateID);
            }
        }

        public void RequestStateChange(RobotMayorCharacterStates stateID, bool runNextState)
        {
            if (parentMachine != null)
            {
                parentMachine.RequestStateChange((int)stateID, runNextState);
            }
        }

        /// <summary>
        /// Returns null when unlinked or when the controller is not a
        /// RobotMayorCharacterController. The flame, clip and hit-flash helpers below use the
        /// result without checking.
        /// </summary>
        public RobotMayorCharacterController GetCharacterController()
        {
            if (derivedParentLink == null)
            {
                return null;
            }

            if (derivedParentLink.parentCharacterController == null)
            {
                return null;
            }

            return derivedParentLink.parentCharacterController as RobotMayorCharacterController;
        }

        public bool UniversalCollisionMessagesDispatcher_General(RobotMayorCharacterStates knockDown_StateId, RobotMayorCharacterStates knockBack_StateId)
        {
            return base.UniversalCollisionMessagesDispatcher_General((int)knockDown_StateId, (int)knockBack_StateId);
        }

        public bool UniversalCollisionMessagesDispatcher_KnockDownOnly(RobotMayorCharacterStates knockDown_StateId)
        {
            return base.UniversalCollisionMessagesDispatcher_General((int)knockDown_StateId, 0);
        }

        public bool UniversalCollisionMessagesDispatcher_KnockBackOnly(RobotMayorCharacterStates knockBack_StateId)
        {
            return base.UniversalCollisionMessagesDispatcher_General(0, (int)knockBack_StateId);
        }

        public bool UniversalCollisionMessagesDispatcher_DoNotDispatch()
        {
            // Routes both knock-down and knock-back to WalkAndStance through the general
            // dispatcher.
            return UniversalCollisionMessagesDispatcher_General(RobotMayorCharacterStates.WalkAndStance, RobotMayorCharacterStates.WalkAndStance);
        }

        /// <summary>
        /// Only the first Hit message counts, and damage is always applied to it. Throw messages
        /// and other types are ignored, so this path never launches the robot.
        /// </summary>
        public UPHandleHitPriority HandleHitMessagesForRobot()
        {
            UPHandleHitPriority return_val = UPHandleHitPriority.NoResponse;
            CollisionMessagesQueue mes_Q = GetCharacterCollisionMessageQueue();
            var all_messages = mes_Q.GetQueue();
            foreach (CollisionMessage mes in all_messages)
            {
                if (mes.messageType == CollisionMessageTypeEnum.Hit)
                {
                    Energy_TakeDamage(mes);
                    return_val = ROBOT_Handle_MessageType_Hit(mes);
                    return return_val;
                }
            }

            return return_val;
        }

        /// <summary>
        /// KnockDown and KnockBack get identical handling. A hit with neither flag gives NoResponse
        /// and plays no sound.
        /// </summary>
        private UPHandleHitPriority ROBOT_Handle_MessageType_Hit(CollisionMessage message)
        {
            UPHandleHitPriority return_val = UPHandleHitPriority.NoResponse;
            if (EnumHelper.IsFlagSet(message.miscProperty, MiscMoveProperty.KnockDown))
            {
                HitResponse_Sound();
                return_val = ROBOT_Handle_MessageType_Hit_KnockBack(message);
            }
            else if (EnumHelper.IsFlagSet(message.miscProperty, MiscMoveProperty.KnockBack))
            {
                HitResponse_Sound();
                return_val = ROBOT_Handle_MessageType_Hit_KnockBack(message);
            }

            return return_val;
        }

        /// <summary>
        /// Plays the robot hit sound and starts the controller's hit flash.
        /// </summary>
        private void HitResponse_Sound()
        {
            AudioManager.PlaySound(SoundNames.RobotHit1);
             RobotMayorCharacterController controller = GetCharacterController();
             controller.hitFlashCounter.Hit();
        }


        /// <summary>
        /// Leaves velocity and facing unchanged. It reports HitBack, or HitBackDead once energy is
        /// gone.
        /// </summary>
        private UPHandleHitPriority ROBOT_Handle_MessageType_Hit_KnockBack(CollisionMessage message)
        {
            UPHandleHitPriority return_val = UPHandleHitPriority.HitBack;
            Vector3 knockDirection = message.knockDirection;

           

            if (Energy_IsDead())
            {
                return_val = UPHandleHitPriority.HitBackDead;
            }

            return return_val;
        }

        /// <summary>
        /// Passes false to the controller; the puff variant below passes true.
        /// </summary>
        public void ThrowFlames()
        {
             RobotMayorCharacterController controller = GetCharacterController();
             controller.ThrowFlames(false);
        }

        public void ThrowFlames_Puff()
        {
            RobotMayorCharacterController controller = GetCharacterController();
            controller.ThrowFlames(true);
        }


        public void SetCollisionClipTo_Null()
        {
             RobotMayorCharacterController controller = GetCharacterController();
             controller.SetCurrentCollisionClip_ToNull();
        }

        public void SetCollisionClipTo_WalkStance()
        {
             RobotMayorCharacterController controller = GetCharacterController();
             // Rewinds the clip to frame 0 before making it current, so its collision timeline
             // starts from the beginning.
             controller.WalkStanceCollisionClip.timeline.MoveToFrame(0);
             controller.SetCurrentCollisionClip(controller.WalkStanceCollisionClip);
        }

        public void SetCollisionClipTo_JumpStomp(int individual_move_number)
        {
            RobotMayorCharacterController controller = GetCharacterController();
            controller.JumpStompCollisionClip.timeline.MoveToFrame(0);
            // Tags the clip with the caller's individual move number.
            controller.SetCurrentCollisionClip(individual_move_number, controller.JumpStompCollisionClip);
        }

        public void SetCollisionClipTo_Flame()
        {
            RobotMayorCharacterController controller = GetCharacterController();
            // Starts at frame 4 instead of 0 and uses the controller's own flame move counter as
            // the move number.
            controller.FlameCollisionClip.timeline.MoveToFrame(4);
            controller.SetCurrentCollisionClip(controller.cycleFlamesCollisionClip_IndividualMoveCounter, controller.FlameCollisionClip);
        }
    }
}
