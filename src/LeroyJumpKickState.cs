/*
 * Leroy's jump kick, driven frame by frame by Update. Entry resets the timelines, takes a fresh
 * move number, stores the character's current forward axis as the travel direction and gives an
 * upward speed. Each update moves the character forward at a fixed rate and integrates its height
 * under a gravity that is weaker for the first frames. From jump-timeline frame 7 it switches the
 * pose from the jump clip to the jump kick clip, turning the attack collision on only above a
 * height of 0.3. Landing below height zero requests WalkAndStance, and a dispatched knockdown or
 * knockback ends the update early.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using EddsXNAPatternsV2;

using SkinningSample.Collision;

namespace SkinningSample
{
    class LeroyJumpKickState : LeroyCharacterState
    {
        private FrameTimeline moveTimeline;
        private FrameTimeline jumpKickTimeline;
        private FrameTimeline punchGroundTimeline;
        private float jumpHeight;
        private bool isJumpKicking;
        private bool isPunchingGround;
        private bool isOnGroundNow;
        private int numFramesOnGroundAfterPunch;
        private Vector3 worldSpDirectionTravelling;
        private float jHeight;
        private FrameTimeline jumpTimeline;
        private float jump_speed;

        /// <summary>
        /// Identifies this jump kick's hitbox when passed to SetCurrentCollisionClip. A new value
        /// is drawn on each Enter.
        /// </summary>
        private UInt16 individualMoveNumber = 0;

        public LeroyJumpKickState()
        {
            individualMoveNumber = 0;
            this.moveTimeline = new FrameTimeline(40, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            this.jumpKickTimeline = new FrameTimeline(15, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            this.jumpTimeline = new FrameTimeline(1000, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            this.punchGroundTimeline = new FrameTimeline(15, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);

            this.Reset();
        }

        private void Reset()
        {
            this.moveTimeline.SetDuration(40);
            this.jumpHeight = 0;
            this.moveTimeline.Reset(FrameTimelineState.Playing);
            this.jumpKickTimeline.Reset(FrameTimelineState.Stopped);
            this.punchGroundTimeline.Reset(FrameTimelineState.Stopped);
            this.isJumpKicking = false;
            this.isPunchingGround = false;
            this.isOnGroundNow = false;
            this.numFramesOnGroundAfterPunch = 0;

            this.worldSpDirectionTravelling = new Vector3();
            this.jHeight = 0;
            this.jumpTimeline.Reset(FrameTimelineState.Playing);
            this.jump_speed = 0;
        }

        public override void Enter()
        {
            this.Reset();

            this.individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();

            LeroyCharacterController characterController = this.GetLeroyCharacterController();

            // Taken once on entry and used unchanged on every frame of the jump.
            this.worldSpDirectionTravelling = characterController.axes.GetZAxis();

            this.jump_speed = 0.145145f;

            // The jump clip is restarted so the take-off pose plays from its start each time.
            characterController.Jump.timeline.Restart();


            AudioManager.PlaySound(SoundNames.Attack01m);
        }

        public override void Update()
        {
            // When the dispatcher returns true, the rest of the update is skipped, so the
            // character neither moves nor animates that frame.
            if (this.UniversalCollisionMessagesDispatcher_General((int)LeroyCharacterStates.KnockDown,
                                                                  (int)LeroyCharacterStates.KnockBack) == true)
            {
                return;
            }

            LeroyCharacterController characterController = this.GetLeroyCharacterController();

            
            float PartCovered = 1.3f; //this value would come in useful
            
            
            // 1.3 * 5 = 6.5 metres per second, converted into a per-frame distance by the world
            // metrics factor.
            float TotalWidthMoving = PartCovered * 5f;

            float distancePerFrame = TotalWidthMoving * GameWorldMetrics.WorldMetrics.MetresPerSecond_to_MPF;

            // Take-off: speed is added first and then reduced by 0.003, so from 0.145145 the first
            // frame rises to 0.145145 and leaves 0.142145. Afterwards 0.01 is removed before
            // adding, so the climb slows faster and then turns into a fall.
            if (this.jumpTimeline.CurrentFrame < 5)
            {
                this.jHeight += this.jump_speed;
                this.jump_speed -= 0.003f;
            }
            else
            {
                this.jump_speed -= 0.01f;

                this.jHeight += this.jump_speed;

                if (this.jHeight < 0f)
                {
                    this.jHeight = 0f;
                    // Landing is found here, when the height goes below zero; the height is
                    // clamped to the ground before the WalkAndStance request.
                    RequestStateChange((int)LeroyCharacterStates.WalkAndStance);
                }
            }

            Vector3 pos = characterController.axes.GetPosition();

            pos += this.worldSpDirectionTravelling * distancePerFrame;
            // Height is written straight into Y, so the jump is measured from Y = 0 rather than
            // from the starting height.
            pos.Y = this.jHeight;

            characterController.axes.SetPosition(ref pos);

            // The kick starts on jump-timeline frame 7. isJumpKicking then stays true for the rest
            // of the jump.
            if (this.jumpTimeline.CurrentFrame == 7)
            {
                isJumpKicking = true;
                this.jumpKickTimeline.Play();
            }

            //animate the leg up

            if (isJumpKicking == false)
            {
                // Before the kick, the jump clip plays at 1.5 speed and collision uses frame 0 of
                // the walk clip, so there is no kick hitbox yet.
                characterController.Jump.timeline.SetPlaySpeed(1.5f);
                characterController.animModelController.BlendAnimClipsOverwrite(characterController.Jump);

                characterController.WalkCollisionClip.timeline.MoveToFrame(0);
                characterController.SetCurrentCollisionClip(characterController.WalkCollisionClip);
            }
            else if (isJumpKicking == true)
            {
                float jumpkickingVal = this.jumpKickTimeline.PositionInPercentage0To1;

                jumpkickingVal = Math.Min(jumpkickingVal, 0.69f); //keep it in the air incase the player interupts, before it reaches the end (we add animations to the end so it seems stuck in air!

                characterController.JumpKick.timeline.MoveToPosition(jumpkickingVal);
                characterController.animModelController.BlendAnimClipsOverwrite(characterController.JumpKick);

                characterController.JumpKickCollisionClip.timeline.MoveToPosition(jumpkickingVal);

                // The kick hitbox is active only above a height of 0.3. Nearer the ground the walk
                // collision frame is used instead, so the kick stops hitting on the way down.
                if (this.jHeight > 0.3f)
                {
                    characterController.SetCurrentCollisionClip(this.individualMoveNumber,
                                            ((MiscMoveProperty.Immobile | MiscMoveProperty.IgnoreCollisionHitResponse)),
                                            characterController.JumpKickCollisionClip);
                }
                else
                {
                    characterController.WalkCollisionClip.timeline.MoveToFrame(0);
                    characterController.SetCurrentCollisionClip(characterController.WalkCollisionClip);
                }
            }

            // While rising, the jump clip advances only up to 45 percent and then holds that pose.
            // Once the character falls, it plays on at normal speed.
            if (this.jump_speed >= 0)
            {
                if (characterController.Jump.timeline.PositionInPercentage0To1 < 0.45f)
                {
                    characterController.Jump.timeline.Update();
                }
            }
            else
            {
                characterController.Jump.timeline.SetPlaySpeed(1f);
                characterController.Jump.timeline.Update();
            }

            // All timelines advance after being read, so the frame checks above see the value left
            // by the previous update.
            this.jumpKickTimeline.Update();

            this.jumpTimeline.Update();

            this.punchGroundTimeline.Update();



        }

    }
}
