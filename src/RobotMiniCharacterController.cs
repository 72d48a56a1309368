/*
 * Controls the small robot character. It creates a RobotMini state machine, takes walk, stance,
 * die and roar clips from a Robot animation controller, and builds a walk/stance collision clip
 * and an explosion collision clip. Each update scales the model by 0.45, places it by the
 * character's axes and runs the animation controller. The clips stay null until the animation
 * initialisation override runs. GetAnimClip returns null for any id the model data lacks.
 */
using Microsoft.Xna.Framework;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.GameWorld;
using SkinningSample.Collision;

namespace SkinningSample
{
    namespace CharacterSpecific
    {
        public class RobotMiniCharacterController : CharacterController
        {
            
            public AnimClip WalkClip;
            public AnimClip StanceClip;
            public AnimClip DieClip;
            public AnimClip RoarClip;
            public CharacterCollisionClip WalkStanceCollisionClip;
            public CharacterCollisionClip ExplosionCollisionClip;

            private float flameCycle;
            public int cycleFlamesCollisionClip_IndividualMoveCounter;            

            public RobotMiniCharacterController(CharacterNames characterTypeName,                
                WorldCharacterSpecialProperty special) :
                base(characterTypeName, special)
            {
                // Null until InitialiseCharacterSpecific_AnimationAndCollisionDetection runs. The
                // Set...CollisionClip methods need the collision clips to be assigned first.
                WalkClip = null;
                StanceClip = null;                
                DieClip = null;
                RoarClip = null;
                WalkStanceCollisionClip = null;
                ExplosionCollisionClip = null;

                flameCycle = 0.0f;
                cycleFlamesCollisionClip_IndividualMoveCounter = 0;

                // Names the texture the character is drawn with.
                customTextureName = "RobotPaintMini";
            }

            protected override void InitialiseCharacterSpecific_StateMachine()
            {
                moveStates = new RobotMiniCharacterStateMachine(this);
            }

            protected override void InitialiseCharacterSpecific_AnimationAndCollisionDetection()
            {
                // The controller and the model are both requested for AnimModelID.Robot, so the
                // clip ids below must belong to that model's data.
                animModelController = AnimationModelManager.GetNewInstanceOfAnimModelController(AnimModelID.Robot);
                animModel = AnimationModelManager.GetNewInstanceOfAnimationModel(AnimModelID.Robot);
                WalkClip = animModelController.GetAnimClip(
                    AnimClipID.Robot_Walk);
                StanceClip = animModelController.GetAnimClip(
                    AnimClipID.Robot_Stance);
                DieClip = animModelController.GetAnimClip(
                    AnimClipID.Robot_Die);
                RoarClip = animModelController.GetAnimClip(
                    AnimClipID.Robot_Roar);

                WalkStanceCollisionClip = BuildBaddieCollisionClips.Clip_RobotMiniWalkStanceClip();
                ExplosionCollisionClip = BuildBaddieCollisionClips.Clip_RobotMiniExplosionClip();
            }


            public override void RefreshConstruct(WorldCharacterSpecialProperty special)
            {
                // Only the flame counters are reset. Clips and collision clips keep their values.
                flameCycle = 0.0f;
                cycleFlamesCollisionClip_IndividualMoveCounter = 0;
            }


            protected override void CharacterSpecificUpdate()
            {
            }

            protected override void UpdateAnimControllers()
            {
                float scale = 0.45f;
                // Scale is the left factor, so it applies in model space before the axes' rotation
                // and translation. The robot shrinks but its position is unchanged.
                Matrix s_mat = Matrix.CreateScale(scale);
                animModelController.positionAndOrientation = s_mat * this.axes.GetAxes();

                animModelController.Update();                
            }

            public void SetRobotWalkStanceCollisionClip()
            {
                // Rewound to frame 0 before it becomes the current collision clip.
                WalkStanceCollisionClip.timeline.MoveToFrame(0);
                SetCurrentCollisionClip(WalkStanceCollisionClip);
            }

            public void SetRobotExplosionHitCollisionClip()
            {
                ExplosionCollisionClip.timeline.MoveToFrame(0);
                SetCurrentCollisionClip(ExplosionCollisionClip);
            }
        }
    }
}
