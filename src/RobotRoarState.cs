/*
 * Roar state for a robot that plays the roar animation over a 150-frame timeline while keeping the
 * walk-stance collision clip. It plays the roar sound at 45% through and returns to
 * walk-and-stance at the end. A death-priority hit switches to the die state first, and the boss
 * low-energy check runs after each frame.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample.GameWorld;
using SkinningSample.Particles;

namespace SkinningSample
{
    class RobotRoarState : RobotCharacterState
    {
        private FrameTimeline moveTimeline;

        public RobotRoarState() : base()
        {
            moveTimeline = new FrameTimeline(25);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            Reset();

            // entering 
            moveTimeline = new FrameTimeline(150);
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Update()
        {
            if (UPHandleHitPriority.HitBackDead == HandleHitMessagesForRobot())
            {
                base.RequestStateChange((int)RobotCharacterStates.Die);
                return;
            }

            // anim lock to our count
            RobotCharacterController controller = GetRobotCharacterController();

            // to anim's
            controller.RoarClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            controller.animModelController.BlendAnimClipsOverwrite(controller.RoarClip);

            // to collision clip
            SetCollisionClipTo_WalkStance();

            // Runs before the timeline advances, so the position checks see this frame's position.
            CheckForTransitionConditions();

            moveTimeline.Update();

            CheckToSeeIfWeAreBoss1AndLowOnEnergy();
        }

        public void CheckForTransitionConditions()
        {
            // Checked every frame, so the sound fires once when the timeline reaches 45%.
            if (this.moveTimeline.IsAtPosition(0.45f) == true)
            {
                AudioManager.PlaySound(SoundNames.RobotRoar);
            }

            if (this.moveTimeline.IsAtEnd() == true)
            {
                RequestStateChange((int)RobotCharacterStates.WalkAndStance);
            }
        }

    }
}
