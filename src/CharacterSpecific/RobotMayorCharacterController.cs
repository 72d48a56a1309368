/*
 * Drives the robot mayor boss character. It attaches the robot's state machine, fetches its
 * animation and collision clips and draws its flame breath as particles. The constructor leaves
 * every clip null, and the animation-and-collision initialiser fills them from a newly created
 * animation controller and from BuildRobotCollisionClips. Each update copies the character's axes
 * into the animation controller before advancing it. ThrowFlames works out a mouth position and a
 * downward-tilted direction, then emits either two scrolling flame streams or two single puffs,
 * one either side of the mouth. The two streams share one flameCycle counter.
 */
using SkinningSample.GlobalIdentifiers;
using SkinningSample.GameWorld;
using Particles = SkinningSample.Particles;

using Microsoft.Xna.Framework;

using SkinningSample.Collision;


namespace SkinningSample.CharacterSpecific
{
    // Robot specific functions



    public class RobotMayorCharacterController : CharacterController
    {



        #region Shuffle Strut Variables

        #endregion

        #region Moves
        public AnimClip WalkClip;
        public AnimClip StanceClip;
        public AnimClip TurningLeftClip;
        public AnimClip RunClip;
        public AnimClip JumpClip;
        public AnimClip FootStompShortClip;
        public AnimClip DieClip;
        public AnimClip RoarClip;
        public AnimClip FlameClip;


        public CharacterCollisionClip WalkStanceCollisionClip;
        public CharacterCollisionClip FlameCollisionClip;
        public CharacterCollisionClip StampShortCollisionClip;
        public CharacterCollisionClip JumpStompCollisionClip;
        #endregion



        #region Flame Vars

        /// <summary>
        /// Scroll offset along a flame stream. Each DrawFlames2 call adds 0.05 and wraps it to zero
        /// once it passes the stream length. ThrowFlames makes two calls per full-flame frame, so
        /// the offset moves 0.1 a frame and the second stream sits 0.05 ahead of the first.
        /// </summary>
        private float flameCycle = 0.0f;
      
        /// <summary>
        /// Move number from MiscHelpers, regenerated in the constructor and in RefreshConstruct, so
        /// a refreshed character gets a newly generated number.
        /// </summary>
        public int cycleFlamesCollisionClip_IndividualMoveCounter;
        #endregion Flame Vars





        #region Constructors

        public RobotMayorCharacterController(CharacterNames characterTypeName, WorldCharacterSpecialProperty special)
            : base(characterTypeName, special)
        {
            // The clips stay null until InitialiseCharacterSpecific_AnimationAndCollisionDetection
            // assigns them, so any read before that sees null.
            WalkClip = null;
            StanceClip = null;
            TurningLeftClip = null;
            RunClip = null;
            JumpClip = null;
            FootStompShortClip = null;
            DieClip = null;
            RoarClip = null;
            FlameClip = null;

            WalkStanceCollisionClip = null;
            FlameCollisionClip = null;
            StampShortCollisionClip = null;
            JumpStompCollisionClip = null;


            flameCycle = 0.0f;


            cycleFlamesCollisionClip_IndividualMoveCounter = MiscHelpers.GenerateIndividualMoveNumberShort();

            // Assigned after the base constructor has run, so it replaces any value the base class
            // gave this field.
            customTextureName = "RobotMayorPaint";
        }

        #endregion Constructors


        #region In and Out - Creation and Construction


        protected override void InitialiseCharacterSpecific_StateMachine()
        {
            moveStates = new RobotMayorCharacterStateMachine(this);
        }


        protected override void InitialiseCharacterSpecific_AnimationAndCollisionDetection()
        {
            // The controller and the model are both requested as new instances for the same model
            // ID. The clips below are looked up on this controller, so they can only be fetched
            // once it exists.
            animModelController = AnimationModelManager.GetNewInstanceOfAnimModelController(AnimModelID.RobotEndGameBoss);
            animModel = AnimationModelManager.GetNewInstanceOfAnimationModel(AnimModelID.RobotEndGameBoss);


            WalkClip = animModelController.GetAnimClip(AnimClipID.RobotMayor_Walk);
            StanceClip = animModelController.GetAnimClip(AnimClipID.RobotMayor_Stance);
            TurningLeftClip = animModelController.GetAnimClip(AnimClipID.RobotMayor_TurningLeft);
            RunClip = animModelController.GetAnimClip(AnimClipID.RobotMayor_Run);
            JumpClip = animModelController.GetAnimClip(AnimClipID.RobotMayor_Jump);
            FootStompShortClip = animModelController.GetAnimClip(AnimClipID.RobotMayor_FootStompShort);
            DieClip = animModelController.GetAnimClip(AnimClipID.RobotMayor_Die);
            RoarClip = animModelController.GetAnimClip(AnimClipID.RobotMayor_Roar);
            FlameClip = animModelController.GetAnimClip(AnimClipID.RobotMayor_Flame);

            // Collision clips are built by BuildRobotCollisionClips and do not come from the
            // animation controller.
            FlameCollisionClip = BuildRobotCollisionClips.Clip_Flame();
            StampShortCollisionClip = BuildRobotCollisionClips.Clip_StampShort();
            WalkStanceCollisionClip =  BuildRobotCollisionClips.Clip_Stance();
            JumpStompCollisionClip = BuildRobotCollisionClips.Clip_JumpStomp();
        }




        public override void RefreshConstruct(WorldCharacterSpecialProperty special)
        {
            // Resets only the flame scroll and the move number; the animation and collision clips
            // loaded at initialisation are kept.
            flameCycle = 0.0f;
            cycleFlamesCollisionClip_IndividualMoveCounter = MiscHelpers.GenerateIndividualMoveNumberShort();

        }


        #endregion



        #region 3D Update

        protected override void CharacterSpecificUpdate()
        {
        }

        protected override void UpdateAnimControllers()
        {

            // The axes are copied in before Update, so the controller updates with this frame's
            // position and orientation.
            animModelController.positionAndOrientation = axes.GetAxes();    
            animModelController.Update();
        }

        /// <summary>
        /// justQuickPuff chooses between two single puffs and two full scrolling streams. In both
        /// cases the emitters sit 0.7 either side of the mouth.
        /// </summary>
        public void ThrowFlames(bool justQuickPuff)
        {
            Vector3 pos = axes.GetPosition();
            // An absolute height of 1.7 replaces the character's own Y, so the flames start at the
            // same world height wherever the robot stands.
            pos.Y = 1.7f;

            Vector3 forward = axes.GetZAxis();
            float angleDown = 0.5f;

            // Lowering Y by 0.5 before normalising aims the breath at the ground. A facing axis of
            // (0,0,1) becomes (0,-0.5,1), about 27 degrees below horizontal.
            forward.Y -= angleDown;

            // Guards the Normalize below against a near-zero vector. A horizontal unit facing axis
            // gives 1.25 here and passes.
            if (forward.LengthSquared() < 0.1f)
                return;
            forward.Normalize();

            float widthOfFlames = 0.7f;
            // Side offset for the two emitters, so the streams start 1.4 apart.
            Vector3 widthOfFlamesSpacing = axes.GetXAxis() * widthOfFlames;


            float zForwardOfBossMouth = 0.8f;
            // Uses the untilted facing axis, so the 0.8 mouth offset stays horizontal while the
            // flame direction is tilted.
            Vector3 forwardOfMouthVector = axes.GetZAxis() * zForwardOfBossMouth;


            pos = pos + forwardOfMouthVector;


            // Stream length given to DrawFlames2. It sets the particle spacing and the point where
            // flameCycle wraps.
            float newRayLength = 2.5f;




            if (justQuickPuff == false)
            {
                DrawFlames2(pos + widthOfFlamesSpacing, forward, newRayLength);
                DrawFlames2(pos - widthOfFlamesSpacing, forward, newRayLength);
            }
            else
            {
                DrawFlamePuff(pos + widthOfFlamesSpacing, forward);
                DrawFlamePuff(pos - widthOfFlamesSpacing, forward);
            }
        }



        void DrawFlames(Vector3 st_pos, Vector3 st_dir, int num_flames, float flame_dist)
        {

            // Spacing
            float spacing = flame_dist / (num_flames);
            Vector3 totalSpacing = st_dir * spacing;


            for (int i = 0; i < 10; i++)
            {
                Particles.ParticleManager.AddRobotFlameParticle(st_pos, 1.0f);

                st_pos += totalSpacing;
            }
        }



        /// <summary>
        /// Emits ten particles along st_dir, spaced flame_dist/6 apart. The whole row is pushed
        /// forward by flameCycle modulo that spacing, so successive frames appear to flow outward.
        /// </summary>
        void DrawFlames2(Vector3 st_pos, Vector3 st_dir, float flame_dist)
        {
            int num_flames = 6;

            float speed = 0.05f;
            flameCycle += speed;

            // With a 2.5 length and 0.05 steps, the wrap happens roughly every 50 calls.
            if (flameCycle > flame_dist)
            {
                flameCycle = 0.0f;
            }


            // Spacing
            float spacing = flame_dist / (num_flames);
            Vector3 totalSpacing = st_dir * spacing;

            // choice and deduct reduce flameCycle to its remainder within one spacing. With length
            // 2.5 the spacing is about 0.4167, so a flameCycle of 0.5 gives choice 1 and moves the
            // start 0.0833 forward.
            int choice = (int)(flameCycle / spacing);
            float deduct = -(spacing * choice);
            st_pos += st_dir * (deduct + flameCycle);
            

            {
                float scale;
                float startAlpha;
                for (int i = 0; i < 10; i++)
                {
                    // The first three particles are small and faint: scale 0.25, 0.5, 0.75 and
                    // startAlpha 0.2, 0.3, 0.5. This makes the stream thicken away from the mouth.
                    // The rest use scale 1.0 at 0.5.
                    if (i == 0)
                    {
                        startAlpha = 0.2f;
                       scale = 0.25f;
                    }
                    else if (i == 1)
                    {
                        startAlpha = 0.3f;
                        scale = 0.5f;
                    }
                    else if (i == 2)
                    {
                        scale = 0.75f;
                        startAlpha = 0.50f;
                    }
                    else
                    {
                        scale = 1.0f;
                        startAlpha = 0.50f;
                    }




                    Particles.ParticleManager.AddRobotFlameParticle(st_pos, startAlpha, scale);





                    // Each particle is one spacing further on, so the ten particles cover nine
                    // spacings (3.75 for a 2.5 stream) past the scrolled start.
                    st_pos += totalSpacing;
                }
            
            }
        }


        void DrawFlamePuff(Vector3 st_pos, Vector3 st_dir)
        {
            float startAlpha = 0.6f;
            // Below zero, so the puff grows from nothing as its size rises each frame.
            float sizePercentage = -0.5f;

            // One particle per call, so a quick puff from ThrowFlames adds two particles per
            // frame.
            Particles.ParticleManager.AddRobotFlameParticle(st_pos, startAlpha, sizePercentage);

          

        }



        void DrawCollisionFlames(Vector3 st_pos, Vector3 st_dir)
        {
            float flame_dist = 5.0f;
            int num_flames = 7;


            // Spacing
            float spacing = flame_dist / (num_flames);
            Vector3 totalSpacing = st_dir * spacing;
            float raiseInitialStep = 0.3f;

            for (int i = 0; i < num_flames; i++)
            {
                if (i == 0)
                {
                    st_pos += totalSpacing * raiseInitialStep;
                }
                else
                {
                    
                }


                st_pos += totalSpacing;

                if (i == 0)
                {
                    st_pos -= totalSpacing * raiseInitialStep;
                }
            }
        }






        #endregion 3D Update






    }
}
