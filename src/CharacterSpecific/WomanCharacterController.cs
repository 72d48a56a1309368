/*
 * Sets up the woman character type. The constructor nulls the clip fields and picks a clothing
 * texture from the character name. The state-machine initialiser attaches a
 * WomanCharacterStateMachine bound to this controller. The animation initialiser fetches Woman
 * model and controller instances from AnimationModelManager and fills the clip fields from the
 * controller and from BuildBaddieCollisionClips. Each update, UpdateAnimControllers passes the
 * character's axes to the anim controller before advancing it. RefreshConstruct and
 * CharacterSpecificUpdate have empty bodies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.GarbageFree;
using SkinnedModel;
using SkinningSample.Collision;
using SkinningSample.GameWorld;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.CharacterSpecific
{
    public class WomanCharacterController : CharacterController
    {
        /// <summary>
        /// The clip fields start null and most get values only in
        /// InitialiseCharacterSpecific_AnimationAndCollisionDetection, so code that reads them must
        /// run after it.
        /// </summary>
        public AnimClip WalkClip = null;

        public AnimClip StanceClip = null;

        public AnimClip BackFlipClip = null;

        public AnimClip KnockBackClip = null;
        public AnimClip KnockDownClip = null;
        public AnimClip GetUpClip = null;

        public AnimClip TurningKickClip = null;
        public AnimClip SlapClip = null;

        public AnimClip BystanderIdle1 = null;
        public AnimClip BystanderIdle2 = null;

        public AnimClip WalkSidewayLeftClip = null;
        public AnimClip BackStepClip = null;

        ////////////// COLLISION DETECTION


        public CharacterCollisionClip WalkCollisionClip = null;
        /// <summary>
        /// Collision clips come from BuildBaddieCollisionClips rather than from the animation
        /// model.
        /// </summary>
        public CharacterCollisionClip BackFlipKickCollisionClip = null;
        public CharacterCollisionClip KnockDownCollisionClip = null;
        public CharacterCollisionClip TurningKickCollisionClip = null;
        public CharacterCollisionClip SlapCollisionClip = null;



        public WomanCharacterController(CharacterNames characterTypeName, WorldCharacterSpecialProperty special)
            : base(characterTypeName, special)
        {

            this.WalkClip = null;
            this.WalkSidewayLeftClip = null;
            this.StanceClip = null;
            this.BackFlipClip = null;
            this.KnockBackClip = null;
            this.KnockDownClip = null;
            this.GetUpClip = null;
            this.TurningKickClip = null;
            this.SlapClip = null;
            this.BackStepClip = null;

            this.BystanderIdle1 = null;
            this.BystanderIdle2 = null;
            ////////////// COLLISION DETECTION
            this.WalkCollisionClip = null;
            this.BackFlipKickCollisionClip = null;
            this.KnockDownCollisionClip = null;
            this.TurningKickCollisionClip = null;
            this.SlapCollisionClip = null;


            // Yelena and any name not listed both get WomanClothing1; only Yolanda gets
            // WomanClothing2.
            switch (characterTypeName)
            {
                case CharacterNames.Woman_Yelena:
                    customTextureName = "WomanClothing1";
                    break;

                case CharacterNames.Woman_Yolanda:
                    customTextureName = "WomanClothing2";
                    break;

                default:
                    customTextureName = "WomanClothing1";
                    break;
            }

        }

        protected override void InitialiseCharacterSpecific_StateMachine()
        {
            // Each call replaces moveStates with a fresh machine bound to this controller
            // instance.
            moveStates = new WomanCharacterStateMachine(this);
        }

        protected override void InitialiseCharacterSpecific_AnimationAndCollisionDetection()
        {


            // The clip lookups below read from animModelController, so it has to be assigned
            // before any GetAnimClip call.
            animModelController = AnimationModelManager.GetNewInstanceOfAnimModelController(AnimModelID.Woman);
            animModel = AnimationModelManager.GetNewInstanceOfAnimationModel(AnimModelID.Woman);

            WalkClip = animModelController.GetAnimClip(AnimClipID.Woman_Walk);
            WalkSidewayLeftClip = animModelController.GetAnimClip(AnimClipID.Woman_WalkSideways_Left);
            StanceClip = animModelController.GetAnimClip(AnimClipID.Woman_Stance);
            KnockBackClip = animModelController.GetAnimClip(AnimClipID.Woman_KnockBack);
            KnockDownClip = animModelController.GetAnimClip(AnimClipID.Woman_KnockDown);
            // The get-up clip is the Woman_FlipBackUp animation.
            GetUpClip = animModelController.GetAnimClip(AnimClipID.Woman_FlipBackUp);

            BackFlipClip = animModelController.GetAnimClip(AnimClipID.Woman_BackFlip);
            TurningKickClip = animModelController.GetAnimClip(AnimClipID.Woman_TurningKick);
            SlapClip = animModelController.GetAnimClip(AnimClipID.Woman_Slap);
            BackStepClip = animModelController.GetAnimClip(AnimClipID.Woman_BackStep);

            ///////////////// COLLISION CLIPS /////////////

            WalkCollisionClip = BuildBaddieCollisionClips.Clip_WalkAndStanceClip();
            BackFlipKickCollisionClip = BuildBaddieCollisionClips.Clip_BackFlipKick();
            KnockDownCollisionClip = BuildBaddieCollisionClips.Clip_KnockDown();
            TurningKickCollisionClip = BuildBaddieCollisionClips.Clip_TurningKick();
            // The slap takes the punch collision clip.
            SlapCollisionClip = BuildBaddieCollisionClips.Clip_PunchClip();


        }

        /// <summary>
        /// Empty override: nothing woman-specific is restored on refresh, and the special argument
        /// is ignored.
        /// </summary>
        public override void RefreshConstruct(WorldCharacterSpecialProperty special)
        {
          
        }

 

        protected override void CharacterSpecificUpdate()
        {
          

        }

        /// <summary>
        /// Setting positionAndOrientation before Update means this frame's controller update works
        /// from the current axes rather than the previous frame's.
        /// </summary>
        protected override void UpdateAnimControllers()
        {
            animModelController.positionAndOrientation = axes.GetAxes(); //let anim controller know about position of control axes
            animModelController.Update(); // Let anim controller do an update based on its present state

        }



    }
}
