/*
 * Defines the woman character's move states: a base state that links to the woman-specific machine
 * and controller, and a walk-and-stance state. Each update the walk state runs the AI. If the
 * character has been grabbed it switches to Grabbed and stops there. Otherwise it applies every
 * queued AI command to walking speed and direction or to a request for an attack state. It then
 * plays the walk, sidestep or stance clip, moves the character on the ground plane and dispatches
 * collision messages, using KnockDown and KnockBack as the reaction states.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using EddsXNAPatternsV2;

using SkinningSample;
using SkinningSample.Collision;




namespace SkinningSample.CharacterSpecific
{
    /// <summary>
    /// Base for the woman's states: adds requests typed by WomanCharacterStates and a controller
    /// getter downcast to WomanCharacterController.
    /// </summary>
    class WomanCharacterState : CharacterMovesState
    {
        // Methods
        protected WomanCharacterStateMachine derivedParentLink;




        protected override void SetDerivedClassesParentLink()
        {
            // The as cast gives null rather than throwing when the parent is another machine type.
            this.derivedParentLink = parentMachine as WomanCharacterStateMachine;
        }




        /// <summary>
        /// Syntatic sugar to shorten wherever possible.
        /// </summary>
        /// <param name="stateID"></param>
        public new void RequestStateChange(WomanCharacterStates stateID)
        {
            // With no parent machine, the request is dropped without any error.
            if (this.parentMachine != null)
            {
                // The enum value is passed as the machine's integer state id; new hides the base
                // method of the same name.
                this.parentMachine.RequestStateChange((int)stateID);
            }
        }
        /// <summary>
        /// Syntatic sugar to shorten wherever possible.
        /// </summary>
        public void RequestStateChange(WomanCharacterStates stateID, bool runNextState)
        {
            if (this.parentMachine != null)
            {
                this.parentMachine.RequestStateChange((int)stateID, runNextState);
            }
        }




        /// <summary>
        /// Using the child class CharacterController which is downcasted.
        /// </summary>
        /// <returns></returns>
        public WomanCharacterController GetCharacterController()
        {
            // Returns null in three cases: there is no woman machine link, the machine has no
            // controller, or the controller is not a WomanCharacterController. Callers below
            // dereference the result without checking it.
            if (derivedParentLink == null)
            {
                return null;
            }
            else if (derivedParentLink.parentCharacterController == null)
            {
                return null;
            }

            return this.derivedParentLink.parentCharacterController as WomanCharacterController;
        }
    }




    class WomanWalkAndStanceState : WomanCharacterState
    {
        // Methods
        public override void Update()
        {
            // Update AI.
            base.UpdateAI();


            WomanCharacterController controller = this.GetCharacterController();
            // Grabbing is switched off first, so the early return below leaves it off for this
            // update.
            this.SetAbilityToGrabAndBeGrabbed(false);

            // Being grabbed is checked before the AI commands are read, so none of them run in a
            // frame where a grab has landed.
            if (this.HaveBeenGrabbed())
            {
                // Passing true asks for Grabbed to be entered and run within this update rather
                // than at the next one.
                RequestStateChange(WomanCharacterStates.Grabbed, true);
                return;
            }

            // Timeline movement checks and SetNextTimeline() check.
            UpdateUsingAI();
            // Attack Collider Data.
            this.UniversalCollisionMessagesDispatcher_General((int)WomanCharacterStates.KnockDown,
                                                               (int)WomanCharacterStates.KnockBack);

            // Grabbing is switched back on only when nothing in this update requested a state
            // change.
            SetAbilityToGrabAndBeGrabbed(this.HaveNotRequestedStateChangeThisFrame);
        }
        /// <summary>
        /// Applies the queued AI commands.
        /// </summary>
        private void UpdateUsingAI()
        {
            CharacterController controller = base.GetCharacterControllerBaseClass();


            // @HACK - walk until other command send through.
            controller.directionSpeed = 0.0f;
            // directionSpeed was zeroed just above, so the character stands unless a walk command
            // arrives this update.
            LinkedList<CharacterMessage> aiCommands = controller.AIReport_GetAICommandsQueue();
            // Commands are applied in queue order, so a later walk command overwrites the speed
            // and direction set by an earlier one.
            foreach (CharacterMessage item in aiCommands)
            {
                if (item.MessageIDasAICharacterCommands == AICharacterCommands.TurnToDirection)
                {
                    Vector3 pos = controller.axes.GetPosition();
                    controller.Nav_SetDirectionTheCharacterIsFacing(item.floatData1);
                }
                else if (item.MessageIDasAICharacterCommands == AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency)
                {
                    // With this false, HandleWalking moves the character along its facing axis.
                    controller.useIndependentWalkDirection = false;
                    controller.directionSpeed = item.floatData1;
                }
                else if (item.MessageIDasAICharacterCommands == AICharacterCommands.WalkAnyDirectionAtAGivenUrgency)
                {
                    // With this true, the character moves toward independentWalkDirection while
                    // its facing stays unchanged.
                    controller.useIndependentWalkDirection = true;
                    controller.independentWalkDirection = item.floatData1;
                    // floatData1 carries the direction and floatData2 the speed.
                    controller.directionSpeed = item.floatData2;
                    
                }
                else if (item.MessageIDasAICharacterCommands == AICharacterCommands.Attack)
                {
                    RequestStateChange(WomanCharacterStates.BackFlip);
                }
                else if (item.MessageIDasAICharacterCommands == AICharacterCommands.Attack_Kick)
                {
                    RequestStateChange(WomanCharacterStates.TurningKickAttack);
                }
                else if (item.MessageIDasAICharacterCommands == AICharacterCommands.Attack_JumpKick)
                {
                    RequestStateChange(WomanCharacterStates.TurningKickAttack2);
                }
                else if (item.MessageIDasAICharacterCommands == AICharacterCommands.Block)
                {
                    RequestStateChange(WomanCharacterStates.Slap);
                }
            }

            // @HACK - show walk animation.
            this.HandleWalking();
        }




        private static void Debug_CheckMessages(LinkedList<CharacterMessage> messagesQu)
        {
            foreach (CharacterMessage msg in messagesQu)
            {
                switch (msg.MessageIDasAICharacterCommands)
                {
                    case (AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency):
                        continue;
                    case (AICharacterCommands.TurnToDirection):
                        continue;
                }
            }
        }





        private void HandleWalking()
        {
            WomanCharacterController controller = this.GetCharacterController();

            float walkSpeed = controller.directionSpeed;

            const float CONSTWalkMovementDivisor = 4.0f;
            const float CONSTAnimationMinimumPlaySpeed = 0.2f;
            
            float walkAnimSpeed = GeneralMathsHelpers.MapTo(0.0f, 1.0f, CONSTAnimationMinimumPlaySpeed, 1.0f, walkSpeed);
            // The distance moved scales with both the commanded speed and the animation speed.
            walkSpeed *= walkAnimSpeed;




            // A speed of zero or below plays the stance clip at normal speed. The movement code
            // below still applies walkSpeed whatever its sign.
            if (controller.directionSpeed > 0.0f)
            {
                if (controller.useIndependentWalkDirection == false)
                {
                    controller.WalkClip.timeline.SetPlaySpeed(walkAnimSpeed);
                    controller.WalkClip.Update();
                    controller.animModelController.BlendAnimClipsOverwrite(controller.WalkClip);
                }
                else
                {
                    HandleWalking_IndependentDirectionAnimation(controller.directionFacing,
                                                                controller.independentWalkDirection,
                                                                walkAnimSpeed);
                }
            }
            else
            {
                controller.StanceClip.timeline.SetPlaySpeed(1.0f);
                controller.StanceClip.Update();
                controller.animModelController.BlendAnimClipsOverwrite(controller.StanceClip);
            }

            // The walk collision clip is rewound every update, so its first frame is the one that
            // is always used.
            controller.WalkCollisionClip.timeline.MoveToFrame(0);
            controller.SetCurrentCollisionClip(controller.WalkCollisionClip);


            // Make sure we are moving in the XZ plane, by zeroing the Y on the transform.
            controller.axes.SetPosition_YtoZero();

            if (controller.useIndependentWalkDirection == false)
            {
                // The move is along the local Z, which is the facing axis. For example, walkSpeed
                // 1 with walkAnimSpeed 1 gives 4 × 0.007458118 ≈ 0.0298 units per update.
                controller.axes.MoveInLocalAxes(0.0f, 0.0f, CONSTWalkMovementDivisor * 0.007458118f * walkSpeed);
            }
            else
            {
                // Only X and Z of this world vector are applied, which keeps the move on the
                // ground plane.
                Vector3 vecDir = AI.AIHelpers.CalculateDirectionVector(controller.independentWalkDirection);
                vecDir *= CONSTWalkMovementDivisor * 0.007458118f * walkSpeed;
                controller.axes.MoveInWorldAxes(vecDir.X, 0.0f, vecDir.Z);
            }
        }




        private void HandleWalking_IndependentDirectionAnimation(float dir_facing, float dir_moving, float walk_anim_speed)
        {
            WomanCharacterController controller = this.GetCharacterController();
            if (AI.AIHelperRotationalDirection.Left == AI.AIHelpers.ClosestRotationalDirection(dir_facing, dir_moving))
            {
                controller.WalkSidewayLeftClip.timeline.SetPlaySpeed(walk_anim_speed);
                controller.WalkSidewayLeftClip.Update();
                controller.animModelController.BlendAnimClipsOverwrite(controller.WalkSidewayLeftClip);
            }
            else
            {
                // The other side reuses the left sidestep clip, played in reverse with a negative
                // speed.
                controller.WalkSidewayLeftClip.timeline.SetPlaySpeed(-walk_anim_speed);
                controller.WalkSidewayLeftClip.Update();
                controller.animModelController.BlendAnimClipsOverwrite(controller.WalkSidewayLeftClip);
            }
        }



        private bool HaveBeenGrabbed()
        {
            WomanCharacterController controller = this.GetCharacterController();
            // This assumes a non-null WomanCharacterController.
            return controller.grabCoupling.HaveBeenGrabbed;
        }
        private bool HaveGrabbedSomeone()
        {
            WomanCharacterController controller = this.GetCharacterController();
            return controller.grabCoupling.HaveGrabbedSomeone;
        }
    }
}
