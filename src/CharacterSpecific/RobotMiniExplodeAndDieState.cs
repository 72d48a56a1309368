/*
 * Death sequence for the mini robot. Enter plays the big explosion sound and builds a per-frame
 * launch velocity pointing opposite the robot's facing direction, raised by the light hit
 * elevation. Each Update scrubs the die clip along a 20-frame timeline and applies gravity to that
 * velocity, then moves the robot without letting it go below the ground. It also spawns particles
 * on early even frames and keeps explosion-hit collision on only for frames 0, 1 and 3.
 * CheckTransition runs the energy, item-drop and removal step once, after frame 4.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkinningSample.Collision;
using SkinningSample.GlobalIdentifiers;
using EddsXNAPatternsV2;
using SkinningSample.Particles;

namespace SkinningSample.CharacterSpecific
{
    class RobotMiniExplodeAndDieState : RobotMiniCharacterState
    {
        FrameTimeline moveTimeline;
        /// <summary>
        /// Guards CheckTransition so the death and removal call runs only once per Enter.
        /// </summary>
        bool hack_just_died;

        /// <summary>
        /// Per-frame velocity. Enter sets it and KnockBackMovement lowers its Y by gravity on every
        /// Update.
        /// </summary>
        Vector3 deathFallDirection;



        public RobotMiniExplodeAndDieState()
        {
            moveTimeline = new FrameTimeline(20);



            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            hack_just_died = false;

            deathFallDirection = Vector3.Zero;

        }

        public override void Enter()
        {
            Reset();

            AudioManager.PlaySound(SoundNames.ExplosionBig);


            RobotMiniCharacterController rc = GetCharacterController();
            deathFallDirection = -rc.AIReport_GetDirectionVector();

            float fallSpeed;
            int vectorNum;

            HitResponses.GetHitResponseVectorAndSpeed(HitResponseDescription.Light, out vectorNum, out fallSpeed);
            deathFallDirection = MiscHelpers.HitElevationHelper(ref deathFallDirection, vectorNum);

            // Converts a per-second speed into a per-frame step at 59.94 frames per second. For
            // example, a speed of 6 becomes about 0.1 units per frame.
            deathFallDirection = deathFallDirection * (fallSpeed * (1f / 59.94f));

        }

        public override void Update()
        {
            RobotMiniCharacterController rc = GetCharacterController();

            // The die clip follows the timeline's 0 to 1 progress directly, so the crumple
            // finishes when the 20 frames have played.
            rc.DieClip.timeline.MoveToPosition(CrumpleAnim());

            rc.animModelController.BlendAnimClipsOverwrite(rc.DieClip);



            KnockBackMovement();

            AddParticles();

            SetExplosionHitCollision();

            moveTimeline.Update();
        }

        private void SetExplosionHitCollision()
        {
            // Explosion-hit collision is on for frames 0, 1 and 3 only. Frame 2 and every frame
            // from 4 on clear the collision clip.
            if (moveTimeline.CurrentFrame == 0 ||
                moveTimeline.CurrentFrame == 1 ||
                moveTimeline.CurrentFrame == 3)
            {
                SetCurrentCollisionClipTo_ExplosionHit();
            }
            else
            {
                RobotMiniCharacterController rc = GetCharacterController();
                rc.SetCurrentCollisionClip_ToNull();
            }
        }

        private float CrumpleAnim()
        {
            float percent = moveTimeline.PositionInPercentage0To1;

            return percent;
        }

        private void AddParticles()
        {
            // Fires on frames 0, 2, 4 and so on up to 14, which gives eight particles per death.
            if (moveTimeline.CurrentFrame % 2 == 0 && moveTimeline.CurrentFrame < 16)
            {

                Vector3 position = GetCharacterPosition();
                position.Y = position.Y - 0.1f;

                position += new Vector3
                    (GenerateRandom.FloatPositiveOrNegative(0.3f),
                    GenerateRandom.FloatPositiveOrNegative(0.3f),
                    GenerateRandom.FloatPositiveOrNegative(0.3f));

                ParticleManager.AddFireAndIceParticle_ForMiniRobotHack(position, 4f);
            }
        }
        private void KnockBackMovement()
        {

            RobotMiniCharacterController rc = GetCharacterController();



            Vector3 position = rc.axes.GetPosition();


            // Gravity is subtracted before the move, so the upward part of the launch starts
            // shrinking on the first frame.
            deathFallDirection -= new Vector3(0, HitResponses.GravityAcceleration, 0);

            position += deathFallDirection;

            // Clamps the robot at ground level. The velocity itself keeps falling, so the robot
            // stays pinned at Y = 0 once it lands.
            if (position.Y < 0)
            {
                position.Y = 0;
            }
            rc.axes.SetPosition(ref position);
        }

        public override void CheckTransition()
        {

            // True from frame 5 on. The flag stops later frames from repeating the call.
            if (moveTimeline.CurrentFrame > 4 && hack_just_died == false)
            {
                hack_just_died = true;

                this.Energy_CharacterJustDied_DropItems_MarkForRemoval();
            }
        }
    }
}
