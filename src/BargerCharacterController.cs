/*
 * Character controller for the Barger move set, used for both the Barger and ScareD names, which
 * differ only in clothing texture. It holds public references to animation clips and collision
 * clips. These stay null until the animation initialisation fetches them from the Barger model
 * controller and from BuildBaddieCollisionClips. Its move states run in a
 * BargerCharacterStateMachine that is built with this controller as parent. Each update copies the
 * character's axes into the animation controller before stepping it.
 */
#define release

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


using SkinningSample;
using SkinningSample.Collision;
using SkinningSample.GameWorld;
using SkinningSample.GlobalIdentifiers;


namespace SkinningSample
{
    namespace CharacterSpecific
    {
        public class BargerCharacterController : CharacterController
        {
            /// <summary>
            /// Animation clips are looked up on the Barger model controller during initialisation.
            /// TurningKickClip, BystanderIdle1 and BystanderIdle2 are not assigned there and stay
            /// null.
            /// </summary>
            public AnimClip RunClip;
            public AnimClip RunningBargeClip;
            public AnimClip StanceClip;
            public AnimClip KnockBackClip;
            public AnimClip KnockDownClip;
            public AnimClip GetUpClip;
            public AnimClip TurningKickClip;

            public AnimClip PunchClip;

            public AnimClip BystanderIdle1;
            public AnimClip BystanderIdle2;

            public AnimClip WalkSidewayLeftClip;

            /// <summary>
            /// Collision clips are made by BuildBaddieCollisionClips during initialisation and are
            /// null until then.
            /// </summary>
            public CharacterCollisionClip StanceCollisionClip;
            public CharacterCollisionClip RunningDefenseCollisionClip;
            public CharacterCollisionClip KnockDownCollisionClip;
            public CharacterCollisionClip BargeAttackCollisionClip;

            public CharacterCollisionClip PunchCollisionClip;


            /// <summary>
            /// Nulls every clip reference, then picks the clothing texture from the character name.
            /// ScareD gets RushClothing2; Barger and any other name get RushClothing1.
            /// </summary>
            public BargerCharacterController(CharacterNames characterTypeName, WorldCharacterSpecialProperty special)
                : base(characterTypeName, special)
            {
                RunClip = null;
                RunningBargeClip = null;

                WalkSidewayLeftClip = null;

                StanceClip = null;
                KnockBackClip = null;
                KnockDownClip = null;
                GetUpClip = null;
                TurningKickClip = null;

                PunchClip = null;

                BystanderIdle1 = null;
                BystanderIdle2 = null;

                StanceCollisionClip = null;
                RunningDefenseCollisionClip = null;
                KnockDownCollisionClip = null;
                BargeAttackCollisionClip = null;

                PunchCollisionClip = null;


                switch (characterTypeName)
                {
                    case CharacterNames.Barger:
                        customTextureName = "RushClothing1";
                        break;
                    case CharacterNames.ScareD:
                        customTextureName = "RushClothing2";
                        break;
                    default:
                        customTextureName = "RushClothing1";
                        break;
                }
            }

            /// <summary>
            /// Creates the Barger move-state machine and passes this controller in, so its states
            /// can reach the clips above.
            /// </summary>
            protected override void InitialiseCharacterSpecific_StateMachine()
            {
                moveStates = new BargerCharacterStateMachine(this);    //for this particular moveset
            }

            /// <summary>
            /// The model controller must be obtained first, because every animation clip below is
            /// looked up on it.
            /// </summary>
            protected override void InitialiseCharacterSpecific_AnimationAndCollisionDetection()
            {
                animModelController = AnimationModelManager.GetNewInstanceOfAnimModelController(AnimModelID.Barger);
                animModel = AnimationModelManager.GetNewInstanceOfAnimationModel(AnimModelID.Barger);

                RunClip = animModelController.GetAnimClip(AnimClipID.Barger_Run);
                RunningBargeClip = animModelController.GetAnimClip(AnimClipID.Barger_RunningBarge);
                WalkSidewayLeftClip = animModelController.GetAnimClip(AnimClipID.Barger_WalkSideways_Left);
                StanceClip = animModelController.GetAnimClip(AnimClipID.Barger_Stance);
                KnockBackClip = animModelController.GetAnimClip(AnimClipID.Barger_KnockBack);
                KnockDownClip = animModelController.GetAnimClip(AnimClipID.Barger_KnockDown);
                // GetUpClip is filled from the flip-back-up animation.
                GetUpClip = animModelController.GetAnimClip(AnimClipID.Barger_FlipBackUp);

                PunchClip = animModelController.GetAnimClip(AnimClipID.Barger_Punch);

                StanceCollisionClip = BuildBaddieCollisionClips.Clip_WalkAndStanceClip();
                RunningDefenseCollisionClip = BuildBaddieCollisionClips.Clip_RunningDefenseClip();
                KnockDownCollisionClip = BuildBaddieCollisionClips.Clip_KnockDown();
                BargeAttackCollisionClip = BuildBaddieCollisionClips.Clip_BargeAttackClip();

                // The punch's collision shape comes from the left-jab clip builder.
                PunchCollisionClip = BuildBaddieCollisionClips.Clip_Punch1_LeftJab_Clip();
            }

            /// <summary>
            /// Does nothing, so a refresh keeps the clips and texture already set.
            /// </summary>
            public override void RefreshConstruct(WorldCharacterSpecialProperty special)
            {

            }

            protected override void CharacterSpecificUpdate()
            {
            }

            /// <summary>
            /// The axes are copied before Update, so the animation is posed at this frame's
            /// position and orientation.
            /// </summary>
            protected override void UpdateAnimControllers()
            {
                animModelController.positionAndOrientation = axes.GetAxes();
                animModelController.Update();
            }
        }
    }
}
