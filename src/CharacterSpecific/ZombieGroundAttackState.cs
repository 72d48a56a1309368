/*
 * Runs the zombie's burrowing attack as a small state machine keyed by attackState. The zombie
 * sinks into the ground, waits, rumbles, then lurches partly up at a chosen spot and back down;
 * this repeats for a random number of pop-ups before it surfaces for good. Update runs one step
 * per frame, each step advancing its own timeline or counter and setting attackState for the next.
 * CheckTransition moves to walk-and-stance once state 5 is reached. Shared fields hold the pop-up
 * spot, the depths, the counters and whether dust, camera shake and rumble sounds are produced.
 */
using System;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using SkinningSample.GameWorld;
using SkinningSample.Collision;



namespace SkinningSample.CharacterSpecific
{
    class ZombieGroundAttackState : ZombieCharacterState
    {
        FrameTimeline moveTimeline;
        
        /// <summary>
        /// Generated anew on each Enter and passed with every collision clip set during this
        /// attack.
        /// </summary>
        UInt16 individualMoveNumber;
        
        /// <summary>
        /// 0 goes down, 1 waits, 101 rumbles in place, 2 attacks, 3 finishes an attack, 4 surfaces,
        /// 5 is done. Trace with numberOfPopUps 2: 0, 1, 101, 2, 3 (count becomes 1), 1, 101, 2, 3
        /// (count becomes 0), 1, 101, 2, then 4 and 5. That gives two attacks and a final surfacing
        /// at a newly picked spot.
        /// </summary>
        int attackState;

        FrameTimeline goDownTimeline;
        FrameTimeline popUpTimeline;
        FrameTimeline popUpAndDownAttackTimeline;

        int numberOfPopUps;

        int waitInGroundTimer;
        int burrowingUpTimer;

        /// <summary>
        /// Heights used while underground. Reset sets the lurch peak to -1 and the hidden depth to
        /// -2.
        /// </summary>
        float attackDepth;
        float burriedDepth;
        Vector3 popUpPosition;

        bool drawDustParticles;

        int dustParticleTimer;
        

        /// <summary>
        /// constructor sets up internal variables.
        /// </summary>
        public ZombieGroundAttackState()
        {
            
            moveTimeline = new FrameTimeline(35);
            goDownTimeline = new FrameTimeline(35);
            popUpTimeline = new FrameTimeline(35);
            popUpAndDownAttackTimeline = new FrameTimeline(35);

            Reset();
        }



        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            goDownTimeline.Reset(FrameTimelineState.Playing);
            popUpTimeline.Reset(FrameTimelineState.Playing);
            popUpAndDownAttackTimeline.Reset(FrameTimelineState.Playing);
            

            individualMoveNumber = 0;

            attackState = 0;
            numberOfPopUps = 0;
            waitInGroundTimer = 0;
            burrowingUpTimer = 0;
            attackDepth = -1;
            burriedDepth = -2;

            popUpPosition = new Vector3();

            drawDustParticles = false;

            dustParticleTimer = 0;
        }





        public override void Enter()
        {
            Reset();

            individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();

            // Number of lurch attacks to make. State 3 decrements it after each attack.
            numberOfPopUps = GenerateRandom.Integer(1, 4);

            dustParticleTimer = 0;
        }

        
        public override void Update()
        {

            // Becomes true only when PopUpAttack has already set the lurch animation and collision
            // clips, so the stance fallback below does not overwrite them.
            bool haveAlreadySetThisFrame = false;

            if (attackState == 0)
            {
                GoDownIntoGround();
            }
            else if (attackState == 1)
            {
                WaitInGround();
            }
            else if (attackState == 101)
            {
                StayInGroundButStartBurrowingUpEffect();
            }
            else if (attackState == 2)
            {
                if (numberOfPopUps > 0)
                {
                    PopUpAttack();
                    haveAlreadySetThisFrame = true;
                }
                else
                {
                    // With no attacks left, the zombie goes straight to surfacing. The state-4
                    // check below then runs PopUpFromGround in this same update.
                    attackState = 4;
                }
            }
            

            // A separate if, not an else-if, so a state 3 set by PopUpAttack is handled in the
            // same update. The zombie returns to waiting with a fresh timer and a restarted attack
            // timeline.
            if (attackState == 3)
            {
                if (numberOfPopUps > 0)
                {
                    attackState = 1;
                    popUpAndDownAttackTimeline.Reset(FrameTimelineState.Playing);
               
                    SetWaitInGroundTimerAmountRandomly();

                    numberOfPopUps--;
                }
                else
                {
                    attackState = 4;
                }
            }

            if (attackState == 4)
            {
                PopUpFromGround();
            }





            //*****************************//
            //*****************************//


            SetAnimAndCollisionClip(haveAlreadySetThisFrame);


            // Dust, shake and rumble follow drawDustParticles as this update's step left it.
            GenerateGroundDushParticles();
        }







        private void PopUpAttack()
        {
            drawDustParticles = true;


            ZombieCharacterController controller = GetCharacterController();

            // The attack timeline drives both the height and the lurch clips.
            float linear01 = popUpAndDownAttackTimeline.PositionInPercentage0To1;

            //***************************************//
            //***************************************//


            float animationPeak01 = GeneralMathsHelpers.MapTo_FadeIn_Hold_FadeOut(0, 0.25f, 0.75f, 1f, linear01 );
            // The fade-in, hold and fade-out value, with breakpoints 0, 0.25, 0.75 and 1, is
            // mapped between burriedDepth and attackDepth (-2 and -1 after Reset). The zombie
            // therefore rises and sinks back while staying below ground level.
            float pos = GeneralMathsHelpers.MapTo(0, 1, burriedDepth, attackDepth, animationPeak01);


            // The animation and collision follow the raw linear position, not the shaped height.
            SetLurchAnimAndCollisionClip(popUpAndDownAttackTimeline.PositionInPercentage0To1);



            // X and Z stay at the picked spot; only the height changes during the attack.
            controller.axes.SetPosition(popUpPosition.X, pos, popUpPosition.Z);



            // Checked before the timeline advances, so the growl plays once per attack.
            if (popUpAndDownAttackTimeline.IsAtFirstFrame())
            {
                AudioManager.PlaySound(SoundNames.ZombieShortGrown);
            }

            //***************************************//
            //***************************************//

            popUpAndDownAttackTimeline.Update();

            // Checked after the advance. Update handles the resulting state 3 in this same call.
            if (popUpAndDownAttackTimeline.IsAtEnd())
            {
                attackState = 3;
            }
        }

        private void PopUpFromGround()
        {
            drawDustParticles = true;

            //*****************************************//

            ZombieCharacterController controller = GetCharacterController();


            // Height runs from burriedDepth up to 0: timeline position 0 gives -2 and 0.5 gives
            // -1.
            controller.axes.SetPosition(popUpPosition.X, burriedDepth * (1 - popUpTimeline.PositionInPercentage0To1), popUpPosition.Z);

            //*****************************************//

            popUpTimeline.Update();

            if (popUpTimeline.IsAtEnd())
            {
                // At the end the zombie snaps exactly to ground level, the state becomes done and
                // the dust stops.
                controller.axes.SetPosition_YtoZero();

                attackState = 5;


                drawDustParticles = false;
            }
        }

        private void WaitInGround()
        {
            drawDustParticles = false;

            // Counts down once per update from the random value set by
            // SetWaitInGroundTimerAmountRandomly.
            waitInGroundTimer--;

            if (waitInGroundTimer <= 0)
            {
                attackState = 101;
                burrowingUpTimer = 0;

                // Moves the zombie, still hidden at burriedDepth, to its next spot before the
                // rumble starts. Every path to states 2 and 4 passes through here, so
                // popUpPosition is always set before it is used.
                PickNewPopUpPosition();
            }
        }

        private void StayInGroundButStartBurrowingUpEffect()
        {
            drawDustParticles = true;
            
            burrowingUpTimer++;
            // burrowingUpTimer starts at 0, so the rumble lasts 21 updates before the attack.
            if (burrowingUpTimer > 20)
            {
                attackState = 2;
            }
        }

        private void GoDownIntoGround()
        {
            drawDustParticles = true;


             //*****************************************//

            ZombieCharacterController controller = GetCharacterController();


            // Only Y changes, from 0 at the start of the timeline to burriedDepth (-2) at its end.
            // X and Z stay where the zombie was.
            controller.axes.SetPosition_Y(burriedDepth * goDownTimeline.PositionInPercentage0To1);

            //*****************************************//


            goDownTimeline.Update();

            if (goDownTimeline.IsAtEnd())
            {
                SetWaitInGroundTimerAmountRandomly();

                attackState = 1;
            }
           

        }






        private void SetWaitInGroundTimerAmountRandomly()
        {
            waitInGroundTimer = GenerateRandom.Integer(5, 30);
        }









        public override void CheckTransition()
        {
            if (attackState == 5)
            {
                RequestStateChange(ZombieCharacterStates.WalkAndStance);
            }
        }

   




        //*****************************************//
        //*****************************************//


        private void PickNewPopUpPosition()
        {
            // Y is forced to 0 so the spot lies on the ground plane. The zombie is then placed
            // under it at burriedDepth.
            popUpPosition = GetPopUpLocation();
            popUpPosition.Y = 0;



            ZombieCharacterController controller = GetCharacterController();

            controller.axes.SetPosition(popUpPosition.X, burriedDepth, popUpPosition.Z);


        }


        private Vector3 GetPopUpLocation()
        {

            float randNum = GenerateRandom.Float();

            // A random float below 0.5 picks a spot near a player; otherwise a random spot in the
            // camera view is used.
            if (randNum < 0.5f)
            {
                return GetPopUpLocation_NearPlayer();
            }


            return GetPopUpLocation_Random();
        }

        /// <summary>
        /// Gets a random position around the player
        /// </summary>
        /// <returns></returns>
        private Vector3 GetPopUpLocation_NearPlayer()
        {
            Vector3 playerPos = new Vector3();

            // With no human player found, this falls back to a random spot in view.
            if (AI.AIWorld.AIQuery.TryToGetAnyHumanPlayerPosition(ref playerPos) == true)
            {
                
                playerPos.Y = 0;

                // normalisedDir keeps the player's ground position from before the ±0.5 jitter on
                // X and Z. The facing angle is computed from the jittered spot and this point.
                Vector3 normalisedDir = playerPos;
                playerPos.X += GenerateRandom.FloatPositiveOrNegative(0.5f);
                playerPos.Z += GenerateRandom.FloatPositiveOrNegative(0.5f);


                Nav_TurnToDirection(AI.AIHelpers.CalculateAngle(ref playerPos, ref normalisedDir));


                // The spot is clamped to the play area's Z depth after the facing angle has been
                // computed.
                World.BG.RestrictPointToPlayAreaZDepth(ref playerPos);

                return playerPos;
            }
            

            return GetPopUpLocation_Random();
        }

        private Vector3 GetPopUpLocation_Random()
        {
            Vector3 pos = World.BG.GetPointRandomPointWithinCurrentCameraView();

            
            //******************************//
            //******************************//

            Vector3 playerPos = new Vector3();

            // Faces the closest human player if one exists; otherwise the facing is left as it is.
            if ( AI.AIWorld.AIQuery.TryToGetClosestHumanPlayerPosition(pos, ref playerPos) == true)
            {
                Nav_TurnToDirection(AI.AIHelpers.CalculateAngle(ref pos, ref playerPos));
            }



            return pos;
        }




        //*****************************************//
        //*****************************************//



        /// <summary>
        /// 
        /// </summary>
        /// <param name="haveAlreadySetThisFrame">if the current state has already taken care of setting up the animation and collision clips</param>
        private void SetAnimAndCollisionClip(bool haveAlreadySetThisFrame)
        {
            // Outside the attack the zombie holds the first stance frame and the first walk
            // collision frame.
            if (haveAlreadySetThisFrame == true) return;


            ZombieCharacterController controller = GetCharacterController();
            controller.StanceClip.timeline.MoveToFrame(0);
            controller.animModelController.BlendAnimClipsOverwrite(controller.StanceClip);


            controller.WalkCollisionClip.timeline.MoveToFrame(0);
            controller.SetCurrentCollisionClip(individualMoveNumber, MiscMoveProperty.FALL_BACK, controller.WalkCollisionClip);
        }

        private void SetLurchAnimAndCollisionClip(float position_0_to_1)
        {
            ZombieCharacterController controller = GetCharacterController();

            // Animation and collision are moved to the same position, so the hit volumes match the
            // drawn pose.
            controller.LurchClip.timeline.MoveToPosition(position_0_to_1);
            controller.animModelController.BlendAnimClipsOverwrite(controller.LurchClip);


            controller.LurchCollisionClip.timeline.MoveToPosition(position_0_to_1);
            controller.SetCurrentCollisionClip(individualMoveNumber, MiscMoveProperty.FALL_BACK, controller.LurchCollisionClip);
        }








        //*****************************************//
        //*****************************************//



        private void GenerateGroundDushParticles()
        {
            // Particles spawn at the zombie's X and Z on the ground surface.
            Vector3 pos = GetCharacterPosition();
            pos.Y = 0;

            if (drawDustParticles == true)
            {
                // dustParticleTimer counts only updates with dust on and is reset only by Enter.
                // Its first tick, 0, both shakes the camera and plays the rumble. After that the
                // camera shakes on ticks 6, 12 and so on, and the rumble plays on ticks 14, 28 and
                // so on.
                if (dustParticleTimer % 6 == 0) GroundShake();

                if (dustParticleTimer % 14 == 0)
                {
                    AudioManager.PlaySound(SoundNames.ZombieGroundRumble);
                }


                Particles.ParticleManager.AddZombieMudParticle(pos);
                dustParticleTimer++;
            }
        }




        private void GroundShake()
        {
            World.BG.ShakeCamera(CameraShake.ZombieGroundRumble);
        }
        
    }
}
