/*
 * Walking and idle behaviour for the mini robot, driven by AI commands. Each Update refreshes the
 * AI, disables grabbing, and then reads this frame's AI command queue: turns set the facing, walk
 * commands set the speed, and an attack command asks for Roar once the robot has spent over 60
 * frames in this state. HandleWalking then picks the walk or stance clip, plays step sounds, sets
 * the walk-stance collision and moves the robot along its local Z. Collision messages are
 * dispatched with Roar as both the knock-down and the knock-back target.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkinningSample.Collision;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.CharacterSpecific
{
    class RobotMiniWalkAndStanceState : RobotMiniCharacterState
    {
        /// <summary>
        /// Counts Updates since Enter. Used only to hold off the Attack command for just over a
        /// second at 59.94 frames per second.
        /// </summary>
        private int num_frames_in_state;

        public RobotMiniWalkAndStanceState()
        {
            num_frames_in_state = 0;
        }

        public override void Enter()
        {
            num_frames_in_state = 0;
        }
        public override void Update()
        {
            //update AI
            UpdateAI();

            SetAbilityToGrabAndBeGrabbed(false);

            UpdateUsingAI();

            UniversalCollisionMessagesDispatcher_General(RobotMiniCharacterStates.Roar, RobotMiniCharacterStates.Roar);

            num_frames_in_state++;

        }

        private void UpdateUsingAI()
        {


            CharacterController cc = GetCharacterControllerBaseClass();

            // Reset on every frame, so the robot stops unless a walk command arrives in this
            // frame's queue.
            cc.directionSpeed = 0;


            LinkedList<CharacterMessage> messages = cc.AIReport_GetAICommandsQueue();

            foreach (CharacterMessage i in messages)
            {
                if (i.MessageIDasAICharacterCommands == AICharacterCommands.TurnToDirection)
                {
                    cc.Nav_SetDirectionTheCharacterIsFacing(i.floatData1);

                }
                else if (i.MessageIDasAICharacterCommands == AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency)
                {
                    cc.useIndependentWalkDirection = false;
                    cc.directionSpeed = i.floatData1;

                }
                else if (i.MessageIDasAICharacterCommands == AICharacterCommands.Attack)
                {
                    // The Attack command is ignored until 61 frames have passed, so a robot that
                    // has just entered this state cannot roar at once.
                    if (num_frames_in_state > 60)
                    {
                        RequestStateChange(RobotMiniCharacterStates.Roar);
                    }
                }
            }

            HandleWalking();
        }

        private void HandleWalking()
        {
            RobotMiniCharacterController rc = GetCharacterController();

            float dS = rc.directionSpeed;

            float speedOfEnemyInMetersPerSecond = 3.3f;
            float speedWayMaxRate = 3.1f;
            // Maps speed dS from the 0 to 1 range onto a walk playback rate between 0.20 and 3.1.
            // A dS of 0 gives 0.20 and a dS of 1 gives 3.1.
            float newWalkingRate =
                EddsXNAPatternsV2.GeneralMathsHelpers.MapTo
                (0, 1f,
                0.20f, speedWayMaxRate,
                dS);

            // Only a positive speed plays the walk clip. A speed of zero or below shows stance
            // frame 0 instead.
            if (rc.directionSpeed > 0)
            {
                AnimClip ac = rc.WalkClip;
                ac.timeline.SetPlaySpeed(newWalkingRate);

                ac.Update();
                rc.animModelController.BlendAnimClipsOverwrite(ac);
            }
            else
            {
                rc.StanceClip.timeline.MoveToPosition(0f);
                rc.animModelController.BlendAnimClipsOverwrite(rc.StanceClip);
            }

            // Step sounds are keyed to two frames of the walk clip's timeline.
            if (rc.WalkClip.timeline.CurrentFrame == 108 || rc.WalkClip.timeline.CurrentFrame == 226)
            {
                AudioManager.PlaySound(SoundNames.RobotMiniStepAndMotor);
            }
            SetCurrentCollisionClipTo_RobotWalkStance();


            // Snaps Y to 0 before moving, so the walk always stays on the ground plane.
            rc.axes.SetPosition_YtoZero();
            // Forward step per frame is 3.3 × 0.44704 / 59.94 × dS, about 0.0246 × dS. A negative
            // dS moves the robot backwards.
            rc.axes.MoveInLocalAxes(0, 0, speedOfEnemyInMetersPerSecond * (0.44704f * (1f / 59.94f)) * dS);
        }
    }
}
