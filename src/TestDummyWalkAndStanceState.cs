/*
 * Per-frame walk and stance state for the player-driven test dummy. Update first pins the
 * collision clip and turns grabbing off. It then returns early on being grabbed or grabbing, on
 * knock messages, on being hit, on death or on cutscene control. Otherwise it turns the character
 * to the stick angle, plays stance, walk, or a walk/jog blend while raging, and steps forward.
 * Button presses then request attack, jump, dash or power-move states. Grab attempts happen, and
 * grabbing is turned back on, only when that update requested no state change.
 */
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;
using SkinningSample.Collision;

namespace SkinningSample
{
    class TestDummyWalkAndStanceState : TestDummyState
    {
        public override void Enter()
        {
            //debug - wobble undoing

            TestDummyCharacterController character = GetTestDummyCharacterController();

            // Also set on entry, so the collision clip is in place before the first Update.
            character.StanceAndWalkCollisionClip.timeline.MoveToFrame(0);

            character.SetCurrentCollisionClip(character.StanceAndWalkCollisionClip);
        }

        public override void Update()
        {
            TestDummyCharacterController character = GetTestDummyCharacterController();

            character.StanceAndWalkCollisionClip.timeline.MoveToFrame(0);

            character.SetCurrentCollisionClip(character.StanceAndWalkCollisionClip);               
           
            //debug
            SetAbilityToGrabAndBeGrabbed(false);
            
            PlayerInput input = GetPlayerInput_old();
            CharacterInput direction = input.GetCharacterInput();
            // The grab checks come before the hit and death checks, so a grab takes priority over
            // damage in that update.
            if (HaveGrabbedSomeone())
            {
                RequestStateChange((int)TestDummyCharacterStates.Grabbing);
                return;
            }
            else if (HaveBeenGrabbed())
            {               
                RequestStateChange((int)TestDummyCharacterStates.Grabbed, true);
                return;
            }            
            

            //ability to get things done///////////
            if (UniversalCollisionMessagesDispatcher_General(
                (int)TestDummyCharacterStates.KnockDown,
                (int)TestDummyCharacterStates.KnockBack))
            {
                // A true result from the dispatcher ends the update before hit, death and movement
                // handling.
                return;
            }

            // Damage from queued messages has already been applied inside HaveBeenHit, even when
            // it returns false.
            if (HaveBeenHit())
            {
                return;
            }
            
            // Checked after the hit handling, so damage from this update can lead straight to
            // KnockedDead.
            if (Energy_IsDead())
            {
                RequestStateChange(TestDummyCharacterStates.KnockedDead, true);
                return;
            }

            // During a cutscene, control passes to AutoControl before any stick input is read.
            if (CheckForAutoControlStateChange())
            {
                return;
            }  
            

            //update animations
            character.directionSpeed = 0.0f;

            //get direction we are facing
            if (direction.IsStickRegisteringADirection)
            {
                // Facing and speed change only while the stick registers a direction. Otherwise
                // the old facing is kept and speed stays 0.
                float angle = direction.DirectionPointing;
                angle = GeneralMathsHelpers.WrapAngle(angle);
               
                character.directionSpeed = direction.DirectionMagnitude;//used for stance/walk update    
                character.directionFacing = angle;

                Matrix r_mat = Matrix.CreateRotationY(angle);
                character.axes.SetRotation(ref r_mat);
            }
            
            character.AIReport_GetPositionDirectlyInFront(1.0f);

            character.AIReport_GetPositionToTheRight(1.0f);

            float characterRadians = MathHelper.ToRadians(0.0f);
            float dfacing = character.directionFacing;            
            float angle_to_goto = 0.0f;            
            float _from = characterRadians;
            float _to = dfacing;
            angle_to_goto = AI.AIHelpers.CalculateAngleToPlusOrMinusPi(
                _from, _to);

            //update animations
            character.animModelController.positionAndOrientation = character.axes.GetAxes();
            // The axes are copied to the animation root before HandleWalking moves them, so the
            // root holds the position from before this update's step.
            HandleWalking();
            
            // Only one button action is taken per update: jump first, then attack 1, then dash,
            // then attack 3.
            if (direction.JumpPressedThisFrame)
            {
                RequestStateChange((int)TestDummyCharacterStates.Jump);
            }
            else if (direction.Attack1PressedThisFrame)
            {
                GameWorld.World.Pickups.CheckForPickupCollisions(character.axes.GetPosition());

                // A pickup in reach wins over the raging uppercut, which wins over a plain punch.
                if (GameWorld.World.Pickups.CheckForPickupCollisions(character.axes.GetPosition()))
                {
                    RequestStateChange(TestDummyCharacterStates.Pickup);
                }
                else if (character.IsRaging)
                {
                    RequestStateChange(TestDummyCharacterStates.DashingUppercut);                    
                }
                else
                {
                    RequestStateChange(TestDummyCharacterStates.Punch);                    
                }
            }
            else if (direction.EasyDashCommandGiven)
            {
                RequestStateChange((int)TestDummyCharacterStates.Dash);
            }
            else if (direction.Attack3PressedThisFrame)
            {
                TryToPerformPowerMove();
            }


            // The same flag then decides whether grabbing is turned back on, so an update that
            // requested a state change leaves grabbing off.
            if (HaveNotRequestedStateChangeThisFrame)
            {
                HandleGrabInputAttempts();
            }

            SetAbilityToGrabAndBeGrabbed(HaveNotRequestedStateChangeThisFrame);                
        }

        
        /// <summary>
        /// The result is the queue's hit flag. Separately, every queued message that passes
        /// IsFlagSet with the GenericHit_1 | GenericThrown_8 mask applies damage.
        /// </summary>
        private bool HaveBeenHit()
        {            
            bool hasBeenHit = false;
            TestDummyCharacterController character = GetTestDummyCharacterController();
            CollisionMessagesQueue CQM = character.characterCollisionObject.GetCollisionMessagesQueue();
            hasBeenHit = CQM.HACK_hasBeenHit;
          
            foreach (CollisionMessage message in CQM.GetQueue())
            {
                if (message.miscProperty.IsFlagSet(MiscMoveProperty.GenericHit_1 | MiscMoveProperty.GenericThrown_8))
                {
                    Energy_TakeDamage(message);
                }
            }

            return hasBeenHit;
        }

        void HandleWalking()
        {
            TestDummyCharacterController character = GetTestDummyCharacterController();

            // A magnitude at or below 0.001 counts as no input and plays the stance clip.
            if (character.directionSpeed > 0.001f)
            {
                // The stick magnitude is bent by a power curve with exponent 1.5 before any
                // remapping.
                character.directionSpeed = GeneralMathsHelpers.PowerCurveForControlPad(character.directionSpeed, 1.5f);


                float max_directionSpeed = 1.0f;

                if (character.IsRaging)
                {
                    max_directionSpeed = 2.3f;
                }

                // The speed is remapped into 0.3 to max_directionSpeed. When raging it can reach
                // 2.3, so the 0–1 ranges used for the animation rates below receive values above
                // 1.
                character.directionSpeed = GeneralMathsHelpers.MapTo(0.0f, 1.0f, 0.3f, max_directionSpeed, character.directionSpeed);
                float walk_anim_speed =
                        GeneralMathsHelpers.MapTo(0.0f, 1.0f, 0.1f, 1.0f, 
                        character.directionSpeed);
                float jogg_anim_speed =
                        GeneralMathsHelpers.MapTo(0.0f, 1.0f, 0.1f, 1.2f, 
                        character.directionSpeed);

                if (character.IsRaging)
                {
                    // Speeds from 0.8 to 1.9 become a blend weight of 0 (walk only) to 1 (jog
                    // only).
                    float rage_blend =
                        GeneralMathsHelpers.MapTo(0.8f, 1.9f, 0.0f, 1.0f,
                        character.directionSpeed);

                    float slowRun_anim_speed = 
                        GeneralMathsHelpers.MapTo(
                        0.8f, 1.9f, 
                        walk_anim_speed, jogg_anim_speed,
                        character.directionSpeed);

                    //debug
                    character.JoggingClip.timeline.SetPlaySpeed(slowRun_anim_speed * 0.65f);

                    character.JoggingClip.Update();
                    //set start of animation equal to joggingClip's - TestDummy
                    character.WalkClip.timeline.MoveToPosition(character.JoggingClip.timeline.PositionInPercentage0To1);

                    character.animModelController.BlendAnimClipsOverwrite(
                                        character.WalkClip,
                                        character.JoggingClip,
                                        rage_blend);
                }
                else
                {
                    character.WalkClip.timeline.SetPlaySpeed(walk_anim_speed);

                    character.WalkClip.Update();


                    // Afterwards the jog clip is kept at the walk's phase, so a switch to the
                    // raging blend starts in step.
                    character.animModelController.BlendAnimClipsOverwrite(character.WalkClip);

                    //set start of animation equal to walkClip's - TestDummy
                    character.JoggingClip.timeline.MoveToPosition(character.WalkClip.timeline.PositionInPercentage0To1);

                }

                //hack: for TestDummy
                float hack = character.directionSpeed;
                // The forward step is the remapped speed times a fixed factor. Example: speed 1
                // moves 0.0373 along local Z.
                float positionVelocity = 0.037290588f * hack;
                if (character.IsRaging)
                {
                    positionVelocity = 0.037290588f * hack;
                }

                character.axes.MoveInLocalAxes(0,
                                            0,
                                            positionVelocity);
            }
            else
            {
                // Both moving clips are rewound, so the next walk starts from frame 0.
                character.WalkClip.timeline.MoveToFrame(0);
                character.JoggingClip.timeline.MoveToFrame(0);
                character.StanceClip.timeline.SetPlaySpeed(1.0f);
                character.StanceClip.Update();
                character.animModelController.BlendAnimClipsOverwrite(character.StanceClip);
            }
        }

        //DEBUG --------------------------------------------------------

        void Debug_WriteOutPosition()
        {
            Vector3 pos = GetCharacterPosition();
        }

        /// <summary>
        /// Shows one fixed frame of the debug clip together with the matching collision frame. Each
        /// frame index is lowered when it is greater than that timeline's frame count.
        /// </summary>
        private void Debug_LookAtAllFrames()
        {
            int WHAT_FRAME = 0;
            if (WHAT_FRAME < 0)
            {
                WHAT_FRAME = 0;
            }

            TestDummyCharacterController character = GetTestDummyCharacterController();

            int durationFrames = character.DebugTest_Clip.timeline.DurationFrames;
            if (WHAT_FRAME > durationFrames)
            {
                WHAT_FRAME = durationFrames - 1;
            }

            character.DebugTest_Clip.timeline.MoveToFrame(WHAT_FRAME);
            character.animModelController.BlendAnimClipsOverwrite(character.DebugTest_Clip);

            int collisionTargetFrame = WHAT_FRAME;
            if (collisionTargetFrame > character.DebugTest_CollisionClip.timeline.DurationFrames)
            {
                collisionTargetFrame = character.DebugTest_CollisionClip.timeline.DurationFrames - 1;
            }
            character.DebugTest_CollisionClip.timeline.MoveToFrame(collisionTargetFrame);
            character.SetCurrentCollisionClip(character.DebugTest_CollisionClip);
        }

        private void HandleGrabInputAttempts()
        {
            CharacterController character = GetCharacterControllerBaseClass();
            CharacterInput charInput = GetPlayerCharacterInput_old();
            // A grab is attempted only with the stick pushed past 0.95, along the character's Z
            // axis.
            if (charInput.DirectionMagnitude > 0.95f)
            {
                Vector3 grab_direction = character.axes.GetZAxis();                
                character.AttemptingGrab(true, grab_direction);
            }
        }
        
        private bool HaveBeenGrabbed()
        {
            TestDummyCharacterController character = GetTestDummyCharacterController();
            return character.grabCoupling.HaveBeenGrabbed;
        }

        private bool HaveGrabbedSomeone()
        {
            TestDummyCharacterController character = GetTestDummyCharacterController();
            return character.grabCoupling.HaveGrabbedSomeone;
        }


        //used by SCRIPTED SEQUENCES
        public bool CheckForAutoControlStateChange()
        {
            // Returns true after requesting AutoControl whenever the level marks the human player
            // as CPU-driven for cutscenes.
            if (GameWorld.World.LevelEvents.HumanPlayerUnderCPUControlForCutScenes)
            {
                RequestStateChange(TestDummyCharacterStates.AutoControl);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
