using System.Collections.Generic;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample.Collision;
using SkinningSample.GameWorld;
using SkinningSample.AI;

namespace SkinningSample
{
    class LeroyWalkAndStanceState : LeroyCharacterState
    {
        public override void Update()
        {
            // AI runs first so this frame's command queue is filled before UpdateUsingAI reads it.
            UpdateAI();

            GetLeroyCharacterController();

            // Being grabbed wins over everything else this frame, so AI commands and collision
            // messages are skipped entirely.
            if (HaveBeenGrabbed() == true)
            {
                base.RequestStateChange((int)LeroyCharacterStates.Grabbed, true);
                return;
            }
            else
            {
                UpdateUsingAI();

                UniversalCollisionMessagesDispatcher_General((int)LeroyCharacterStates.KnockDown, (int)LeroyCharacterStates.KnockBack);

                // Grabbing is only allowed on frames where no state change was requested, so a
                // character leaving this state can't be caught mid-transition.
                SetAbilityToGrabAndBeGrabbed(this.HaveNotRequestedStateChangeThisFrame);
            }
        }

        private void UpdateUsingAI()
        {
            CharacterController controller = GetCharacterControllerBaseClass();

            // to see if we move forwards or backwards or stand still
            controller.directionSpeed = 0f;

            // Speed is cleared first so that a frame with no walk command leaves the character
            // standing in stance.
            LinkedList<CharacterMessage> ai_messages = controller.AIReport_GetAICommandsQueue();

            // Every queued command is applied in order; if several attack commands arrive, each
            // requests a change and the last request in the queue is the one that stands.
            foreach (CharacterMessage message in ai_messages)
            {
                if (message.MessageIDasAICharacterCommands == AICharacterCommands.TurnToDirection)
                {
                    Vector3 position = controller.axes.GetPosition();

                    controller.Nav_SetDirectionTheCharacterIsFacing(message.floatData1);
                }
                else if (message.MessageIDasAICharacterCommands == AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency)
                {
                    controller.useIndependentWalkDirection = false;
                    controller.directionSpeed = message.floatData1;
                }
                else if (message.MessageIDasAICharacterCommands == AICharacterCommands.WalkAnyDirectionAtAGivenUrgency)
                {
                    // WalkAnyDirection carries the heading in floatData1 and the urgency in
                    // floatData2, while WalkForwardsOrBackwards carries the urgency in floatData1.
                    controller.useIndependentWalkDirection = true;
                    controller.independentWalkDirection = message.floatData1;
                    controller.directionSpeed = message.floatData2;
                }
                else if (message.MessageIDasAICharacterCommands == AICharacterCommands.Attack)
                {
                    base.RequestStateChange((int)LeroyCharacterStates.Punch);
                }
                else if (message.MessageIDasAICharacterCommands == AICharacterCommands.Attack_Kick)
                {
                    base.RequestStateChange((int)LeroyCharacterStates.Kick);
                }
                else if (message.MessageIDasAICharacterCommands == AICharacterCommands.Attack_JumpKick)
                {
                    base.RequestStateChange((int)LeroyCharacterStates.JumpKick);
                }
            }

            // Walking is handled even after an attack request, so the frame still animates and
            // moves before the state switches.
            HandleWalking();
        }

        /// <summary>
        /// Handle walking - anim, collision & movement based on controller.directionSpeed
        /// We also handle walking sideways
        /// </summary>
        private void HandleWalking()
        {
            LeroyCharacterController controller = GetLeroyCharacterController();

            // The speed is scaled twice by the same mapped factor. For example, 0.5 maps to 0.6
            // and gives 0.3, while 1 stays 1, so slow walks move proportionally slower than they
            // animate.
            float fSpeedModifier = controller.directionSpeed;
            float fAnimModifier = 4f;

            // below speeds the animation up slightly
            float anim_2_adjust = GeneralMathsHelpers.MapTo(0f, 1f, 0.2f, 1f, fSpeedModifier);
            fSpeedModifier *= anim_2_adjust;

            // Handle Animation playing here
            // There is 2 clips for a character just walking left and right possibly,
            // and a multidirectional clip that allows the character to
            // move in/at any direction without turning to face it.

            if (controller.directionSpeed > 0F)            // if we're walking then picky characters want the walk anim to change their feet
            {
                // Only positive speeds animate a walk; a zero or negative speed shows the stance,
                // although movement below still applies.
                if (controller.useIndependentWalkDirection == false)
                {
                    // use the usual normal movement clip

                    // with animation speed modified
                    controller.WalkClip.timeline.SetPlaySpeed(anim_2_adjust);
                    controller.WalkClip.Update();
                    controller.animModelController.BlendAnimClipsOverwrite(controller.WalkClip);
                }
                else
                {
                    // independent direction animation
                    HandleWalking_IndependentDirectionAnimation(controller.directionFacing,
                        controller.independentWalkDirection, anim_2_adjust);
                }
            }
            else
            {
                // The stance always plays at normal speed whatever the walk urgency.
                controller.StanceClip.timeline.SetPlaySpeed(1f);
                controller.StanceClip.Update();
                controller.animModelController.BlendAnimClipsOverwrite(controller.StanceClip);
            }

            // straight after we want to also set the collision clip to be activated
            controller.WalkCollisionClip.timeline.MoveToFrame(0);
            // The walk collision clip is pinned to frame 0 so collision volumes don't follow the
            // walk cycle.
            controller.SetCurrentCollisionClip(controller.WalkCollisionClip);

            // this just guarantees our y position is 0
            controller.axes.SetPosition_YtoZero();

            if (controller.useIndependentWalkDirection == true)
            {
                // independent move independent of the direction we are facing

                Vector3 movementVector = (AIHelpers.CalculateDirectionVector(controller.independentWalkDirection)) 
                    * (fAnimModifier * GameWorldMetrics.WorldMetrics.MilesPerHour_to_MPF * fSpeedModifier);
                // World-axis movement ignores facing; Y is passed as 0 to keep the character on
                // the ground plane.
                controller.axes.MoveInWorldAxes(movementVector.X, 0f, movementVector.Z);

            }
            else
            {
                // move forwards in the direction you're facing
                controller.axes.MoveInLocalAxes(0,
                    0,
                    fAnimModifier * GameWorldMetrics.WorldMetrics.MilesPerHour_to_MPF * fSpeedModifier);
            }
        }


        /// <summary>
        /// Handle Walking animations while moving independently of the facing direction.
        /// The sideways walk clip is played forwards when the closest rotational direction
        /// is to the left and backwards when it is to the right.
        /// </summary>
        /// <param name="dir_facing"></param>
        /// <param name="dir_moving"></param>
        /// <param name="walk_anim_speed"></param>
        private void HandleWalking_IndependentDirectionAnimation(float dir_facing,
            float dir_moving, float walk_anim_speed)
        {
            // A single sideways clip serves both directions: it plays at a negative speed to walk
            // right.
            LeroyCharacterController controller = GetLeroyCharacterController();

            // get the closest of 2 rotational directions first on our axis
            if (AIHelperRotationalDirection.Left ==  AIHelpers.ClosestRotationalDirection(dir_facing, dir_moving))
            {
                // left
                controller.WalkSidewayLeftClip.timeline.SetPlaySpeed(walk_anim_speed);
                controller.WalkSidewayLeftClip.Update();
                controller.animModelController.BlendAnimClipsOverwrite(controller.WalkSidewayLeftClip);
            }
            else
            {
                // right
                controller.WalkSidewayLeftClip.timeline.SetPlaySpeed(-walk_anim_speed);
                controller.WalkSidewayLeftClip.Update();
                controller.animModelController.BlendAnimClipsOverwrite(controller.WalkSidewayLeftClip);
            }
        }

        private bool HaveBeenGrabbed()
        {
            LeroyCharacterController controller = GetLeroyCharacterController();
            return controller.grabCoupling.HaveBeenGrabbed;
        }

        private bool HaveGrabbedSomeone()
        {
            LeroyCharacterController controller = GetLeroyCharacterController();
            return controller.grabCoupling.HaveGrabbedSomeone;
        }


    }
}
