/*
 * Controller and move-state machine for the large robot. The controller holds the robot's
 * animation and collision clips, which the animation setup hook fetches by id. It keeps its
 * animation controller aligned with its axes on each update. It emits flame particles from two
 * points on either side of its forward axis, either as a scrolling stream or as a quick puff.
 * RobotCharacterStateMachine registers five robot states and starts and restarts in WalkAndStance.
 */
using System;
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;
using SkinningSample.Collision;
using SkinningSample.Particles;


namespace SkinningSample
{
    //
    // The Controller part of the character class.
    //
    public class RobotCharacterController : CharacterController
    {
        /// <summary>
        /// These stay null from the constructor until
        /// InitialiseCharacterSpecific_AnimationAndCollisionDetection fills them.
        /// </summary>
        public AnimClip WalkClip, StanceClip, FootStompShortClip, DieClip, RoarClip, FlameClip, TurningLeftClip;


        public CharacterCollisionClip WalkStanceCollisionClip, FlameCollisionClip, StampShortCollisionClip;


        /// <summary>
        /// Scroll offset for the flame stream, running from 0 up to the stream length; both emit
        /// points share it.
        /// </summary>
        float flameCycle = 0.0f;

        /// <summary>
        /// A fresh number on construction and on each refresh, from
        /// GenerateIndividualMoveNumberShort.
        /// </summary>
        public int cycleFlamesCollisionClip_IndividualMoveCounter;

        public RobotCharacterController(GlobalIdentifiers.CharacterNames characterTypeName)
            :base(characterTypeName, GameWorld.WorldCharacterSpecialProperty.NotSet)
        {
            WalkClip = null;
            StanceClip = null;
            FootStompShortClip = null;
            DieClip = null;
            RoarClip = null;
            FlameClip = null;
            TurningLeftClip = null;

            WalkStanceCollisionClip = null;
            FlameCollisionClip = null;
            StampShortCollisionClip = null;

            flameCycle = 0;

            cycleFlamesCollisionClip_IndividualMoveCounter = MiscHelpers.GenerateIndividualMoveNumberShort();

            customTextureName = "RobotPaint1";
        }

        protected override void InitialiseCharacterSpecific_StateMachine()
        {
            moveStates = new RobotCharacterStateMachine(this);
        }

        protected override void InitialiseCharacterSpecific_AnimationAndCollisionDetection()
        {
            animModelController = AnimationModelManager.GetNewInstanceOfAnimModelController(AnimModelID.Robot);

            animModel = AnimationModelManager.GetNewInstanceOfAnimationModel(AnimModelID.Robot);


            // *** Animation names
            WalkClip = animModelController.GetAnimClip(AnimClipID.Robot_Walk);
            StanceClip = animModelController.GetAnimClip(AnimClipID.Robot_Stance);
            FootStompShortClip = animModelController.GetAnimClip(AnimClipID.Robot_FootStompShort);
            DieClip = animModelController.GetAnimClip(AnimClipID.Robot_Die);
            RoarClip = animModelController.GetAnimClip(AnimClipID.Robot_Roar);
            FlameClip = animModelController.GetAnimClip(AnimClipID.Robot_Flame);
            TurningLeftClip = animModelController.GetAnimClip(AnimClipID.Robot_TurningLeft);

            FlameCollisionClip = BuildRobotCollisionClips.Clip_Flame();
            StampShortCollisionClip = BuildRobotCollisionClips.Clip_StampShort();
            WalkStanceCollisionClip = BuildRobotCollisionClips.Clip_Stance();
        }

        public override void RefreshConstruct(GameWorld.WorldCharacterSpecialProperty special)
        {
            this.flameCycle = 0;
            cycleFlamesCollisionClip_IndividualMoveCounter = MiscHelpers.GenerateIndividualMoveNumberShort();
        }

        protected override void CharacterSpecificUpdate()
        {
        }

        protected override void UpdateAnimControllers()
        {
            // Copying the axes first makes the model update use this frame's position and
            // orientation.
            animModelController.positionAndOrientation = axes.GetAxes();
            animModelController.Update();
        }

        //
        // Add a bunch of particles
        //
        public void ThrowFlames(bool justQuickPuff)
        {
            Vector3 flame_pos = axes.GetPosition();
            // Height is fixed at 1.7 in world Y rather than offset from the character.
            flame_pos.Y = 1.7f;

            Vector3 flame_dir = axes.GetZAxis();
            float flame_downMove = 0.5f;
            // Forward is tilted down by 0.5 before normalising; a near-zero result (length squared
            // under 0.1) emits nothing.
            flame_dir.Y -= flame_downMove;

            if (flame_dir.LengthSquared() < 0.1f)
                return;
            flame_dir.Normalize();


            float flame_xOffset = 0.7f;
            // Particles start 0.8 ahead and 0.7 to each side along the local X axis.
            Vector3 flame_offset_2 = axes.GetXAxis() * flame_xOffset;

            float flame_zOffset = 0.8f;
            Vector3 flame_offset_3 = axes.GetZAxis() * flame_zOffset;

           flame_pos += flame_offset_3;

            float flame_dist = 2.5f;

            if (justQuickPuff == false)
            {
                DrawFlames2(flame_pos + flame_offset_2, flame_dir, flame_dist);
                DrawFlames2(flame_pos - flame_offset_2, flame_dir, flame_dist);
            }
            else
            {
                DrawFlamePuff(flame_pos + flame_offset_2, flame_dir);
                DrawFlamePuff(flame_pos - flame_offset_2, flame_dir);
            }
        }

        /// <summary>
        /// Places ten particles from st_pos, each one flame_dist / num_flames further along st_dir.
        /// </summary>
        private void DrawFlames(Vector3 st_pos, Vector3 st_dir, int num_flames, float flame_dist)
        {
            float flame_dist_per = flame_dist / num_flames;

            Vector3 flame_offsetPos = st_dir * flame_dist_per;

            for (int i = 0; i < 10; i++)
            {
                ParticleManager.AddRobotFlameParticle(st_pos, 1.0f);

                st_pos += flame_offsetPos;
            }
        }
        /// <summary>
        /// Each call advances flameCycle by 0.05, so the two calls per ThrowFlames move it 0.10 per
        /// frame; it wraps to 0 once it passes flame_dist.
        /// </summary>
        private void DrawFlames2(Vector3 st_pos, Vector3 st_dir, float flame_dist)
        {
            int num_flames = 6;

            float flame_dist_in_world = 0.05f;
            flameCycle += flame_dist_in_world;
            if (flameCycle > flame_dist)
                flameCycle = 0;
            float flame_dist_per = flame_dist / num_flames;

            Vector3 flame_offsetPos = st_dir * flame_dist_per;

            // push so it cycles .
            int this_flame_start_num = (int)(flameCycle / flame_dist_per);
            // The start offset is flameCycle modulo the spacing. For example, flame_dist 2.5 gives
            // a spacing of 2.5 / 6 ≈ 0.417; with flameCycle 0.5 the whole-step count is 1, so the
            // first particle sits 0.5 − 0.417 ≈ 0.083 along st_dir. This makes the chain crawl
            // forward and jump back every spacing.
            float this_flame_start_num_dist = -flame_dist_per * this_flame_start_num;
            st_pos += st_dir * (this_flame_start_num_dist + flameCycle);

            for (int i = 0; i < 10; i++)
            {
                float scale, alpha;

                // The first three particles ramp up in scale and alpha (0.25/0.2, 0.5/0.3,
                // 0.75/0.5), and the rest use full scale and 0.5 alpha; all ten are spaced by
                // flame_dist_per.
                if(i ==0){ 
                    alpha = 0.2f;
                    scale = 0.25f;
                }
                else if (i == 1)
                {
                    alpha = 0.3f;
                    scale = 0.50f;
                }
                else if (i == 2)
                {
                    scale = 0.75f;
                    alpha = 0.5f;
                }
                else
                {
                    scale = 1.0f;
                    alpha = 0.5f;
                }


                ParticleManager.AddRobotFlameParticle(st_pos, alpha, scale);

                st_pos += flame_offsetPos;
            }
        }
        /// <summary>
        /// Emits a single particle at 0.60 alpha, with -0.5 passed as the size argument.
        /// </summary>
        private void DrawFlamePuff(Vector3 st_pos, Vector3 st_dir)
        {
            float startAlpha = 0.60F;
            float sizePercentage = -0.5f;

            ParticleManager.AddRobotFlameParticle(st_pos,startAlpha, sizePercentage);
        }
        private void DrawCollisionFlames(Vector3 st_pos, Vector3 st_dir)
        {
            float flame_dist = 5.0f;
            int num_flames = 7;
            float flame_dist_per = flame_dist / num_flames;

            Vector3 flame_offsetPos = st_dir * flame_dist_per;

            float offset_start = 0.3f;
            for (int i = 0; i < num_flames; i++)
            {
                if (i == 0)
                    st_pos += flame_offsetPos * offset_start;
                st_pos += flame_offsetPos;

                if (i == 0)
                {
                    st_pos -= flame_offsetPos * offset_start;
                }
            }
        }
    }

    internal class RobotCharacterStateMachine : CharacterMovesMachine
    {
        /// <summary>
        /// Reset to 0 on refresh.
        /// </summary>
        public int gameData;


        public RobotCharacterStateMachine(CharacterController parent)
            :base(parent)
        {
            gameData = 0;
        }

        public override void RefreshAllToStartUp()
        {
            gameData = 0;
            this.RequestStateChange((int)RobotCharacterStates.WalkAndStance);
        }


        /// <summary>
        /// Registers the five robot states and starts in WalkAndStance, the same state
        /// RefreshAllToStartUp returns to.
        /// </summary>
        protected override void BuildDerivedStateMachine()
        {
            this.AddState((int)RobotCharacterStates.WalkAndStance, new RobotWalkAndStanceState());
            this.AddState((int)RobotCharacterStates.FootStompShort, new RobotFootStompState());
            this.AddState((int)RobotCharacterStates.Roar, new RobotRoarState());
            this.AddState((int)RobotCharacterStates.Die, new RobotDeathShakeState());
            this.AddState((int)RobotCharacterStates.TurningFlame, new RobotTurningFlameState());

            this.RequestStateChange((int)RobotCharacterStates.WalkAndStance);
        }
    }

}
