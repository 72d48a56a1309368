/*
 * The zombie's idle and walking state. Each Update reads the AI command queue, which can turn the
 * zombie, set its walk speed or request an attack state. It then plays either the walk clip or the
 * stance clip, blends it in, and moves the character forward in proportion to the speed. Two
 * 8-step timelines supply the blend weight. Whichever timeline is not in use is reset every frame,
 * so switching between walking and standing always blends from the start. Collision messages are
 * dispatched last, with KnockBack given for both hit kinds.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SkinningSample.CharacterSpecific
{
    class ZombieWalkAndStanceState : ZombieCharacterState
    {
        /// <summary>
        /// Both timelines are 8 steps long. Their PositionInPercentage0To1 value is used as the
        /// weight when blending from the previous animation.
        /// </summary>
        FrameTimeline stanceAnimTimeline;
        FrameTimeline walkAnimTimeline;

        public ZombieWalkAndStanceState()
            : base()
        {
            stanceAnimTimeline = new FrameTimeline(8, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            walkAnimTimeline = new FrameTimeline(8, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
        }
        /// <summary>
        /// Restarts both blends so that entering this state eases in from whatever clip played
        /// before.
        /// </summary>
        public override void Enter()
        {
            stanceAnimTimeline.Reset(FrameTimelineState.Playing);
            walkAnimTimeline.Reset(FrameTimelineState.Playing);
        }
        /// <summary>
        /// UpdateAI runs before the command queue is read. The grab flags are cleared before
        /// movement, and collision dispatch runs after movement.
        /// </summary>
        public override void Update()
        {
            UpdateAI();
            SetAbilityToGrabAndBeGrabbed(false);
            UpdateUsingAI();
            // KnockBack is passed for both the knock-down and the knock-back slot.
            UniversalCollisionMessagesDispatcher_General(ZombieCharacterStates.KnockBack,ZombieCharacterStates.KnockBack);
        }

        private void UpdateUsingAI()
        {
            CharacterController cc = GetCharacterControllerBaseClass();
            // Speed is zeroed every frame. The zombie therefore stands still unless a walk command
            // arrives in this frame's queue.
            cc.directionSpeed = 0.0f;

            LinkedList<CharacterMessage> theCharacterMessages = cc.AIReport_GetAICommandsQueue();
            // Commands are handled in queue order. If several turn or walk commands are queued,
            // the last one's value is the one that remains.
            foreach (CharacterMessage message in theCharacterMessages)
            {

                if (message.MessageIDasAICharacterCommands == AICharacterCommands.TurnToDirection)
                {
                    cc.Nav_SetDirectionTheCharacterIsFacing(message.floatData1);
                }
                else if (message.MessageIDasAICharacterCommands == AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency)
                {
                    cc.useIndependentWalkDirection = false;
                    cc.directionSpeed = message.floatData1;
                }
                else if (message.MessageIDasAICharacterCommands == AICharacterCommands.Attack)
                {
                    // The state-change request does not stop this frame's work. HandleWalking
                    // still runs afterwards.
                    this.RequestStateChange(ZombieCharacterStates.LurchingAttack);
                }
                else if (message.MessageIDasAICharacterCommands == AICharacterCommands.Attack_Kick)
                {
                    this.RequestStateChange(ZombieCharacterStates.GroundAttack);
                }
            }
            HandleWalking();
        }
        private void HandleWalking()
        {
            ZombieCharacterController cc = GetCharacterController();
            float totalSpeed = cc.directionSpeed;
            float unsafespeed = 1.5f;
            float mySpeed = 2.0f;
        
            // The walk clip's play speed comes from totalSpeed through MapTo, with bounds 0, 1,
            // 0.2 and mySpeed (2.0).
            float anims = EddsXNAPatternsV2.GeneralMathsHelpers.MapTo(0, 1, 0.2f, mySpeed, totalSpeed);
            //can lead to some warnings like megaman doing a spin round if anim clips speed is too fast but the clip is short anyway
            if (cc.directionSpeed > 0)
            {
                // Only the timeline of the active clip advances. The other one is reset at the end
                // of the branch.
                walkAnimTimeline.Update();
                cc.WalkClip.timeline.SetPlaySpeed(anims);                
                cc.WalkClip.Update();
                // The footstep sound plays only when the walk clip's current frame equals 60
                // exactly.
                if (cc.WalkClip.timeline.CurrentFrame == 60)
                {
                    AudioManager.PlaySound(SoundNames.ZombieFootstep);
                }
                cc.BlendAnimClips_BlendWithLastAnim(cc.WalkClip, walkAnimTimeline.PositionInPercentage0To1);
                // Resets the stance blend so that stopping blends the stance in from the start.
                stanceAnimTimeline.Reset(FrameTimelineState.Playing);
            }
            else
            {
                stanceAnimTimeline.Update();
                // The stance clip always plays at normal speed, unlike the walk clip, whose speed
                // is scaled.
                cc.StanceClip.timeline.SetPlaySpeed(1.0f);
                cc.StanceClip.Update();
                cc.BlendAnimClips_BlendWithLastAnim(cc.StanceClip, stanceAnimTimeline.PositionInPercentage0To1);
                // The stance sound plays when the stance clip's current frame equals 2 exactly.
                if (cc.StanceClip.timeline.CurrentFrame == 2)
                {
                    AudioManager.PlaySound(SoundNames.ZombieStance);
                }
                walkAnimTimeline.Reset(FrameTimelineState.Playing);
            }

            // Runs every frame in both branches, so the walk/stance collision clip is always
            // marked dangerous to touch.
            SetCurrentCollisionClipTo_ZombieWalkStance(true);
            cc.axes.SetPosition_YtoZero();
            // Forward distance per frame is 1.5 × 0.007458118 × speed. For example, a speed of 1.0
            // moves about 0.0112 units. A negative speed moves the zombie backwards while the
            // stance branch plays.
            cc.axes.MoveInLocalAxes(0.0f, 0.0f, 1.0f * unsafespeed * 0.007458118f * totalSpeed);

        }
    }
}
