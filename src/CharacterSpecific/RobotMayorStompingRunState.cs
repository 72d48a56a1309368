/*
 * Drives the robot mayor's stomping run. Each frame it checks for a fatal hit and moves forward at
 * a fixed 13 metres per second. It plays the run clip at 2.4 speed, keeps a jump-stomp hit box
 * active, and plays footsteps with a camera shake twice per 33-frame loop. The run lasts as long
 * as moveTimeline. When that ends, the state picks a jump one time in three, otherwise walking.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using SkinningSample.GameWorld;


namespace SkinningSample.CharacterSpecific
{
    /// <summary>
    /// stomping run state
    /// </summary>
    /// <remarks>
    /// created for boss battle levels
    /// </remarks>
    internal class RobotMayorStompingRunState : RobotMayorCharacterState
    {

        FrameTimeline moveTimeline;
        FrameTimeline footStompSoundTimeline;
        ushort individualMoveCounter;

        public RobotMayorStompingRunState()
        {
            //aat real time speec move = 13m in 7 seconds
            //7 seconds at 60fps = 420 frames;
            moveTimeline = new FrameTimeline(320);
            // Loops every 33 frames and only times the footstep sounds.
            footStompSoundTimeline = new FrameTimeline(33, FrameTimelineLoopType.Loop);
            individualMoveCounter = 0;

            Reset();
        }

        private void Reset()
        {
            float distance = 13;
            // The duration is 7 divided by the per-frame step for 13 metres per second, truncated
            // to whole frames; it replaces the 320-frame timeline built in the constructor.
            float secondsNeededToComplete = 7 / (GameWorldMetrics.WorldMetrics.MetresPerSecond_to_MPF * distance);
            float totalFrames = secondsNeededToComplete;

            moveTimeline = new FrameTimeline((int)totalFrames);


            moveTimeline.Reset(FrameTimelineState.Playing);
            footStompSoundTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            Reset();

            // A new number on each entry, so every run counts as a separate move for the stomp hit
            // box.
            individualMoveCounter = MiscHelpers.GenerateIndividualMoveNumberShort();
            RobotMayorCharacterController r = GetCharacterController();
            r.RunClip.timeline.MoveToFrame(0);
        }

        public override void Update()
        {
            if (UPHandleHitPriority.HitBackDead == HandleHitMessagesForRobot())
            {
                RequestStateChange(RobotMayorCharacterStates.Die);
                return;
            }


            this.StompingRun();


            // Checked before the timelines advance, so the end test sees the frame reached by the
            // previous update.
            CheckForTransitionConditions();



            moveTimeline.Update();
            footStompSoundTimeline.Update();


        }

        /// <summary>
        /// check for an exit state condition
        /// </summary>
        public void CheckForTransitionConditions()
        {
            if (this.moveTimeline.IsAtEnd())
            {
                if (GenerateRandom.Chance_OneOutOf(3))
                {
                    this.RequestStateChange(RobotMayorCharacterStates.Jump);
                }
                else
                {
                    this.RequestStateChange(RobotMayorCharacterStates.WalkAndStance);
                }
            }
        }

        /// <summary>
        /// for the sake of this build, not being serious about positional stuff - just
        /// being fun and as close to the original as possible.
        /// </summary>
        public void StompingRun()
        {
            RobotMayorCharacterController rmController = GetCharacterController();
            
            float theSpeedToMove = 13;

            // Footsteps near the middle and the end of each loop, two per 33 frames.
            if (footStompSoundTimeline.IsAtPosition(0.49f) ||
                footStompSoundTimeline.IsAtPosition(0.99f))
            {
                AudioManager.PlaySound(SoundNames.RobotFootstep);
                World.BG.ShakeCamera(CameraShake.Walker_Walk);
            }

            rmController.RunClip.timeline.SetPlaySpeed(2.4f);
            rmController.RunClip.Update();

            rmController.BlendAnimClipsOverwrite(rmController.RunClip);

            // Stance and walk clips are held at fixed positions while the run clip alone drives
            // the pose.
            rmController.StanceClip.timeline.MoveToPosition(1.0f);
            rmController.WalkClip.timeline.MoveToPosition(0.0f);

            rmController.JumpStompCollisionClip.timeline.MoveToFrame(0);
            // The stomp collision clip is held at frame 0 and tagged with the move number, so the
            // robot keeps a hit box for the whole run.
            rmController.SetCurrentCollisionClip(individualMoveCounter, rmController.JumpStompCollisionClip);



            //the amount of movement per frame
            float amount = GameWorldMetrics.WorldMetrics.MetresPerSecond_to_MPF * theSpeedToMove;
            rmController.axes.MoveInLocalAxes(0, 0, amount);
        }
    }
}
