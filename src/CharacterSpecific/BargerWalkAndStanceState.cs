/*
 * Runs the Barger character's walking and standing each frame. Update clears the barge flag,
 * updates the AI and goes straight to the Grabbed state if the character has been grabbed.
 * Otherwise UpdateUsingAI turns the queued AI commands into speed, direction and attack settings
 * on the controller, and HandleWalking picks the animation and collision clips and moves the
 * character. Collision messages are dispatched afterwards, and grabbing is switched back on only
 * if no state change was requested this frame. A two-step latch over the run clip's position gives
 * each run cycle a fresh move number.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using SkinningSample.GlobalIdentifiers;
using EddsXNAPatternsV2;
using SkinningSample.AI;

namespace SkinningSample.CharacterSpecific
{
    internal class BargerWalkAndStanceState : BargerCharacterState
    {
        /// <summary>
        /// Set only by an Attack command in this frame's queue and cleared at the start of every
        /// Update.
        /// </summary>
        bool  isBarging;

        /// <summary>
        /// Passed along with the barge attack collision clip. It is renewed on Enter and once per
        /// run cycle.
        /// </summary>
        ushort individualMoveNumber;
        /// <summary>
        /// Latch used by CycleBargeAttackIndividualMoveNumber: 0 until the run clip passes 0.2 of
        /// its length, then 1.
        /// </summary>
        int keepTrackOfBargeCycle;

       public BargerWalkAndStanceState()
       {
           isBarging=false;
           this.individualMoveNumber=0;
           this.keepTrackOfBargeCycle = 0;
       }

       /// <summary>
       /// Each entry into the state draws a new move number and restarts the latch.
       /// </summary>
       public override void Enter()
       {
           this.individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();
           this.keepTrackOfBargeCycle = 0;
       }

        public override void Update()
        {
            isBarging = false;

            UpdateAI();

            GetCharacterController();

            // Grabbing stays off for the rest of this update, and the early return below leaves it
            // off.
            SetAbilityToGrabAndBeGrabbed( false);

            if (HaveBeenGrabbed())
            {
                // having been grabbed takes priority over all other state changes
                RequestStateChange(BargerCharacterStates.Grabbed, true);
                return;
            }

            // if state changes was requested due to AI, process it now
            UpdateUsingAI();

            UniversalCollisionMessagesDispatcher_General(BargerCharacterStates.KnockDown,
                                                         BargerCharacterStates.KnockBack);

            // Switched back on only when no state change was requested this frame.
            SetAbilityToGrabAndBeGrabbed( HaveNotRequestedStateChangeThisFrame);
        }

        private void UpdateUsingAI()
        {
            CharacterController cc = GetCharacterControllerBaseClass();

            // Zeroed before the queue is read, so with no walk command HandleWalking takes the
            // standing branch. Commands run in queue order, and a later walk command overwrites an
            // earlier one.
            cc.directionSpeed = 0f;

            LinkedList<CharacterMessage> ai_commands = cc.AIReport_GetAICommandsQueue();
            foreach (CharacterMessage ai_command in ai_commands)
            {
                if (ai_command.MessageIDasAICharacterCommands == AICharacterCommands.TurnToDirection)
                {
                    Vector3 currentPosition = cc.axes.GetPosition();
                    cc.Nav_SetDirectionTheCharacterIsFacing(ai_command.floatData1);
                }
                else if (ai_command.MessageIDasAICharacterCommands == AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency)
                {
                    cc.useIndependentWalkDirection=false;
                    cc.directionSpeed = ai_command.floatData1;
                }
                else if (ai_command.MessageIDasAICharacterCommands == AICharacterCommands.WalkAnyDirectionAtAGivenUrgency)
                {
                    cc.useIndependentWalkDirection=true;
                    cc.independentWalkDirection = ai_command.floatData1;
                    cc.directionSpeed = ai_command.floatData2;
                }
                else if (ai_command.MessageIDasAICharacterCommands == AICharacterCommands.Attack)
                {
                    isBarging=true;
                }
                else if (ai_command.MessageIDasAICharacterCommands == AICharacterCommands.Attack_Kick)
                {
                    // Requests the Punch state, but walking is still handled below for this frame.
                    RequestStateChange(BargerCharacterStates.Punch);
                }
            }

            HandleWalking();
        }

        private void HandleWalking()
        {
            BargerCharacterController cc = GetCharacterController();

            float  walkSpeed = cc.directionSpeed;

            float walkMoveSpeed = 13.5f;
            float walkRunModifier = 0.9f;

            // The urgency is mapped from the 0–1 range onto 0.2–1 to get the animation rate.
            // walkSpeed becomes urgency times that rate, so stride rate and distance both grow
            // with urgency.
            float walk_anim_speed = GeneralMathsHelpers.MapTo(0F, 1F, 0.2F, 1.0F, walkSpeed);
            walkSpeed *= walk_anim_speed;
            

            if (cc.directionSpeed > 0f )
            {
                if (cc.useIndependentWalkDirection==false)
                {
                    cc.RunClip.timeline.SetPlaySpeed(walk_anim_speed * walkRunModifier);
                    cc.RunClip.Update();
                    // The barge clip follows the run clip's position, so swapping between them
                    // mid-stride keeps the same point in the cycle.
                    cc.RunningBargeClip.timeline.MoveToPosition(cc.RunClip.timeline.PositionInPercentage0To1);

                    // Footsteps play at run frames 7 and 26, and only for the character named
                    // Barger.
                    if( cc.RunClip.timeline.Hack_IsAtFrame(7) ||
                        cc.RunClip.timeline.Hack_IsAtFrame(26))
                    {
                        if( IsCharactersNamed(CharacterNames.Barger))
                        {
                            AudioManager.PlaySound(SoundNames.RushFootstepM);
                        }
                    }

                    // Called on every forward-walk frame, barging or not, so the latch keeps
                    // following the run cycle.
                    CycleBargeAttackIndividualMoveNumber(cc.RunClip.timeline.PositionInPercentage0To1);

                    if( !isBarging)
                    {
                        cc.animModelController.BlendAnimClipsOverwrite(cc.RunClip);
                        // While running without barging, the defence collision clip is held at its
                        // first frame.
                        cc.RunningDefenseCollisionClip.timeline.MoveToFrame(0);
                        cc.SetCurrentCollisionClip(cc.RunningDefenseCollisionClip);
                    }
                    else
                    {
                        cc.animModelController.BlendAnimClipsOverwrite(cc.RunningBargeClip);

                        // The barge collision timeline also follows the run cycle and is set with
                        // the current individualMoveNumber.
                        cc.BargeAttackCollisionClip.timeline.MoveToPosition(cc.RunClip.timeline.PositionInPercentage0To1);
                        cc.SetCurrentCollisionClip(individualMoveNumber,cc.BargeAttackCollisionClip);
                    }
                }
                else
                {
                    // use dir_facing and dir_moving to work out which walk. then change the walk speed to fit the total speed
                    HandleWalking_IndependentDirectionAnimation(cc.directionFacing, cc.independentWalkDirection, walk_anim_speed);

                    // the run conveys the straight forwards/backwards, too, so move it back to start
                    cc.RunClip.timeline.MoveToFrame(0);
                }
            }
            else
            {
                // Rewinding the run clip while standing makes the next forward walk start from
                // frame 0.
                cc.RunClip.timeline.MoveToFrame(0);

                cc.StanceClip.timeline.SetPlaySpeed(1f);
                cc.StanceClip.Update();
                cc.animModelController.BlendAnimClipsOverwrite(cc.StanceClip);

                cc.StanceCollisionClip.timeline.MoveToFrame(0);

                cc.SetCurrentCollisionClip(cc.StanceCollisionClip);
            }

            // Height is forced to zero before each frame's move.
            cc.axes.SetPosition_YtoZero();
            if (cc.useIndependentWalkDirection)
            {
                // global axes move
                Vector3 direction = AIHelpers.CalculateDirectionVector(cc.independentWalkDirection);

                
                // The step per frame is 13.5 * 0.0074581175 ≈ 0.1007 times walkSpeed, so a
                // walkSpeed of 0 gives no movement.
                direction *= walkMoveSpeed * 0.0074581175f * walkSpeed;
                cc.axes.MoveInWorldAxes(direction.X, 0, direction.Z);
            }
            else
            {
                // local axes move
                cc.axes.MoveInLocalAxes(0,0, walkMoveSpeed * 0.0074581175f * walkSpeed);
            }
        }

        /// <summary>
        /// Example: a position of 0.25 sets the latch to 1. When the looping run clip comes back
        /// round at 0.05, the latch resets and a new move number is drawn, giving one number per
        /// pass through 0.2.
        /// </summary>
        void CycleBargeAttackIndividualMoveNumber(float runCyclePosition)
        {
            if( this.keepTrackOfBargeCycle==0)
            {
                if (runCyclePosition > 0.2f)
                {
                    this.keepTrackOfBargeCycle = 1;
                }
            }
            else if( this.keepTrackOfBargeCycle==1)
            {
                if (runCyclePosition < 0.2f)
                {
                    this.keepTrackOfBargeCycle = 0;
                    this.individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();
                }
            }
        }


        void HandleWalking_IndependentDirectionAnimation(
            float dir_facing, float dir_moving, float walk_anim_speed)
        {
            BargerCharacterController cc = GetCharacterController();

            float maxWalkSpeedWhenMovingIndependentOfDirectionFacing = 2.3f;
            // walk_anim_speed arrives already mapped onto 0.2–1 and is mapped again here with 2.3
            // as the upper bound.
            walk_anim_speed = GeneralMathsHelpers.MapTo(0F, 1F, 0.2F, maxWalkSpeedWhenMovingIndependentOfDirectionFacing, walk_anim_speed);

            AIHelperRotationalDirection closest; 
            closest = AIHelpers.ClosestRotationalDirection(dir_facing,dir_moving);

            // Only the left sidestep clip is used. Left plays it forwards; any other direction
            // plays it at a negative speed, which the timeline's Update clamps at 0 and, when
            // looping, wraps to the end.
            if (AIHelperRotationalDirection.Left == closest)
            {
                cc.WalkSidewayLeftClip.timeline.SetPlaySpeed(walk_anim_speed);
                cc.WalkSidewayLeftClip.Update();
                cc.animModelController.BlendAnimClipsOverwrite(cc.WalkSidewayLeftClip);
            }
            else
            {
                cc.WalkSidewayLeftClip.timeline.SetPlaySpeed(-walk_anim_speed);
                cc.WalkSidewayLeftClip.Update();
                cc.animModelController.BlendAnimClipsOverwrite(cc.WalkSidewayLeftClip);
            }

            // Sidestepping uses the stance collision clip held at frame 0.
            cc.StanceCollisionClip.timeline.MoveToFrame(0);
            cc.SetCurrentCollisionClip(cc.StanceCollisionClip);
        }

        /// <summary>
        /// Reads the grab-coupling flag that Update checks before any AI-driven change.
        /// </summary>
        private bool HaveBeenGrabbed()
        {
            CharacterController  cc = GetCharacterControllerBaseClass();
            return cc.grabCoupling.HaveBeenGrabbed;
        }

        private bool HaveGrabbedSomeone()
        {
            CharacterController  cc = GetCharacterControllerBaseClass();
            return cc.grabCoupling.HaveGrabbedSomeone;
        }


  

    }
}
