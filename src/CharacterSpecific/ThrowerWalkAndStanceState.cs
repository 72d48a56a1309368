/*
 * The thrower's stand-and-walk state, driven entirely by AI commands. Each update first checks the
 * grab coupling and leaves at once for Grabbing or Grabbed. Otherwise it applies the queued AI
 * commands to the controller, then animates and moves the character, may start a random taunt, and
 * routes collision messages to blocking or knock-down/knock-back states according to the Block
 * flag. The ability to grab and be grabbed is switched off at the start of every update and
 * switched back on at the end only if no state change was requested.
 */
using System.Collections.Generic;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SkinningSample.Collision;
using SkinningSample.GlobalIdentifiers;


namespace SkinningSample.CharacterSpecific
{
    class ThrowerWalkAndStanceState : ThrowerCharacterState
    {
        // Common
        public override void Update()
        {
            UpdateAI();

            ThrowerCharacterController con = GetCharacterController();
            // Switched off first, so either early return below leaves the character unable to grab
            // or be grabbed while it changes state.
            SetAbilityToGrabAndBeGrabbed(false);

            // If we have grabbed someone, go into the grab state immediatly
            if (HaveGrabbedSomeone())
            {
                // Checked before HaveBeenGrabbed, so if both are set, Grabbing wins.
                RequestStateChange(ThrowerCharacterStates.Grabbing);
                return;
            }

            // If we have been grabbed, go into the grabbed state.
            if (HaveBeenGrabbed())
            {
                // Only this transition uses the runNextState overload, passing true; the Grabbing
                // request above uses the plain one.
                this.RequestStateChange(ThrowerCharacterStates.Grabbed, true);
                return;
            }


            UpdateUsingAI();

            
            RandomTaunt();

            // Block chooses the target states: while blocking, both knock-down and knock-back
            // collisions lead to Blocking instead.
            if (con.Block)
                UniversalCollisionMessagesDispatcher_General(ThrowerCharacterStates.Blocking, ThrowerCharacterStates.Blocking);
            else
                UniversalCollisionMessagesDispatcher_General(ThrowerCharacterStates.KnockDown, ThrowerCharacterStates.KnockBack);

            
            // Switched back on only if nothing in this update requested a state change, such as a
            // taunt, a headbutt or a collision response.
            SetAbilityToGrabAndBeGrabbed(HaveNotRequestedStateChangeThisFrame);
        }


        void RandomTaunt()
        {
            // Runs on every update in this state, so the taunt chance is rolled once per frame.
            if (GenerateRandom.Chance_OnceEvery(4f))
            {
                this.RequestStateChange(ThrowerCharacterStates.Taunt);
            }
        }


        void UpdateUsingAI()
        {
            CharacterController con = GetCharacterControllerBaseClass();

            // Reset movement speed.
            con.directionSpeed = 0;

            // Process AI
            LinkedList<CharacterMessage> aiMessages = con.AIReport_GetAICommandsQueue();

            // Commands are applied in queue order. A later walk command overwrites the speed and
            // direction set by an earlier one. With no walk command, speed stays at the zero set
            // above, which gives the stance animation.
            foreach (CharacterMessage m in aiMessages)
            {
                // Turn and face a direction
                if (m.MessageIDasAICharacterCommands == AICharacterCommands.TurnToDirection)
                {
                    // Set a position which is looking at the target direction.
                    Vector3 pos = con.axes.GetPosition();
                    // floatData1 is passed straight through as the direction the character faces.
                    con.Nav_SetDirectionTheCharacterIsFacing(m.floatData1);
                }
                // Walk forwards or backwards (this is the same as forward and backwards set in the main input processing)
                else if (m.MessageIDasAICharacterCommands == AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency)
                {
                    // Forward/back walking reads only floatData1, as the speed along the facing.
                    // It clears the independent-direction flag, so HandleWalking moves along the
                    // local Z axis.
                    con.useIndependentWalkDirection = false;
                    con.directionSpeed = m.floatData1;
                }
                // Walk any direction at any speed.
                else if (m.MessageIDasAICharacterCommands == AICharacterCommands.WalkAnyDirectionAtAGivenUrgency)
                {
                    // Any-direction walking reads the world direction from floatData1 and the
                    // speed from floatData2.
                    con.useIndependentWalkDirection = true;
                    con.independentWalkDirection = m.floatData1;
                    con.directionSpeed = m.floatData2;
                }
                else if (m.MessageIDasAICharacterCommands == AICharacterCommands.Attack)
                {
                    // An Attack command requests Headbutt, but the loop carries on, so later
                    // commands in the same queue are still applied.
                    this.RequestStateChange(ThrowerCharacterStates.Headbutt);
                }
                else if (m.MessageIDasAICharacterCommands == AICharacterCommands.AttemptGrab)
                {
                    // A grab attempt only goes to the controller; whether it succeeds is seen
                    // through the grab coupling on a later update.
                    AttemptToGrab();
                }
            }

            // Input for walking
            HandleWalking();
        }


        void HandleWalking()
        {
            ThrowerCharacterController con = GetCharacterController();

            float forwardsSpeed = con.directionSpeed;
            float basicWalkSpeed = 4f;

            // Map the speed onto a walk factor
            float walkFactor = GeneralMathsHelpers.MapTo(0, 1, 0.2f, 1, forwardsSpeed);
            // Movement speed is scaled by the same walkFactor that sets the walk clip's play rate,
            // which keeps the stepping animation and the ground speed tied together.
            forwardsSpeed *= walkFactor;

            // Animation
            if (con.directionSpeed > 0)
            {
                // ----- WALK FORWARDS/BACK -----
                if (con.useIndependentWalkDirection == false)
                {
                    // For forward/back walking, the walk clip's play rate follows walkFactor.
                    con.WalkClip.timeline.SetPlaySpeed(walkFactor);
                    con.WalkClip.Update();
                    con.animModelController.BlendAnimClipsOverwrite(con.WalkClip);
                }
                // ----- WALK ANY DIR -----
                else
                {
                    // Work out if we are walking to the left of the character or to the right
                    HandleWalking_IndependentDirectionAnimation(con.directionFacing, con.independentWalkDirection, walkFactor);
                }
            }
            else
            {
                // Any speed that is not above zero, including a negative one, shows the stance
                // clip at normal rate.
                con.StanceClip.timeline.SetPlaySpeed(1);
                con.StanceClip.Update();
                con.animModelController.BlendAnimClipsOverwrite(con.StanceClip);
            }


            //  ---< Physical Component >---
            if (con.useIndependentWalkDirection == false)
            {
                // The walk collision clip is pinned to frame 0 on every update, in both movement
                // branches.
                con.WalkCollisionClip.timeline.MoveToFrame(0);
                con.SetCurrentCollisionClip(con.WalkCollisionClip);

                // Set to prevent underground movement
                con.axes.SetPosition_YtoZero();

                //  RotateAroundLocalYAxis  +  MoveInLocalAxes
                con.axes.MoveInLocalAxes(0, 0, basicWalkSpeed * GameWorldMetrics.WorldMetrics.MilesPerHour_to_MPF * forwardsSpeed);
            }
            else
            {
                con.WalkCollisionClip.timeline.MoveToFrame(0);
                con.SetCurrentCollisionClip(con.WalkCollisionClip);

                // Set to prevent underground movement
                con.axes.SetPosition_YtoZero();

                // Calculate the direction we are moving in
                Vector3 dir = AI.AIHelpers.CalculateDirectionVector(con.independentWalkDirection);

                // Distance per update is the base walk speed of 4, converted by
                // MilesPerHour_to_MPF and multiplied by the scaled speed. This is the same scale
                // as the forward branch, but it is applied to a world-space direction vector.
                dir *= basicWalkSpeed * GameWorldMetrics.WorldMetrics.MilesPerHour_to_MPF * forwardsSpeed;

                // Y is passed as 0 and the position was already flattened, so independent walking
                // never changes height.
                con.axes.MoveInWorldAxes(dir.X, 0, dir.Z);
            }
        }



        void HandleWalking_IndependentDirectionAnimation(float dir_facing, float dir_moving, float walk_anim_speed)
        {
            ThrowerCharacterController con = GetCharacterController();

            // Sideways walking uses only the left-strafe clip. It plays forwards when the move
            // direction is closest by turning left from the facing, and backwards, with negative
            // play speed, otherwise.
            if (AI.AIHelperRotationalDirection.Left == AI.AIHelpers.ClosestRotationalDirection(dir_facing, dir_moving))
            {
                con.WalkSidewayLeftClip.timeline.SetPlaySpeed(walk_anim_speed);
                con.WalkSidewayLeftClip.Update();
                con.animModelController.BlendAnimClipsOverwrite(con.WalkSidewayLeftClip);
            }
            else
            {
                con.WalkSidewayLeftClip.timeline.SetPlaySpeed(-walk_anim_speed);
                con.WalkSidewayLeftClip.Update();
                con.animModelController.BlendAnimClipsOverwrite(con.WalkSidewayLeftClip);
            }
        }



        //
        //  This group of functions is for the Grab logic of this character
        //
        #region Grab logic
        bool HaveBeenGrabbed()
        {
            CharacterController con = GetCharacterControllerBaseClass();
            // Grab state is read from the controller's grab coupling; this state only reacts to it
            // and never sets it.
            return con.grabCoupling.HaveBeenGrabbed;
        }

        bool HaveGrabbedSomeone()
        {
            CharacterController con = GetCharacterControllerBaseClass();
            return con.grabCoupling.HaveGrabbedSomeone;
        }

        void AttemptToGrab()
        {
            CharacterController con = GetCharacterControllerBaseClass();
            // The grab is aimed along the character's local Z axis, the same axis that forward
            // walking moves along.
            con.AttemptingGrab(true, con.axes.GetZAxis());
        }
        #endregion
    }
}
