/*
 * Death state for a robot that plays the die animation over a 200-frame timeline with no collision
 * clip, spawning two randomly placed fire-and-ice particles every frame. Frame-based cues along
 * the timeline add a flame sound every 20 frames and drop items and mark the character for removal
 * at frame 170. They then finish with a big explosion sound and larger particles. No state change
 * is requested here.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample.GameWorld;
using SkinningSample.Particles;

namespace SkinningSample
{
    class RobotDeathShakeState : RobotCharacterState
    {
        private FrameTimeline moveTimeline;

        public RobotDeathShakeState()
            : base()
        {
            // Replaced by a 200-frame timeline in Enter; this 25-frame one only exists before the
            // first entry.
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

            // death scene elongated
            moveTimeline = new FrameTimeline(200);
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Update()
        {
            // anim lock to our count
            RobotCharacterController controller = GetRobotCharacterController();

            // to anim's
            controller.DieClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            controller.animModelController.BlendAnimClipsOverwrite(controller.DieClip);

            // to collision clip
            SetCollisionClipTo_Null();

            // Runs before moveTimeline.Update, so the frame checks see the frame whose animation
            // was just set.
            CheckForTransitionConditions();

            moveTimeline.Update();
        }

        public void CheckForTransitionConditions()
        {
            // do explosions here

            AddExplosions();

            // flame sounds
            if (moveTimeline.CurrentFrame % 20 == 0)
            {
                AudioManager.PlaySound(SoundNames.Flame1);
            }

            if (moveTimeline.CurrentFrame == 170)
            {
                // Items drop at frame 170, ahead of the burst from 175 to 188 and the big sound at
                // 180.
                Energy_CharacterJustDied_DropItems_MarkForRemoval();
            }

            if (moveTimeline.IsAtFrame(180) == true)
            {
                AudioManager.PlaySound(SoundNames.ExplosionBig);
            }


            if (moveTimeline.IsWithinRange(175, 188) == true)
            {
                AddFinalExplosions2();
            }
        }

        private void AddExplosions()
        {
            Vector3 position = GetCharacterPosition();

            Vector3 explosion_pos;

            float x_variance = 0.5f;

            // The x offset is within ±0.5 and y is 0.3 to 1.6 above the character; z runs from -1
            // to 1.6 here and from -1 to 1.3 for the second particle.
            explosion_pos = position +
                new Vector3(GenerateRandom.FloatPositiveOrNegative(x_variance),
                GenerateRandom.Float(0.3f, 1.6f), GenerateRandom.Float(-1f, 1.6f));

            ParticleManager.AddFireAndIceParticle_ForBossRobotsHack(explosion_pos, GenerateRandom.Float(0.4f, 1.4f));

            explosion_pos = position +
                new Vector3(GenerateRandom.FloatPositiveOrNegative(x_variance),
                GenerateRandom.Float(0.3f, 1.6f), GenerateRandom.Float(-1f, 1.3f));

            ParticleManager.AddFireAndIceParticle_ForBossRobotsHack(explosion_pos, GenerateRandom.Float(0.4f, 1.4f));
        }

        private void AddFinalExplosions2()
        {
            Vector3 position = GetCharacterPosition();

            Vector3 explosion_pos;

            explosion_pos = position +
                new Vector3(GenerateRandom.Float(-0.5f, 0.5f), 
                GenerateRandom.Float(0.9f, 1.6f), GenerateRandom.Float(1.2f, 1.4f));

            // Scale of 3.5 to 4 against 0.4 to 1.4 for the per-frame particles; one is added each
            // frame while the timeline is in the 175–188 range.
            ParticleManager.AddFireAndIceParticle_ForBossRobotsHack(explosion_pos, GenerateRandom.Float(3.5f, 4f));
        }

    }
}
