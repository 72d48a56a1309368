/*
 * Drives a test-dummy fighter by filling the base CharacterController's hooks with dummy-specific
 * assets and behaviour. The constructor picks a clothing texture from the character name and
 * leaves every clip field null. The animation-and-collision initialiser later fills those fields
 * from the TestDummy animation model and the test collision builders. UpdateAnimControllers and
 * SetCurrentCollisionClip_ToStance both dereference fields that only that initialiser assigns, so
 * it must have run before either is called.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using SkinningSample.GameWorld;

namespace SkinningSample
{
    /// <summary>
    /// An object that controls all actions of a TestDummy.
    /// </summary>
    public class TestDummyCharacterController : CharacterController
    {
        #region AnimClips For animModelController
        //walk animation
        public AnimClip WalkClip;
        /// <summary>
        /// These public clip fields are meant to be read by the dummy's state machine and others;
        /// each stays null until the animation initialiser runs.
        /// </summary>
        public AnimClip JoggingClip;
        public AnimClip StanceClip;
        public AnimClip PunchClip;
        public AnimClip JumpClip;
        public AnimClip JumpKickClip;
        public AnimClip DashClip;
        public AnimClip LeftJabClip;
        public AnimClip StomachPunchClip;
        public AnimClip UppercutClip;
        public AnimClip DashingUppercutClip;
        public AnimClip GrabClip;
        public AnimClip HeadbuttClip;
        public AnimClip KnockBackClip;
        public AnimClip KnockDownClip;
        public AnimClip SpecialPowerMoveClip;
        public AnimClip PickupClip;
        public AnimClip GroundPunchClip;
        public AnimClip ThrowClip;
        public AnimClip GetUpClip;
        public AnimClip DebugTest_Clip;
        #endregion

        #region CollisionClips
        /// <summary>
        /// Collision clips are paired with the animation clips above by move, but they are built
        /// separately and are not tied to the animation model.
        /// </summary>
        public Collision.CharacterCollisionClip StanceAndWalkCollisionClip;
        public Collision.CharacterCollisionClip JumpCollisionClip;
        public Collision.CharacterCollisionClip PunchCollisionClip;
        public Collision.CharacterCollisionClip DashingUppercutCollisionClip;
        public Collision.CharacterCollisionClip JumpKickCollisionClip;
        public Collision.CharacterCollisionClip SpecialPowerCollisionClip;
        public Collision.CharacterCollisionClip KnockDownCollisionClip;
        public Collision.CharacterCollisionClip GroundPunchCollisionClip;
        public Collision.CharacterCollisionClip HeadButtHitCollisionClip;
        public Collision.CharacterCollisionClip DebugTest_CollisionClip;
        #endregion

        /// <summary>
        /// A constructor designed for the TestDummy
        /// This constructor sets all of the different animClips and collision clips attached to this object to null,
        /// and picks the clothing texture for the character.
        /// </summary>
        /// <param name="characterTypeName">The character which was (Ian or Zack)</param>
        public TestDummyCharacterController(GlobalIdentifiers.CharacterNames characterTypeName) : base(characterTypeName, WorldCharacterSpecialProperty.NotSet)
        {
            #region animClip assignment
            // Starting every clip as null means a read made before the animation initialiser runs
            // yields null rather than a clip from a stale model.
            WalkClip = null;
            JoggingClip = null;
            StanceClip = null;
            PunchClip = null;
            JumpClip = null;
            JumpKickClip = null;
            DashClip = null;
            LeftJabClip = null;
            StomachPunchClip = null;
            UppercutClip = null;
            DashingUppercutClip = null;
            GrabClip = null;
            HeadbuttClip = null;
            KnockBackClip = null;

            KnockDownClip = null;
            SpecialPowerMoveClip = null;
            PickupClip = null;
            GroundPunchClip = null;
            ThrowClip = null;
            GetUpClip = null;
            #endregion

            #region Collision Clip assignment
            // The collision clips are cleared here for the same reason;
            // SetCurrentCollisionClip_ToStance would fail on a null stance clip if called before
            // initialisation.
            StanceAndWalkCollisionClip = null;
            JumpCollisionClip = null;
            PunchCollisionClip = null;
            DashingUppercutCollisionClip = null;
            JumpKickCollisionClip = null;
            SpecialPowerCollisionClip = null;
            KnockDownCollisionClip = null;
            GroundPunchCollisionClip = null;
            HeadButtHitCollisionClip = null;
            #endregion

            // Only Ian gets his own texture; every other CharacterNames value, Zack included,
            // falls through to ZacksClothing.
            if (characterTypeName == GlobalIdentifiers.CharacterNames.Ian) {
                customTextureName = "IansClothing";
            } else {
                customTextureName = "ZacksClothing";
            }
        }

        protected override void InitialiseCharacterSpecific_StateMachine() {
            // The state machine is handed this controller, so it can reach the public clip fields
            // once they are assigned.
            moveStates = new TestDummyStateMachine(this);
        }

        #region Initialisation
        /// <summary>
        /// Sets the correct animModel and AnimModelController based on the character passed in.
        /// Overriden from the UpdateCharacter class.
        /// Assigns all animClips to the character.
        /// Sets collision Clips accordingly.
        /// </summary>
        protected override void InitialiseCharacterSpecific_AnimationAndCollisionDetection() {
            //currently no character specific animModel 
            animModelController = AnimationModelManager.GetNewInstanceOfAnimModelController(AnimModelID.TestDummy);
            // The model and its controller are both requested with the TestDummy id, so the clips
            // fetched from the controller below belong to the same model.
            animModel = AnimationModelManager.GetNewInstanceOfAnimationModel(AnimModelID.TestDummy);

            //assign the animModel's animClips
            WalkClip = animModelController.GetAnimClip(AnimClipID.TestDummy_Walk);
            // The field names do not always match the clip ids: JoggingClip uses the Walk_Hardman
            // clip and GetUpClip uses FlipBackUp.
            JoggingClip = animModelController.GetAnimClip(AnimClipID.TestDummy_Walk_Hardman);
            StanceClip = animModelController.GetAnimClip(AnimClipID.TestDummy_Stance);
            PunchClip = animModelController.GetAnimClip(AnimClipID.TestDummy_Punch);
            JumpClip = animModelController.GetAnimClip(AnimClipID.TestDummy_Jump);
            JumpKickClip = animModelController.GetAnimClip(AnimClipID.TestDummy_JumpKick);
            DashClip = animModelController.GetAnimClip(AnimClipID.TestDummy_Dash);
            LeftJabClip = animModelController.GetAnimClip(AnimClipID.TestDummy_LeftJab);
            StomachPunchClip = animModelController.GetAnimClip(AnimClipID.TestDummy_StomachPunch);
            UppercutClip = animModelController.GetAnimClip(AnimClipID.TestDummy_Uppercut);
            DashingUppercutClip = animModelController.GetAnimClip(AnimClipID.TestDummy_DashingUppercut);
            GrabClip = animModelController.GetAnimClip(AnimClipID.TestDummy_Grab);
            HeadbuttClip = animModelController.GetAnimClip(AnimClipID.TestDummy_Headbutt);
            KnockBackClip = animModelController.GetAnimClip(AnimClipID.TestDummy_KnockBack);

            KnockDownClip = animModelController.GetAnimClip(AnimClipID.TestDummy_KnockDown);
            SpecialPowerMoveClip = animModelController.GetAnimClip(AnimClipID.TestDummy_SpecialPowerMove);
            PickupClip = animModelController.GetAnimClip(AnimClipID.TestDummy_Pickup);
            GroundPunchClip = animModelController.GetAnimClip(AnimClipID.TestDummy_GroundPunch);
            ThrowClip = animModelController.GetAnimClip(AnimClipID.TestDummy_Throw);
            GetUpClip = animModelController.GetAnimClip(AnimClipID.TestDummy_FlipBackUp);

            //currently no character specific collisionClips
            StanceAndWalkCollisionClip = Collision.BuildTestCollisionClips.Ian_StanceAndWalkClip();
            // Whichever character was passed to the constructor, these clips come from the
            // builders named for Ian or from the shared Build_Whole builders.
            JumpCollisionClip = Collision.BuildTestCollisionClips.Ian_AirJumpClip();
            PunchCollisionClip = Collision.BuildTestCollisionClips.Build_WholePunchClip();
            // The dashing uppercut reuses the punch knock-down collision clip rather than a clip
            // of its own.
            DashingUppercutCollisionClip = Collision.BuildTestCollisionClips.Ian_PunchKnockDownClip();
            JumpKickCollisionClip = Collision.BuildTestCollisionClips.Build_WholeJumpKickClip();
            SpecialPowerCollisionClip = Collision.BuildTestCollisionClips.Ian_SpecialPowerMoveClip();
            KnockDownCollisionClip = Collision.BuildTestCollisionClips.Ian_KnockDown();
            GroundPunchCollisionClip = Collision.BuildTestCollisionClips.Ian_CoOpGroundPunchClip();
            HeadButtHitCollisionClip = Collision.BuildTestCollisionClips.Build_WholeHeadButtClip();

            // This debug clip is the only one taken from the baddie builders; no animation clip is
            // assigned alongside it here.
            DebugTest_CollisionClip = Collision.BuildBaddieCollisionClips.Clip_FireAndIce_KnockDown();
        }

        /// <summary>
        /// To be called on level reset.
        /// The TestDummy has nothing to refresh.
        /// </summary>
        public override void RefreshConstruct(WorldCharacterSpecialProperty special) {
        }
        #endregion

        /// <summary>
        /// The dummy has no per-frame logic of its own beyond what the base class and its state
        /// machine do.
        /// </summary>
        protected override void CharacterSpecificUpdate() { }

        #region Character Specific Update
        protected override void UpdateAnimControllers() {
            // The current axes are copied onto the controller before Update, so each frame's
            // animation is posed at the character's latest position and facing rather than the
            // previous one.
            animModelController.positionAndOrientation = axes.GetAxes();
            animModelController.Update();
        }
        #endregion

        /// <summary>
        /// Called when state needs to be forced back into a standing state
        /// </summary>
        public void SetCurrentCollisionClip_ToStance() {
            // A character with no collision object yet is left untouched, so this is safe to call
            // before collision is set up.
            if (characterCollisionObject == null) {
                return;
            }

            // Rewinding to frame 0 before the clip is set as current makes the forced stance start
            // from its first frame instead of wherever the clip was last left.
            StanceAndWalkCollisionClip.timeline.MoveToFrame(0);
            characterCollisionObject.SetCurrentCollisionClip(StanceAndWalkCollisionClip);
        }

    }
}
