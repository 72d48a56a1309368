/*
 * Base class for robot move states. It links each state to its RobotCharacterStateMachine and
 * turns RobotCharacterStates values into int ids. It also offers helpers that subclasses call
 * every frame: hit handling that takes damage and reports how to respond, flame throwing, choice
 * of collision clip, and a check that raises a level event when the level-1 boss is low on energy.
 */
using System.Collections.Generic;
using System.Linq;
using EddsXNAPatternsV2;

using Microsoft.Xna.Framework;
using SkinningSample.Collision;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.GameWorld;


namespace SkinningSample
{
    class RobotCharacterState : CharacterMovesState
    {
        protected RobotCharacterStateMachine derivedParentLink;

        protected override void SetDerivedClassesParentLink()
        {
            // Uses an as cast, so a parent of any other type leaves the link null and
            // GetRobotCharacterController returns null.
            derivedParentLink = parentMachine as RobotCharacterStateMachine;
        }


        // Get logic:
        public RobotCharacterController GetRobotCharacterController()
        {
            // Each missing link returns null, so callers must expect null when the state is
            // detached or the controller is not a robot.
            if (derivedParentLink == null)
                return null;

            if (derivedParentLink.parentCharacterController == null)
                return null;

            return derivedParentLink.parentCharacterController as RobotCharacterController;
        }


        /// <summary>
        /// Does nothing when there is no parent machine.
        /// </summary>
        public void RequestStateChange(RobotCharacterStates stateID)
        {
            if (parentMachine != null)
            {
                parentMachine.RequestStateChange((int)stateID);
            }
        }


        public void RequestStateChange(RobotCharacterStates stateID, bool runNextState)
        {
            if (parentMachine != null)
            {
                parentMachine.RequestStateChange((int)stateID, runNextState);
            }
        }


        //
        // GENERAL ROBOT FUNCTIONS/TRANSITION
        //

        public UPHandleHitPriority HandleHitMessagesForRobot()
        {
            // NoResponse is what comes back when the queue holds no Hit message.
            UPHandleHitPriority ret = UPHandleHitPriority.NoResponse;

            CollisionMessagesQueue queue = GetCharacterCollisionMessageQueue();
            LinkedList<CollisionMessage> msgs = queue.GetQueue();

            // Only the first Hit message is handled. The break means later Hit messages in the
            // same queue cause no further damage during this call.
            foreach (CollisionMessage message in msgs)
            {
                if (message.messageType == CollisionMessageTypeEnum.Hit)
                {
                    // Once we have been hit -1 from our life amount
                    Energy_TakeDamage(message);

                    // Damage is taken before the response is chosen, so the dead check further
                    // down sees the energy left after this hit.
                    ret = ROBOT_Handle_MessageType_Hit(message);
                    break;
                }
            }

            return ret;
        }


        UPHandleHitPriority ROBOT_Handle_MessageType_Hit(CollisionMessage message)
        {
            UPHandleHitPriority ret = UPHandleHitPriority.NoResponse;

            // Knock-down and knock-back flags get the same sound, flash and response. A hit with
            // neither flag has still taken damage but returns NoResponse.
            if (Collision.EnumHelper.IsFlagSet(message.miscProperty, Collision.MiscMoveProperty.KnockDown))
            {
                HitResponse_Sound();
                ret = ROBOT_Handle_MessageType_Hit_KnockBack(message);
            }
            else if (Collision.EnumHelper.IsFlagSet(message.miscProperty, Collision.MiscMoveProperty.KnockBack))
            {
                HitResponse_Sound();
                ret = ROBOT_Handle_MessageType_Hit_KnockBack(message);
            }

            return ret;
        }


        void HitResponse_Sound()
        {
            AudioManager.PlaySound(SoundNames.RobotHit1);


            // ==<  Hit flash visual effect  >==
            RobotCharacterController con = GetRobotCharacterController();
            con.hitFlashCounter.Hit();
        }



        /// <summary>
        /// Returns HitBack, or HitBackDead when energy has run out after this hit.
        /// RobotTurningFlameState, for one, switches to Die on HitBackDead.
        /// </summary>
        UPHandleHitPriority ROBOT_Handle_MessageType_Hit_KnockBack(CollisionMessage message)
        {
            // Knockback we always respond at the next available moment.
            UPHandleHitPriority ret = UPHandleHitPriority.HitBack;

            // KNOCK BACK +++!
            Vector3 knockDir = message.knockDirection;

            if (Energy_IsDead() == true)
                ret = UPHandleHitPriority.HitBackDead;


            return ret;
        }



        //   ==<  Statics  >==

        public void ThrowFlames()
        {
            RobotCharacterController con = GetRobotCharacterController();

            // false asks for a full flame; ThrowFlames_Puff passes true instead.
            con.ThrowFlames(false);
        }


        public void ThrowFlames_Puff()
        {
            RobotCharacterController con = GetRobotCharacterController();

            con.ThrowFlames(true);
        }


        public void SetCollisionClipTo_Null()
        {
            RobotCharacterController con = GetRobotCharacterController();
            con.SetCurrentCollisionClip_ToNull();
        }



        public void SetCollisionClipTo_WalkStance()
        {
            RobotCharacterController con = GetRobotCharacterController();
            // Each setter rewinds its collision clip before installing it: walk stance to frame 0
            // and flame to frame 4.
            con.WalkStanceCollisionClip.timeline.MoveToFrame(0);
            con.SetCurrentCollisionClip(con.WalkStanceCollisionClip);
        }


        public void SetCollisionClipTo_Flame()
        {
            RobotCharacterController con = GetRobotCharacterController();
            con.FlameCollisionClip.timeline.MoveToFrame(4);
            // Only the flame clip is installed together with the controller's per-move counter.
            con.SetCurrentCollisionClip(con.cycleFlamesCollisionClip_IndividualMoveCounter, con.FlameCollisionClip);
        }


        //   ==<  Boss Helpers  >==

        // Assumes we are the boss already..  or at least, don't care if we are not
        protected void CheckToSeeIfWeAreBoss1AndLowOnEnergy()
        {
            // Both conditions must hold. The event is raised on every call while the boss stays
            // below 0.3, so at 25% energy it fires again on each update that calls this.
            if (CharacterWorldIDs.Lv1_Boss == GetWorldCharacterID() &&
                Energy_GetEnergyLevel_ZeroToOne() < 0.3f)
            {
                World.LevelEvents.EventProcess_RobotBossHasPassedLowEnergyThreshold();
            }
        }
    }
}
