using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SkinningSample;
using SkinningSample.Collision;
using SkinningSample.GameWorld;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.CharacterSpecific
{
    public class RobotMicroCharacterController : CharacterController
    {
        public AnimClip WalkClip;
        public AnimClip StanceClip;
        public AnimClip JumpClip;
        public AnimClip DieClip;

        public CharacterCollisionClip WalkStanceCollisionClip;

        public RobotMicroCharacterController(CharacterNames characterTypeName, WorldCharacterSpecialProperty special)
            :
            base(characterTypeName, special)
        {
            WalkClip = null;
            StanceClip = null;
            JumpClip = null;
            DieClip = null;
            WalkStanceCollisionClip = null;

            // The clip fields start null and are only filled in by
            // InitialiseCharacterSpecific_AnimationAndCollisionDetection.
            customTextureName = "RobotPaintMicro";
        }

        /// <summary>
        /// Used by base constructor. Finite state machine: build (Bridges to animation and removes init magic numbers.)
        /// The default constructor to CharacterController builds a BaddieCharacterStateMachine, however the following fn
        /// allows us to substitute specific state machine configuration for the V2FW (this class).
        /// </summary>
        protected override void InitialiseCharacterSpecific_StateMachine()
        {
            // This replaces the default state machine that the base constructor would otherwise
            // build.
            moveStates = new RobotMicroCharacterStateMachine(this);
        }

        /// <summary>
        /// Used by the base constructor.
        /// Defined which animation and collision moves are used by this character
        /// </summary>
        protected override void InitialiseCharacterSpecific_AnimationAndCollisionDetection()
        {
            // get the pool of resources to use
            animModelController = AnimationModelManager.GetNewInstanceOfAnimModelController(AnimModelID.Robot);
            // The controller and the model are each fetched as a new instance, so every robot
            // animates independently.
            animModel = AnimationModelManager.GetNewInstanceOfAnimationModel(AnimModelID.Robot);

            // assign clips
            WalkClip = animModelController.GetAnimClip(AnimClipID.Robot_Walk);
            StanceClip = animModelController.GetAnimClip(AnimClipID.Robot_Stance);
            JumpClip = animModelController.GetAnimClip(AnimClipID.Robot_Jump);
            DieClip = animModelController.GetAnimClip(AnimClipID.Robot_Die);
           
            // A single collision clip serves every move. Danger is chosen by frame in
            // SetRobotWalkStanceCollisionClip rather than by switching clips.
            WalkStanceCollisionClip = BuildBaddieCollisionClips.Clip_RobotMicroAllMovesClip();
        }

        /// <summary>
        /// After a pooling reset to prepare for reuse
        /// </summary>
        public override void RefreshConstruct(WorldCharacterSpecialProperty special)
        {
        }

        /// <summary>
        /// Update this character
        /// </summary>
        protected override void CharacterSpecificUpdate()
        {
        }

        /// <summary>
        /// Set the updates for the animations
        /// </summary>
        protected override void UpdateAnimControllers()
        {
            // At a scale of 0.2 the model renders at one fifth size. It is applied before the axes
            // matrix so the scaling happens in model space, before orientation and position.
            float standardFormScale = 0.2f;

            Matrix bigForm = Matrix.CreateScale(standardFormScale);

            animModelController.positionAndOrientation = bigForm * axes.GetAxes();

            animModelController.Update();
        }

        /// <summary>
        /// Frame 0 lies inside the 0 to 2 attack window of ClipData_MicroRobotBodyAttack, while
        /// frame 4 lies past it and hits only the defence spheres. Changing those frame ranges
        /// changes this behaviour.
        /// </summary>
        public void SetRobotWalkStanceCollisionClip(bool isDangerousToTouch, int individual_move_number)
        {
            if(isDangerousToTouch)
            {
                WalkStanceCollisionClip.timeline.MoveToFrame(0);
            }
            else
            {
                WalkStanceCollisionClip.timeline.MoveToFrame(4);
            }
            // An individual_move_number of 0 uses the single-argument overload. Any other value is
            // passed on together with the clip.
            if (individual_move_number == 0)
                SetCurrentCollisionClip(WalkStanceCollisionClip);
            else
                SetCurrentCollisionClip(individual_move_number, WalkStanceCollisionClip);
        }
    }
}
