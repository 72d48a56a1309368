/*
 * Runs one 70-frame foot stomp for the mayor robot. Each Update first handles hit messages and
 * switches to Die on a fatal hit. Otherwise it scrubs the stomp animation and its collision clip
 * to the same timeline fraction, blending in from the previous animation over the first fifth. At
 * frame 29 it plays the stamp sound and shakes the camera, and at the timeline's end it requests
 * WalkAndStance. Each Enter takes a fresh move number that is passed along with the collision
 * clip.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SkinningSample.GameWorld;
using SkinningSample.HUD;
using SkinningSample.Particles;

namespace SkinningSample.CharacterSpecific
{
    class RobotMayorFootStompState : RobotMayorCharacterState
    {

        FrameTimeline moveTimeline;
        ushort individualMoveCounter;
        bool haveGotHitConfirm;
        bool haveRequestedNextPunch;

        public RobotMayorFootStompState()
            : base()
        {
            moveTimeline = new FrameTimeline(25);
            individualMoveCounter = 0;
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            haveGotHitConfirm = false;
            haveRequestedNextPunch = false;
        }

        public override void Enter()
        {
            this.Reset();
            individualMoveCounter++;
            // The number taken here is handed to SetCurrentCollisionClip together with the stomp
            // collision clip on every frame of this stomp.
            individualMoveCounter = MiscHelpers.GenerateIndividualMoveNumberShort();

            // Replaces the constructor's 25-frame timeline, so the stomp lasts 70 frames and frame
            // 29 is about 41% of the way through.
            moveTimeline = new FrameTimeline(70);
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Update()
        {

            // Hit handling comes first, so a fatal hit returns before any pose or collision clip
            // is set for this frame.
            UPHandleHitPriority hitstate = this.HandleHitMessagesForRobot();
            if (UPHandleHitPriority.HitBackDead == hitstate)
            {
                this.RequestStateChange(RobotMayorCharacterStates.Die);
                return;
            }

            RobotMayorCharacterController charcontroller = this.GetCharacterController();

            charcontroller.FootStompShortClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);

            // The blend weight rises linearly from 0 at the start to 1 at 20% of the timeline,
            // then the clamp holds it at 1. For example, a position of 0.1 gives 0.5 and a
            // position of 0.5 gives 1.
            float blendimp_NoEffectAtStart = EddsXNAPatternsV2.GeneralMathsHelpers.Clamp0To1(EddsXNAPatternsV2.GeneralMathsHelpers.MapToBetween0And1(0.000f, 0.2f, moveTimeline.PositionInPercentage0To1));

            charcontroller.BlendAnimClips_BlendWithLastAnim(charcontroller.FootStompShortClip, blendimp_NoEffectAtStart);

            // The collision clip is scrubbed by the same fraction as the animation, so the hit
            // volumes stay in step with the stomp pose.
            charcontroller.StampShortCollisionClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            charcontroller.SetCurrentCollisionClip((individualMoveCounter), charcontroller.StampShortCollisionClip);


            if (moveTimeline.CurrentFrame == 29)
            {
                AudioManager.PlaySound(SoundNames.RobotStamp);

                World.BG.ShakeCamera(CameraShake.Walker_Walk);
            }


            this.CheckForTransitionConditions();
            moveTimeline.Update();
        }

        public void CheckForTransitionConditions()
        {
            // After a completed stomp, the machine always returns to WalkAndStance.
            if (moveTimeline.IsAtEnd())
            {
               
                this.RequestStateChange(RobotMayorCharacterStates.WalkAndStance);
                return;

            }
        }

    }
}
