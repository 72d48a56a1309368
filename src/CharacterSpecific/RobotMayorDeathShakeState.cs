/*
 * Plays the mayor robot's death sequence on a 200-frame timeline. Each Update scrubs the die clip
 * to the timeline's fraction, clears the collision clip, spawns fire particles and fires
 * frame-keyed events, then advances the timeline. At frame 170 it calls the drop-items and
 * mark-for-removal hook, and around frames 175 to 188 come a big explosion sound and larger
 * bursts. Enter must run before Update so that the 200-frame timeline replaces the 25-frame one
 * built in the constructor. This state never requests a change to another state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SkinningSample.GameWorld;
using SkinningSample.HUD;
using SkinningSample.Particles;

namespace SkinningSample.CharacterSpecific
{
    class RobotMayorDeathShakeState : RobotMayorCharacterState
    {

        /// <summary>
        /// Drives the whole death sequence; Enter replaces this instance, so every frame number
        /// checked below refers to the 200-frame timeline.
        /// </summary>
        FrameTimeline moveTimeline;

        public RobotMayorDeathShakeState()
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


            // The Reset above only restarts the constructor's 25-frame timeline. The new 200-frame
            // timeline built here is what makes frames 170, 180 and 175 to 188 reachable.
            moveTimeline = new FrameTimeline(200);
            moveTimeline.Reset(FrameTimelineState.Playing);

            AudioManager.PlaySound(SoundNames.MayorDeath);
        }

        public override void Update()
        {

            RobotMayorCharacterController charcontroller = this.GetCharacterController();

            // The clip is scrubbed by fraction rather than by frame, so its own length is
            // stretched over the 200 frames: frame 100 shows the clip's halfway pose.
            charcontroller.DieClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);

            charcontroller.animModelController.BlendAnimClipsOverwrite(charcontroller.DieClip);





            // Unlike the other mayor states, which set a collision clip every frame, this state
            // keeps none for the whole death.
            this.SetCollisionClipTo_Null();
            // The checks run before moveTimeline.Update, so they see the same frame the pose was
            // just set from, and frame 0 is included.
            this.CheckForTransitionConditions();
            moveTimeline.Update();
        }
        public void CheckForTransitionConditions()
        {
            this.AddExplosions();


            // Fires on multiples of 20 (0, 20, 40 and so on), giving a steady run of flame sounds
            // under the particles spawned every frame.
            if (moveTimeline.CurrentFrame % 20 == 0)
            {

                AudioManager.PlaySound(SoundNames.Flame1);


            }

            // Exact equality, so the removal hook runs on the single frame where CurrentFrame is
            // 170, ten frames before the big explosion.
            if (moveTimeline.CurrentFrame == 170)
            {


                this.Energy_CharacterJustDied_DropItems_MarkForRemoval();
            }

            if (moveTimeline.IsAtFrame(180))
            {

                AudioManager.PlaySound(SoundNames.ExplosionBig);



            }

            // Every frame in this window adds one large burst on top of the two small ones from
            // AddExplosions, overlapping the frame-180 explosion sound.
            if (moveTimeline.IsWithinRange(175, 188))
            {


                this.AddFinalExplosions2();





            }

        }

        /// <summary>
        /// Adds two small fire particles per frame around the character. Each has x from
        /// FloatPositiveOrNegative(0.5), y from 0.3 to 1.6, z from -1.0 up to 1.6 or 1.3, and a
        /// size from 0.4 to 1.4.
        /// </summary>
        private void AddExplosions()
        {
            Vector3 pos = this.GetCharacterPosition();
            Vector3 offset;
            float xzrange = 0.5f;

            offset = pos + new Vector3(EddsXNAPatternsV2.GenerateRandom.FloatPositiveOrNegative(xzrange),
                                            EddsXNAPatternsV2.GenerateRandom.Float(0.3f, 1.6f),
                                      EddsXNAPatternsV2.GenerateRandom.Float(-1.0f, 1.6f));
            ParticleManager.AddFireAndIceParticle_ForBossRobotsHack(offset, EddsXNAPatternsV2.GenerateRandom.Float(0.4f, 1.4f));

            offset = pos + new Vector3(EddsXNAPatternsV2.GenerateRandom.FloatPositiveOrNegative(xzrange),
                                            EddsXNAPatternsV2.GenerateRandom.Float(0.3f, 1.6f),
                                       EddsXNAPatternsV2.GenerateRandom.Float(-1.0f, 1.3f));
            ParticleManager.AddFireAndIceParticle_ForBossRobotsHack(offset, EddsXNAPatternsV2.GenerateRandom.Float(0.4f, 1.4f));


        }

        /// <summary>
        /// Adds one large particle, size 3.5 to 4.0, raised 0.9 to 1.6 and shifted 1.2 to 1.4 along
        /// world z. The offset is added straight to the position and is not rotated by the robot's
        /// facing.
        /// </summary>
        private void AddFinalExplosions2()
        {
            Vector3 pos = this.GetCharacterPosition();


            pos += new Vector3(EddsXNAPatternsV2.GenerateRandom.Float(-0.5f, 0.5f),
                    EddsXNAPatternsV2.GenerateRandom.Float(0.9f, 1.6f),
                    EddsXNAPatternsV2.GenerateRandom.Float(1.2f, 1.4f));
            ParticleManager.AddFireAndIceParticle_ForBossRobotsHack(pos, EddsXNAPatternsV2.GenerateRandom.Float(3.5f, 4.0f));


        }

    }
}
