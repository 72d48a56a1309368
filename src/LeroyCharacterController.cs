/*
 * Defines the Leroy family of characters: a walking speed constant and a controller. The
 * controller picks a waistcoat texture by character type, creates its state machine, fetches its
 * animation clips and builds its collision clips. Every clip field is null after construction and
 * is filled only when the animation initialiser runs. Each update copies the character's axes into
 * the animation controller before updating it, so the pose follows the current position and
 * facing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkinningSample.GameWorld;
using EddsXNAPatternsV2;
using SkinningSample.Collision;
using SkinningSample.GlobalIdentifiers;


namespace SkinningSample
{
    public class LeroyCharacterAttributes
    {
        /// <summary>
        /// A constant, so it is the same for every Leroy character and cannot vary per instance.
        /// </summary>
        public const float WalkSpeed = 5;
    }

    public class LeroyCharacterController : CharacterController
    {
        /// <summary>
        /// walk spees can be found in LeroyCharacterAttributes
        /// </summary>
        public AnimClip WalkClip;
        public AnimClip WalkSidewayLeftClip;
        public AnimClip StanceClip;
        public AnimClip PunchClip;
        public AnimClip KnockBackClip;
        public AnimClip KnockDownClip;
        public AnimClip GetUpClip;
        
        public AnimClip Jump;
        public AnimClip JumpKick;
        
        public AnimClip Kick;



        public AnimClip BystanderIdle1;


        //***************************//

        public CharacterCollisionClip WalkCollisionClip;
        public CharacterCollisionClip PunchCollisionClip;

        public CharacterCollisionClip KnockDownCollisionClip;

        public CharacterCollisionClip KickCollisionClip;

        public CharacterCollisionClip JumpKickCollisionClip;







        public LeroyCharacterController(CharacterNames characterTypeName, WorldCharacterSpecialProperty special)
            : base(characterTypeName, special)
        {
            // All clips start null. InitialiseCharacterSpecific_AnimationAndCollisionDetection
            // assigns them, so any read before that yields null.
            WalkClip = null;
            WalkSidewayLeftClip = null;
            StanceClip = null;
            
            PunchClip = null;

            KnockBackClip = null;
            
            KnockDownClip = null;
            GetUpClip = null;

            Jump = null;
            JumpKick = null;

            Kick = null;


            BystanderIdle1 = null;
            




            WalkCollisionClip = null;
            PunchCollisionClip = null;
            
            KnockDownCollisionClip = null;
            
            KickCollisionClip = null;

            JumpKickCollisionClip = null;


            // Only the texture name differs between these character types; Leroy and any unlisted
            // type both use LeroyWaistcoat1.
            switch (characterTypeName)
            {
                case CharacterNames.Leroy:
                    {
                        customTextureName = "LeroyWaistcoat1";
                        break;
                    }
                case CharacterNames.Leroy_Kick:
                    {
                        customTextureName = "LeroyWaistcoat2";
                        break;
                    }
                case CharacterNames.Leroy_JumpJick:
                    {
                        customTextureName = "LeroyWaistcoat3";
                        break;
                    }
                case CharacterNames.Geoffrey:
                    {
                        customTextureName = "LeroyWaistcoat4";
                        break;
                    }
                default:
                    {
                        customTextureName = "LeroyWaistcoat1";
                        break;
                    }

            }
        }
        //*******************************//
        //*******************************//

        #region Initialise
        protected override void InitialiseCharacterSpecific_StateMachine()
        {
            // The state machine is given this controller.
            moveStates = new LeroyCharacterStateMachine(this);
        }


        protected override void InitialiseCharacterSpecific_AnimationAndCollisionDetection()
        {
            // The controller and the model both come from the LeroyWaistcoat entry, so every Leroy
            // variant shares the same model and clip set.
            animModelController = AnimationModelManager.GetNewInstanceOfAnimModelController(AnimModelID.LeroyWaistcoat);
            animModel = AnimationModelManager.GetNewInstanceOfAnimationModel(AnimModelID.LeroyWaistcoat);


            WalkClip = animModelController.GetAnimClip(AnimClipID.LeroyWaistcoat_Walk);
            WalkSidewayLeftClip = animModelController.GetAnimClip(AnimClipID.Leroy_WalkSideways_Left);
            StanceClip = animModelController.GetAnimClip(AnimClipID.LeroyWaistcoat_Stance);
            PunchClip = animModelController.GetAnimClip(AnimClipID.LeroyWaistcoat_Punch);
            KnockBackClip = animModelController.GetAnimClip(AnimClipID.LeroyWaistcoat_KnockBack);
            KnockDownClip = animModelController.GetAnimClip(AnimClipID.LeroyWaistcoat_KnockDown);
            // The get-up clip is the flip-back-up animation.
            GetUpClip = animModelController.GetAnimClip(AnimClipID.LeroyWaistcoat_FlipBackUp);
            Jump = animModelController.GetAnimClip(AnimClipID.LeroyWaistcoat_Jump);
            JumpKick = animModelController.GetAnimClip(AnimClipID.LeroyWaistcoat_JumpKick);
            Kick = animModelController.GetAnimClip(AnimClipID.LeroyWaistcoat_Kick);


            BystanderIdle1 = animModelController.GetAnimClip(AnimClipID.LeroyWaistcoat_Idle1);
        




            // Collision clips come from the baddie collision-clip builders; there is no knock-back
            // collision clip among them.
            WalkCollisionClip = BuildBaddieCollisionClips.Clip_WalkAndStanceClip();
            PunchCollisionClip = BuildBaddieCollisionClips.Clip_PunchClip();

            
            KnockDownCollisionClip = BuildBaddieCollisionClips.Clip_KnockDown();

            KickCollisionClip = BuildBaddieCollisionClips.Clip_Kick();

            JumpKickCollisionClip = BuildBaddieCollisionClips.Clip_JumpKick();
        }






        #endregion





        public override void RefreshConstruct(WorldCharacterSpecialProperty special)
        {

        }

        protected override void CharacterSpecificUpdate()
        {
            
        }

        protected override void UpdateAnimControllers()
        {
            // The axes are copied before Update so this frame's animation uses the current
            // position and orientation.
            animModelController.positionAndOrientation = axes.GetAxes();
            animModelController.Update();
        }
    }
}
