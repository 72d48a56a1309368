/*
 * Runs the Fire and Ice character's dashing uppercut as two phases inside one state. First a
 * wind-up: shakeTimeline loops part of the special power move clip while the character turns
 * toward a human target. Then a forward dash driven by moveTimeline. Update picks the phase by
 * whether shakeTimeline has reached its end, and CheckTransition returns to walk and stance once
 * the dash timeline ends. Enter must run before Update so the move number and both timelines start
 * fresh.
 */
using System;

using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;


using SkinningSample.GameWorld;
using SkinningSample.Collision;
using SkinningSample.Particles;


namespace SkinningSample.CharacterSpecific
{
    /// <summary>
    /// move state for the dashing uppercut power move
    /// </summary>
    internal class FireAndIceDashingUppercutMoveState : FireAndIceCharacterState
    {
        /// <summary>
        /// Drives the dash phase; Reset gives it 24 frames, and its end is what finishes the whole
        /// move.
        /// </summary>
        FrameTimeline moveTimeline;
        /// <summary>
        /// Drives the wind-up phase; Reset gives it 90 frames, so the dash only starts after 90
        /// updates of wind-up.
        /// </summary>
        FrameTimeline shakeTimeline;

        /// <summary>
        /// Tags the dash collision clip so hits from one use of the move can be told apart from
        /// another; replaced on every Enter.
        /// </summary>
        ushort individualMoveNumber;

        public FireAndIceDashingUppercutMoveState() : base()
        {
            individualMoveNumber = 0;

            moveTimeline = new FrameTimeline(35);
            shakeTimeline = new FrameTimeline(35);


            Reset();
        }

        private void Reset()
        {
            int newDuration = 24;
            moveTimeline.ResetChangeDuration(FrameTimelineState.Playing, newDuration);

            // Wind-up lasts 90 frames: frames 0 to 69 keep turning toward the target, 70 onward
            // enlarges particles, and frame 85 plays the slide sound.
            shakeTimeline.ResetChangeDuration(FrameTimelineState.Playing, 90 - 0);
        }


        public override void Enter()
        {
            individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();
            Reset();

            AudioManager.PlaySound(SoundNames.PunchWhoosh);
            AudioManager.PlaySound(SoundNames.IanHiy);

            FireAndIceCharacterController c = GetCharacterController();

            // Rewinds the wind-up clip and restores normal speed; ShakingPart raises the speed to
            // 1.5 on each of its frames.
            c.SpecialPowerMoveClip.timeline.MoveToFrame(0);
            c.SpecialPowerMoveClip.timeline.SetPlaySpeed(1.0f);

        }


        public override void Update()
        {
            // Hit messages come first; if the dispatcher moves the character to knock down or
            // knock back, the rest of the move is skipped this frame.
            if (FI_UniversalCollisionMessagesDispatcher_General(FireAndIceCharacterStates.KnockDown,
                                                             FireAndIceCharacterStates.KnockBack))
                return;

            if (!shakeTimeline.IsAtEnd())
            {
                ShakingPart();
            }
            else     //when upshake has at the end - then start doing the dashing uppercut - only 
                //for fireAndice character - his power move.
            {
                DashingPunchPart();
            }
        }

        private void ShakingPart()
        {
            FireAndIceCharacterController c = GetCharacterController();

            float t = this.shakeTimeline.PositionInPercentage0To1;
          
            c.SpecialPowerMoveClip.timeline.SetPlaySpeed(1.5f);

            // The clip advances at 1.5 speed and is pulled back to 0.5 whenever it passes 0.7, so
            // the wind-up keeps replaying that slice of the animation until shakeTimeline ends.
            float startAt = 0.50f;
            //at on point the speed will be zero but position still need to However, the position still moves
            // or speed up is necessary this is that little area.

            float fadeOutSpeedAt = 0.7f;

            c.SpecialPowerMoveClip.Update();

            if (c.SpecialPowerMoveClip.timeline.PositionInPercentage0To1 > fadeOutSpeedAt)
            {
                c.SpecialPowerMoveClip.timeline.MoveToPosition(startAt);
            }


            //how hardsy particle starts.
            c.particleSizeIncrease = 1.0f;

            // Before frame 70 the character keeps turning toward the human target; from then on
            // its facing is fixed and particles grow to 1.5.
            if (shakeTimeline.CurrentFrame < 70)  //setting to ignore in case that the dude curls up into a madness of the stars only for fireandice dude
            {
                c.GetWorldCharacterParent().Hack_TurnTowardsHumanTarget();
            }
            else
            {
                c.particleSizeIncrease = 1.5f;
            }

            c.animModelController.BlendAnimClipsOverwrite(c.SpecialPowerMoveClip);
            // The walk collision clip, pinned to frame 0 and set without a move number, is used
            // for the whole wind-up.
            c.WalkCollisionClip.timeline.MoveToFrame(0);
            c.SetCurrentCollisionClip(c.WalkCollisionClip);

            if (shakeTimeline.CurrentFrame == 85)
                AudioManager.PlaySound(SoundNames.FireAndIceSlide);

            // Advanced last, so the frame checks above see the frame before this step.
            shakeTimeline.Update();
        }

        private void DashingPunchPart()
        {


            FireAndIceCharacterController c = GetCharacterController();

            float forwardAmount = 80f;

            // 80 metres per second converted to a per-frame step, then scaled by SlowdownCurve so
            // the dash starts at full speed and comes to rest at its end.
            float perFrameMovement = forwardAmount * GameWorldMetrics.WorldMetrics.MetresPerSecond_to_MPF;

            perFrameMovement *= SlowdownCurve(moveTimeline.PositionInPercentage0To1);

            c.axes.MoveInLocalAxes(0, 0, perFrameMovement);

            float timelinePosition = moveTimeline.PositionInPercentage0To1;

            // Animation and collision follow the same dash timeline position, keeping the visible
            // punch and its hit box in step.
            c.DashingUppercutClip.timeline.MoveToPosition(timelinePosition);
            c.animModelController.BlendAnimClipsOverwrite(c.DashingUppercutClip);

            c.DashingUppercutCollisionClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            c.SetCurrentCollisionClip(individualMoveNumber, c.DashingUppercutCollisionClip);

            moveTimeline.Update();
        }

        private float SlowdownCurve(float t)
        {
            float force = 0.4f;

            // 1 minus t to the power 0.4 drops steeply early: t = 0 gives 1, t = 0.5 gives about
            // 0.24, t = 1 gives 0. The clamps below keep the result within 0 to 1.
            float result = 1.0f - (float)Math.Pow(t, force);


            if (result > 1.0f)
                result = 1.0f;
            if (result < 0)
                result = 0;


            return result;
        }

        public override void CheckTransition()
        {
            // Only the dash timeline ends the move; the wind-up always plays out fully first.
            if (moveTimeline.IsAtEnd())
            {
                RequestStateChange(FireAndIceCharacterStates.WalkAndStance);
            }
        }

    }
}
