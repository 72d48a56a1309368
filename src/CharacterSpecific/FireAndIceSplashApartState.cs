/*
 * Blows a fire or ice elemental away from its opposing elemental. Enter resets a private timeline,
 * aims a ground-plane direction away from the opponent, tilts it by the Uppercut response's angle,
 * scales it into a per-update velocity and damages both elementals. Each Update plays the
 * knock-down clip at the timeline's percentage and applies gravity until the character would sink
 * below ground, then requests Grounded.
 */
using System;
using Microsoft.Xna.Framework;
using SkinningSample.AI;
using SkinningSample.Background;
using SkinningSample.Collision;
using SkinningSample.GameWorld;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.CharacterSpecific
{
    class FireAndIceSplashApartState : FireAndIceCharacterState
    {
        /// <summary>
        /// Constructed with 30 and reset to Playing on each Enter; its frame and percentage drive
        /// the animation, the collision clip and the particles.
        /// </summary>
        FrameTimeline moveTimeline;
        /// <summary>
        /// A unit direction while Enter runs, then the displacement added to the position on each
        /// Update.
        /// </summary>
        Vector3 deathFallDirection = new Vector3();
        /// <summary>
        /// Redrawn on each Enter and passed along with the explosion collision clip.
        /// </summary>
        UInt16 individualMoveNumber = 0;

        public FireAndIceSplashApartState()
        {
            moveTimeline = new FrameTimeline(30);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            Reset();

            individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();
            GetCharacterControllerBaseClass();

            deathFallDirection = GetSplashAwayDirection();

            // Negating the splash direction points it back at the opponent.
            Nav_TurnToDirection(AIHelpers.CalculateAngle(-deathFallDirection));

            float initialVelocity;
            int pushBackDegrees;
            HitResponses.GetHitResponseVectorAndSpeed(HitResponseDescription.Uppercut, out pushBackDegrees, out initialVelocity);

            deathFallDirection = MiscHelpers.HitElevationHelper(ref deathFallDirection, pushBackDegrees);

            // For example, an initialVelocity of 6 scales the direction by about 0.1001 per
            // update.
            deathFallDirection = deathFallDirection * (0.016683334f * initialVelocity);

            HandleEnergyLevels_ExplosionsAndSounds();
        }

        /// <summary>
        /// Returns the unit ground-plane vector from the opponent to this elemental: at (2,5,0)
        /// against (5,1,4), the difference is (3,0,4) with length 5, giving (-0.6,0,-0.8).
        /// </summary>
        private Vector3 GetSplashAwayDirection()
        {
            CharacterController c = GetCharacterController();
            Vector3 myPosition = c.AIReport_GetPosition();
            Vector3 opposingPosition = GetOpposingElementalsPosition();

            myPosition.Y = 0;
            opposingPosition.Y = 0;

            Vector3 outputVector = opposingPosition - myPosition;

            float outputVectorLength = outputVector.Length();
            // Avoids dividing by almost zero: Fire takes +X and any other name takes -X, so a Fire
            // and an Ice at one spot still move apart.
            if (outputVectorLength < .001f)
            {
                // means unlikely possibility that they are at the same position, and we get a corrupted vector length, as length==0.0f
                if (c.CharactersName == CharacterNames.FireAndIce_Fire)
                {
                    outputVector = new Vector3(1.0f, 0.0f, 0.0f);
                }
                else
                {
                    outputVector = new Vector3(-1.0f, 0, 0.0f);
                }
            }
            else
            {
                outputVector = outputVector / (-outputVectorLength);
            }

            return outputVector;
        }

        private void HandleEnergyLevels_ExplosionsAndSounds()
        {
            FireAndIceCharacterController c = GetCharacterController();

            int healthMaximumAmount;
            float aiHitHurtMagnitude;
            CharacterAttributes.Get(CharacterNames.FireAndIce_Fire, out aiHitHurtMagnitude, out healthMaximumAmount, out aiHitHurtMagnitude);

            int divisionAmount = 16;
            if (divisionAmount < 1)
            {
                divisionAmount = 1;
            }

            // Uses FireAndIce_Fire's maximum health for either elemental, with integer division by
            // 16 plus 10, so a maximum of 100 gives 16.
            int damgeLeveling = healthMaximumAmount / divisionAmount;
            damgeLeveling += 10;

            WorldCharacter opposingIceOrFire;
            // Damage is dealt only when the opponent is found; this elemental's damage is credited
            // to its last attacker and the opponent's to 0.
            if (GetOpposingElementalWorldCharacter(out opposingIceOrFire))
            {
                this.GetWorldCharacterParent().Energy_TakeDamage_Hack_For_FireAndIce(damgeLeveling, c.lastAttackerID_ToHitUs);
                opposingIceOrFire.Energy_TakeDamage_Hack_For_FireAndIce(damgeLeveling, 0);
            }

            // Cleared either way, so a later splash credits 0 unless the field is set again.
            c.lastAttackerID_ToHitUs = 0;


            if (c.CharactersName == CharacterNames.FireAndIce_Ice)
            {
                AudioManager.PlaySound(SoundNames.Lightning);
            }
        }

        public override void Update()
        {
            bool finishedThisMove = false;

            FireAndIceCharacterController c = GetCharacterController();

            c.KnockDownClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            c.animModelController.BlendAnimClipsOverwrite(c.KnockDownClip);

            HandleExplosionCollisionObject(moveTimeline.CurrentFrame);

            Vector3 position = c.axes.GetPosition();
            // Gravity comes off Y before the move, so even the first step is one
            // GravityAcceleration below the launch velocity.
            deathFallDirection -= new Vector3(0, HitResponses.GravityAcceleration, 0);
            
            position = position + deathFallDirection;
            // Grounded is requested here, yet the particles and the timeline still advance during
            // this call.
            if (position.Y < 0)
            {
                finishedThisMove = true;
                position.Y = 0;
            }
            c.axes.SetPosition(ref position);

            if (finishedThisMove)
            {
                c.axes.SetPosition_YtoZero();
                RequestStateChange(FireAndIceCharacterStates.Grounded);
            }

            AddParticles();

            this.moveTimeline.Update();
        }


        private void HandleExplosionCollisionObject(int current_frame)
        {
            FireAndIceCharacterController c = GetCharacterController();

            // Frames below 4 hold the explosion clip at its frame 0; later frames clear the
            // collision clip on every call.
            if (current_frame < 4)
            {
                c.ContactExplosionCollisionClip.timeline.MoveToFrame(0);

                c.SetCurrentCollisionClip(individualMoveNumber, c.ContactExplosionCollisionClip);
            }
            else
            {
                c.SetCurrentCollisionClip_ToNull();
            }
        }

        
        private void AddParticles()
        {
            // Frames 0, 4, 8 and 12 each add one particle 0.1 below the character, plus a random
            // offset.
            if (moveTimeline.CurrentFrame % 4 == 0)
            {
                if (moveTimeline.CurrentFrame < 16)
                {
                    Vector3 position = GetCharacterPosition();
                    position.Y -= 0.1f;

                    position += new Vector3(
                        (float)EddsXNAPatternsV2.GenerateRandom.FloatPositiveOrNegative(0.3f),
                        (float)EddsXNAPatternsV2.GenerateRandom.FloatPositiveOrNegative(0.3f),
                        (float)EddsXNAPatternsV2.GenerateRandom.FloatPositiveOrNegative(0.3f)
                        );

                    SkinningSample.Particles.ParticleManager.AddFireAndIceParticle_ForFireAndIceExplosion(position, 3f);
                }
            }

        }

    }
}
