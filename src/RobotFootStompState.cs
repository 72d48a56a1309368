/*
 * Foot-stomp attack for a robot. A 70-frame timeline drives the stomp animation, blended in from
 * the previous clip over the first fifth, and the stamp collision clip under a move number drawn
 * on each entry. At frame 29 it plays the stamp sound and shakes the camera, and at the timeline's
 * end it returns to walk-and-stance. A death-priority hit sends it to the die state before
 * anything else runs that frame.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample.GameWorld;
using SkinningSample.Collision;

namespace SkinningSample
{
    class RobotFootStompState : RobotCharacterState
    {
        private FrameTimeline moveTimeline;
        private ushort individualMoveCounter;
        private bool haveGotHitConfirm;
        private bool haveRequestedNextPunch;

        public RobotFootStompState()
            : base()
        {
            // Replaced by a 70-frame timeline in Enter; this one only exists before the first
            // entry.
            moveTimeline = new FrameTimeline(25);
            individualMoveCounter = 0;
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            this.haveGotHitConfirm = false;
            this.haveRequestedNextPunch = false;
        }

        public override void Enter()
        {
            Reset();

            // used to avoid switching from circle to non circle syncs
            this.individualMoveCounter++;
            // Replaces the incremented value, so the move number given to SetCurrentCollisionClip
            // comes from this helper.
            this.individualMoveCounter = MiscHelpers.GenerateIndividualMoveNumberShort();

            moveTimeline = new FrameTimeline(70);
            this.moveTimeline.Reset(FrameTimelineState.Playing);

            // we want the start of the move between again where we want it in the walk.
            RobotCharacterController controller = GetRobotCharacterController();
            controller.WalkClip.timeline.MoveToPosition(0.7f);
        }

        public override void Update()
        {
            // Checked first and returns, so a killing hit skips animation, collision and sound for
            // that frame.
            if (UPHandleHitPriority.HitBackDead == HandleHitMessagesForRobot())
            {
                base.RequestStateChange((int)RobotCharacterStates.Die);
                return;
            }

            // anim lock to our count
            RobotCharacterController controller = GetRobotCharacterController();

            // to anim's
            controller.FootStompShortClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);

            // to slowly separate us from the last anim clip over a certain amount of time
            float step_away_from_punch_blend = GeneralMathsHelpers.Clamp0To1(
                GeneralMathsHelpers.MapToBetween0And1(0f, 0.2f, moveTimeline.PositionInPercentage0To1));
            // The weight is progress mapped over 0 to 0.2 and clamped to 0..1, so it stops
            // changing after the first fifth of the timeline.
            controller.BlendAnimClips_BlendWithLastAnim(controller.FootStompShortClip, step_away_from_punch_blend);

            // to collision clip
            controller.StampShortCollisionClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            // The move number is passed with the clip, so one stomp's collision can be told apart
            // from the next.
            controller.SetCurrentCollisionClip(individualMoveCounter, controller.StampShortCollisionClip);

            // sounds
            if (moveTimeline.CurrentFrame == 29)
            {
                // Frame 29 of 70, about 41% through, is where the sound and camera shake fire
                // together.
                AudioManager.PlaySound(SoundNames.RobotStamp);
                World.BG.ShakeCamera(CameraShake.Walker_Walk);
            }

            CheckForTransitionConditions();

            moveTimeline.Update();

            // Runs after the timeline advances and after any transition request this frame.
            CheckToSeeIfWeAreBoss1AndLowOnEnergy();
        }

        public void CheckForTransitionConditions()
        {
            if (this.moveTimeline.IsAtEnd() == true)
            {
                RequestStateChange(RobotCharacterStates.WalkAndStance);
            }
        }

    }
}
