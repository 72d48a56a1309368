/*
 * Runs a 301-frame flame attack in which the mayor robot spins in place, in a direction picked at
 * random on Enter, while throwing flames and using the flame collision clip. A second, looping
 * 99-frame timeline paces footstep sounds and camera shakes during the turn. A fatal hit switches
 * the machine to Die, and when the main timeline ends it returns to WalkAndStance. Both timelines
 * advance at the end of Update, after the checks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SkinningSample.GameWorld;
using SkinningSample.HUD;
using SkinningSample.Particles;

namespace SkinningSample.CharacterSpecific
{
    class RobotMayorTurningFlameState : RobotMayorCharacterState
    {

        FrameTimeline moveTimeline;
        FrameTimeline walkCycleSoundTimeline;
        float turnDirection;

        public RobotMayorTurningFlameState()
            : base()
        {
            moveTimeline = new FrameTimeline(301);
            // 33 × 3 = 99 frames per loop. TurningWalk plays four footsteps per loop, at 0.25,
            // 0.5, 0.75 and 0.99 of it.
            walkCycleSoundTimeline = new FrameTimeline(33 * 3, FrameTimelineLoopType.Loop);
            turnDirection = 1f;
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            walkCycleSoundTimeline.Reset(FrameTimelineState.Playing);
            turnDirection = 1f;
        }

        public override void Enter()
        {
            this.Reset();

            // The sign chosen here drives both the rotation and the turning clip's play speed, so
            // a -1 turn spins the other way and plays the clip backwards.
            if( EddsXNAPatternsV2.GenerateRandom.Chance_OneOutOf(2) )
            {
                this.turnDirection = -1f;
            
            }
            else
            {
                this.turnDirection = 1f;
            }



            RobotMayorCharacterController charcontroller = this.GetCharacterController();
            // The turning clip advances through its own Update instead of being scrubbed to a
            // timeline, so it is rewound to frame 0 on each entry.
            charcontroller.TurningLeftClip.timeline.MoveToFrame( 0 );

            AudioManager.PlaySound(SoundNames.RobotFlame);
        }

        public override void Update()
        {

            
            UPHandleHitPriority hitstate = this.HandleHitMessagesForRobot();
            if (UPHandleHitPriority.HitBackDead == hitstate)
            {
                this.RequestStateChange(RobotMayorCharacterStates.Die);
                return;
            }

            this.ThrowFlames();


            this.TurningWalk();
            
            this.SetCollisionClipTo_Flame();
            this.CheckForTransitionConditions();
            moveTimeline.Update();
            walkCycleSoundTimeline.Update();
        }

        public void CheckForTransitionConditions()
        {
            if (moveTimeline.IsAtEnd())
            {

                this.RequestStateChange(RobotMayorCharacterStates.WalkAndStance);
                return;

            }
        }

        public void TurningWalk()
        {
            RobotMayorCharacterController charcontroller = this.GetCharacterController();

            float turnspeed = 0.035f;

            // The robot turns by 0.035 per frame, in RotateAroundLocalYAxis's units, which adds up
            // to about 10.5 over the 301 frames.
            charcontroller.axes.RotateAroundLocalYAxis(this.turnDirection * turnspeed);




            // Checked against the looping timeline, so the four cues repeat on every 99-frame loop
            // while the robot is turning.
            if (walkCycleSoundTimeline.IsAtPosition(0.25f) || walkCycleSoundTimeline.IsAtPosition(0.5f) || walkCycleSoundTimeline.IsAtPosition(0.75f) || walkCycleSoundTimeline.IsAtPosition(0.99f))
            {
                AudioManager.PlaySound(SoundNames.RobotFootstep);
                World.BG.ShakeCamera(CameraShake.Walker_Walk);
            }



            // The same left-turn clip serves both directions: a speed of 0.6 for +1, and -0.6
            // (played backwards) for -1.
            charcontroller.TurningLeftClip.timeline.SetPlaySpeed(0.6f * this.turnDirection);
            charcontroller.TurningLeftClip.Update();
            charcontroller.BlendAnimClipsOverwrite(charcontroller.TurningLeftClip);


            // The stance and walk clips are parked at fixed positions each frame, 0 and halfway,
            // although the pose shown here comes only from the turning clip.
            charcontroller.StanceClip.timeline.MoveToPosition(0.0f);
            charcontroller.WalkClip.timeline.MoveToPosition(0.5f);
        }

    }
}
