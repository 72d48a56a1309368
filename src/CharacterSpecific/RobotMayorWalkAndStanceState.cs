/*
 * Runs the Robot Mayor's idle and walking behaviour each frame. A fatal hit switches it to Die;
 * otherwise the AI fills a command queue, which is turned into state changes, a facing and a walk
 * speed. HandleWalking then turns that speed into a walk or stance animation, footstep effects, a
 * collision clip and movement. The controller's directionSpeed carries the walk command from the
 * command loop to the walking code.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using SkinningSample.Collision;
using SkinningSample.GameWorld;

namespace SkinningSample.CharacterSpecific
{
    class RobotMayorWalkAndStanceState : RobotMayorCharacterState
    {
        /// <summary>
        /// Counts HandleWalking calls; divided by 60 it gives the id sent with the collision clip,
        /// so that id changes only once every 60 calls (0 to 59 give 0, 60 to 119 give 1).
        /// </summary>
        int del_move_id;

        #region Update: AI and input
        public override void Update()
        {
            if (UPHandleHitPriority.HitBackDead == HandleHitMessagesForRobot())
            {
                RequestStateChange(RobotMayorCharacterStates.Die);
                return;
            }
            RobotMayorCharacterController cc = GetCharacterController();

            SetAbilityToGrabAndBeGrabbed(false);

            UpdateAI();
            UpdateUsingAI();
        }

        private void UpdateUsingAI()
        {
            CharacterController cc = GetCharacterControllerBaseClass();
            // Cleared every frame, so the character walks only on frames where the AI sends a walk
            // command; with no such command HandleWalking takes the stance branch.
            cc.directionSpeed = 0f;

            LinkedList<CharacterMessage> commandsCopy = cc.AIReport_GetAICommandsQueue();
            // Commands are handled in queue order, so one frame can set facing and speed and also
            // request a state change; Jump and Attack_JumpKick both lead to Jump.
            foreach (CharacterMessage command in commandsCopy)
            {
                if (command.MessageIDasAICharacterCommands == AICharacterCommands.Jump)
                {
                    this.RequestStateChange(RobotMayorCharacterStates.Jump);
                }
                else if (command.MessageIDasAICharacterCommands == AICharacterCommands.TurnToDirection)
                {
                    cc.Nav_SetDirectionTheCharacterIsFacing(command.floatData1);
                }
                else if (command.MessageIDasAICharacterCommands == AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency)
                {
                    cc.directionSpeed = command.floatData1;
                }
                else if (command.MessageIDasAICharacterCommands == AICharacterCommands.Attack)
                {
                    this.RequestStateChange(RobotMayorCharacterStates.FootStompShort);
                }
                else if (command.MessageIDasAICharacterCommands == AICharacterCommands.Attack_Kick)
                {
                    this.RequestStateChange(RobotMayorCharacterStates.Roar);
                }
                else if (command.MessageIDasAICharacterCommands == AICharacterCommands.Attack_JumpKick)
                {
                    this.RequestStateChange(RobotMayorCharacterStates.Jump);
                }
                else if (command.MessageIDasAICharacterCommands == AICharacterCommands.Block)
                {
                    this.RequestStateChange(RobotMayorCharacterStates.RunningStomp);
                }
                
                
            }

            HandleWalking();
        }

        private void HandleWalking()
        {
            RobotMayorCharacterController cc = GetCharacterController();
            float speed = cc.directionSpeed;
            float walkSpeed = 4.0f;

            walkSpeed = 2f;
            
            float mod = GeneralMathsHelpers.MapTo(0f, 1f, 0.2f, 1f, speed);
            speed *= mod;


            if (cc.directionSpeed > 0f)
            {
                const int FWD_WALK_ANIM_OFFSET = 10;

                // These checks run before WalkClip.Update, so they test the frame reached on the
                // previous update: frames 109 and 226 give a footstep and camera shake, and frames
                // 10 and 123 give the motor sound.
                if (cc.WalkClip.timeline.CurrentFrame == 109 || cc.WalkClip.timeline.CurrentFrame == 226)
                {
                    AudioManager.PlaySound(SoundNames.RobotFootstep);
                    World.BG.ShakeCamera(CameraShake.Walker_Walk);
                }
                if (cc.WalkClip.timeline.CurrentFrame == 113 + FWD_WALK_ANIM_OFFSET || cc.WalkClip.timeline.CurrentFrame == FWD_WALK_ANIM_OFFSET)
                {
                    AudioManager.PlaySound(SoundNames.RobotMotor);
                }

                cc.WalkClip.Update();
                cc.BlendAnimClipsOverwrite(cc.WalkClip);
                cc.StanceClip.timeline.MoveToPosition(1f);
            }
            else
            {
                // Stepping the stance back by 0.1 per frame makes blend rise by 0.1 per frame:
                // after walking, the position goes 1, 0.9, 0.8, so blend goes 0.1, 0.2 and reaches
                // 1 after ten frames.
                cc.StanceClip.timeline.MoveToPosition(GeneralMathsHelpers.Clamp0To1(cc.StanceClip.timeline.PositionInPercentage0To1 - 0.1f));

                float blend = GeneralMathsHelpers.Clamp0To1(1f - cc.StanceClip.timeline.PositionInPercentage0To1);
                

                cc.BlendAnimClips_BlendWithLastAnim(cc.StanceClip, blend);
            }


            cc.WalkStanceCollisionClip.timeline.MoveToPosition(1f);
            cc.SetCurrentCollisionClip(del_move_id / 60, cc.WalkStanceCollisionClip);
            // Movement is applied in both branches, so any nonzero scaled speed moves the
            // character along local Z by 2 × 0.007458118 × speed per frame, even while the stance
            // plays.
            cc.axes.MoveInLocalAxes(0, 0, walkSpeed * 0.007458118f * speed);
            del_move_id++;
        }

        #endregion



    }
}
