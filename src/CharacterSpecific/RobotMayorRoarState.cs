/*
 * Plays the mayor robot's 150-frame roar. A fatal hit switches the machine to Die. Otherwise the
 * roar clip fully replaces the pose and collision uses the walk/stance clip. The roar sound plays
 * at 45% of the timeline, and at the end the machine moves on to TurningFlame. Enter must build
 * the 150-frame timeline before Update runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SkinningSample.GameWorld;
using SkinningSample.HUD;
using SkinningSample.Particles;

namespace SkinningSample.CharacterSpecific
{
    class RobotMayorRoarState : RobotMayorCharacterState
    {

        FrameTimeline moveTimeline;

        public RobotMayorRoarState()
            : base()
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
            this.Reset();

            // Replaces the constructor's 25-frame timeline. With 150 frames, the 0.45 sound cue
            // falls around frame 67.
            moveTimeline = new FrameTimeline(150);
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Update()
        {

            UPHandleHitPriority hitstate = this.HandleHitMessagesForRobot();
            if (UPHandleHitPriority.HitBackDead == hitstate)
            {
                this.RequestStateChange(RobotMayorCharacterStates.Die);
                return;
            }



            RobotMayorCharacterController charcontroller = this.GetCharacterController();

            charcontroller.RoarClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);

            // The roar clip overwrites the pose outright, with no blend from the last animation as
            // in the stomp state.
            charcontroller.animModelController.BlendAnimClipsOverwrite(charcontroller.RoarClip);





            this.SetCollisionClipTo_WalkStance();
            this.CheckForTransitionConditions();
            
            moveTimeline.Update();
        }

        public void CheckForTransitionConditions()
        {
            // The cue is keyed to a fraction rather than a frame, so it moves with the timeline if
            // the length set in Enter changes.
            if (moveTimeline.IsAtPosition(0.45f))
            {
                AudioManager.PlaySound(SoundNames.RobotRoar);
            }







            if (moveTimeline.IsAtEnd())
            {

                // A finished roar always leads straight into the turning flame attack.
                this.RequestStateChange(RobotMayorCharacterStates.TurningFlame);
                return;

            }

        }

    }
}
