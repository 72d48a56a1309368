/*
 * A robot state that spins in place while throwing flames until its move timeline ends, then goes
 * back to walk and stance. Enter picks a random turn direction and restarts the turning animation.
 * Each update first handles hits, switching to Die if the robot is dead, and then throws flames,
 * turns, plays footsteps with camera shake, sets the flame collision clip and checks the boss
 * low-energy event.
 */
using EddsXNAPatternsV2;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace SkinningSample
{
    class RobotTurningFlameState : RobotCharacterState
    {
        FrameTimeline moveTimeline;
        FrameTimeline walkCycleSoundTimeline;

        float turnDirection;

        public RobotTurningFlameState()
        {
            moveTimeline = new FrameTimeline(301);
            walkCycleSoundTimeline = new FrameTimeline(99, FrameTimelineLoopType.Loop);
            turnDirection = 1;
            // Reset also runs on every Enter, so re-entering the state restarts both timelines and
            // the turn direction.
            Reset();
        }

        void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            walkCycleSoundTimeline.Reset(FrameTimelineState.Playing);

            turnDirection = 1;
        }


        public override void Enter()
        {
            Reset();

            // Select left or right
            if (GenerateRandom.Chance_OneOutOf(2))
            {
                // Coin flip between -1 and 1. The sign scales both the rotation and the play speed
                // of the turning clip.
                turnDirection = -1;
            }
            else
            {
                turnDirection = 1;
            }

            // Force Anim Restart
            RobotCharacterController con = GetRobotCharacterController();
            // Only the turning clip is rewound; the other clips are positioned in TurningWalk.
            con.TurningLeftClip.timeline.MoveToFrame(0);

            AudioManager.PlaySound(SoundNames.RobotFlame);
        }


        // Common
        public override void Update()
        {
            // Hits are handled first, so a fatal hit leaves before any flames or movement this
            // update.
            if (UPHandleHitPriority.HitBackDead == HandleHitMessagesForRobot())
            {
                RequestStateChange(RobotCharacterStates.Die);
                return;
            }

            ThrowFlames();


            // Input for walking
            TurningWalk();

            // Collision
            SetCollisionClipTo_Flame();


            // Checked before the timelines advance, so the end is acted on in the update after the
            // timeline reaches it.
            CheckForTransitionConditions();


            // Timelines
            moveTimeline.Update();
            walkCycleSoundTimeline.Update();

            CheckToSeeIfWeAreBoss1AndLowOnEnergy();
        }


        public void CheckForTransitionConditions()
        {
            if (moveTimeline.IsAtEnd())
            {
                RequestStateChange(RobotCharacterStates.WalkAndStance);
            }
        }


        public void TurningWalk()
        {
            RobotCharacterController con = GetRobotCharacterController();

            // A fixed amount of rotation per update, multiplied by turnDirection, with no input
            // from the AI.
            float turnSpeed = 0.035f;

            // Turn
            con.axes.RotateAroundLocalYAxis(turnSpeed * turnDirection);

            // Footsteps fall at four points in each loop of the walk-cycle timeline, and each one
            // also shakes the camera.
            if (walkCycleSoundTimeline.IsAtPosition(0.25f) ||
                walkCycleSoundTimeline.IsAtPosition(0.50f) ||
                walkCycleSoundTimeline.IsAtPosition(0.75f) ||
                walkCycleSoundTimeline.IsAtPosition(0.99f))
            {
                AudioManager.PlaySound(SoundNames.RobotFootstep);
                SkinningSample.GameWorld.World.BG.ShakeCamera(GameWorld.CameraShake.Walker_Walk);
            }

            // Animation
            con.TurningLeftClip.timeline.SetPlaySpeed(0.6f * turnDirection);
            con.TurningLeftClip.Update();
            con.BlendAnimClipsOverwrite(con.TurningLeftClip);
            // The stance and walk clips are held at fixed positions while turning, not advanced.
            con.StanceClip.timeline.MoveToPosition(0);
            con.WalkClip.timeline.MoveToPosition(0.5f);
        }
    }
}
