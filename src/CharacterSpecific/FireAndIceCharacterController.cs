/*
 * Controls the Fire and Ice character variants, which share one animation model and clip set and
 * differ in texture and particles. The constructor nulls every clip and picks the texture from the
 * character name, falling back to the Fire texture.
 * InitialiseCharacterSpecific_AnimationAndCollisionDetection loads the animation clips and builds
 * the collision clips. RefreshConstruct resets only the counters and the block flag.
 * CreateFlameIceParticles emits a small burst at the character's position and, for Fire, plays a
 * periodic sound.
 */
using Microsoft.Xna.Framework;

using EddsXNAPatternsV2;

using SkinningSample.AI;
using SkinningSample.Collision;
using SkinningSample.Particles;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.GameWorld;

namespace SkinningSample.CharacterSpecific
{
    public class FireAndIceCharacterController : CharacterController
    {
        // anim clips
        public AnimClip WalkClip;
        public AnimClip WalkSidewayLeftClip;
        public AnimClip StanceClip;
        public AnimClip KnockBackClip, KnockDownClip, GetUpClip, SpecialPowerMoveClip, DashingUppercutClip;

        // collision clips
        public CharacterCollisionClip WalkCollisionClip;
        public CharacterCollisionClip KnockDownCollisionClip;
        public CharacterCollisionClip DashingUppercutCollisionClip;
        public CharacterCollisionClip ContactExplosionCollisionClip;

        public bool Block;

        /// <summary>
        /// Kept so CreateFlameIceParticles can choose the particle type and sound.
        /// </summary>
        public CharacterNames hack_name;

        /// <summary>
        /// Reset to 0 both on construction and in RefreshConstruct.
        /// </summary>
        public int lastAttackerID_ToHitUs;

        /// <summary>
        /// Extra size for the next Ice particle; CreateFlameIceParticles uses it and then resets
        /// it.
        /// </summary>
        public float particleSizeIncrease;
        /// <summary>
        /// Counts calls to CreateFlameIceParticles for both variants, but only Fire uses it for
        /// sound.
        /// </summary>
        public int billowSoundCounter;

        public FireAndIceCharacterController (CharacterNames characterTypeName,
                                              WorldCharacterSpecialProperty special)
            : base(characterTypeName, special)
        {
            WalkClip = null;
            WalkSidewayLeftClip = null;
            StanceClip = null;
            KnockBackClip = null;
            KnockDownClip = null;
            GetUpClip = null;
            SpecialPowerMoveClip = null;
            DashingUppercutClip = null;
            WalkCollisionClip = null;
            KnockDownCollisionClip = null;
            DashingUppercutCollisionClip = null;
            ContactExplosionCollisionClip = null;
            Block = true;
            
            hack_name = characterTypeName;

            lastAttackerID_ToHitUs = 0;
            particleSizeIncrease = 0f;
            billowSoundCounter = 0;

            switch (characterTypeName)
            {
                case CharacterNames.FireAndIce_Fire:
                    customTextureName = "FireAndIce_Fire";
                    break;
                case CharacterNames.FireAndIce_Ice:
                    customTextureName = "FireAndIce_Ice";
                    break;
                default:
                    customTextureName = "FireAndIce_Fire";
                    break;
            }
        }

        override protected void InitialiseCharacterSpecific_StateMachine()
        {
            // The state machine is given this controller.
            moveStates = new FireAndIceCharacterStateMachine(this);
        }

        override protected void InitialiseCharacterSpecific_AnimationAndCollisionDetection()
        {
            animModelController = AnimationModelManager.GetNewInstanceOfAnimModelController(AnimModelID.TestDummy);
            animModel = AnimationModelManager.GetNewInstanceOfAnimationModel(AnimModelID.TestDummy);

            // Every animation clip comes from the controller instance created just above, so that
            // must be created first.
            WalkClip = animModelController.GetAnimClip(AnimClipID.TestDummy_Walk);
            WalkSidewayLeftClip = animModelController.GetAnimClip(AnimClipID.TestDummy_Walk);
            StanceClip = animModelController.GetAnimClip(AnimClipID.TestDummy_Stance);
            DashingUppercutClip = animModelController.GetAnimClip(AnimClipID.TestDummy_Uppercut);
            KnockBackClip = animModelController.GetAnimClip(AnimClipID.TestDummy_KnockBack);
            KnockDownClip = animModelController.GetAnimClip(AnimClipID.TestDummy_KnockDown);
            GetUpClip = animModelController.GetAnimClip(AnimClipID.TestDummy_FlipBackUp);
            SpecialPowerMoveClip = animModelController.GetAnimClip(AnimClipID.TestDummy_SpecialPowerMove);


            WalkCollisionClip = BuildBaddieCollisionClips.Clip_FireAndIce_WalkAndStance();
            DashingUppercutCollisionClip = BuildBaddieCollisionClips.Clip_FireAndIce_Uppercut();

            KnockDownCollisionClip = BuildBaddieCollisionClips.Clip_FireAndIce_KnockDown();

            ContactExplosionCollisionClip = BuildBaddieCollisionClips.Clip_FireAndIce_ContactExplosion();
        }

        /// <summary>
        /// Unlike the constructor, this leaves the clips and texture alone and does not use the
        /// special property.
        /// </summary>
        public override void RefreshConstruct(WorldCharacterSpecialProperty special)
        {
            Block=true;

            lastAttackerID_ToHitUs = 0;
            particleSizeIncrease = 0f;
            billowSoundCounter = 0;
        }

        override protected void CharacterSpecificUpdate()
        {
        }

        override protected void UpdateAnimControllers()
        {
            // The controller gets this frame's axes before its Update, so the model animates at
            // the current position and facing.
            animModelController.positionAndOrientation = axes.GetAxes();
            animModelController.Update();
        }

        internal void CreateFlameIceParticles()
        {
            int particles = 3;

            Vector3 position = axes.GetPosition();
            // Each of the three particles is offset by FloatPositiveOrNegative(0.4) in X and Z,
            // and by FloatPositiveOrNegative(0.7) plus 0.5 in Y, which raises the burst half a
            // unit.
            for (int i = 0; i < particles; ++i)
            {
                Vector3 pos = position;

                float smallXZ = 0.4f;

                pos.X += GenerateRandom.FloatPositiveOrNegative(smallXZ);
                pos.Z += GenerateRandom.FloatPositiveOrNegative(smallXZ);

                float big_y = 0.7f;
                pos.Y += GenerateRandom.FloatPositiveOrNegative(big_y) + 0.5f;

                if (hack_name == CharacterNames.FireAndIce_Fire)
                {
                    ParticleManager.AddFireAndIceParticle_Fire(pos);
                }
                else if (hack_name == CharacterNames.FireAndIce_Ice)
                {
                    // The size increase is cleared after the first Ice particle, so only that one
                    // of the three is enlarged.
                    ParticleManager.AddFireAndIceParticle_Ice(pos,this.particleSizeIncrease);
                    this.particleSizeIncrease=0f;
                }
            }

            // The counter is tested before it is incremented, so the billow plays on the first
            // call and every 67th call after it (counter 0, 67, 134).
            if( hack_name==CharacterNames.FireAndIce_Fire
                && ( this.billowSoundCounter % 67)==0)
            {
                AudioManager.PlaySound(SoundNames.FireAndIceKnockBillow);
            }

            this.billowSoundCounter++;
        }
    }
}
