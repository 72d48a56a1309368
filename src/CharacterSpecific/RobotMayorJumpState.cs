/*
 * Runs the robot mayor's jump as three timelines in a row. A 15-frame takeoff edges forward and
 * picks a landing point. A 70-frame arc moves forward for its first half and then snaps to that
 * point. A 12-frame landing plays a stamp sound and shakes the camera. Each Update plays one
 * phase, scrubs JumpClip to its slice of the animation, then overwrites the height from the arc.
 * After takeoff, landed hits are checked so a cackle plays at most once per jump; when landing
 * finishes, the state either jumps again or returns to walking.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using SkinningSample.GameWorld;
using SkinningSample.Collision;
using static SkinningSample.AI.AIWorld;



namespace SkinningSample.CharacterSpecific
{
    /// <summary>
    /// state when the rmCharacter is jumping around
    /// </summary>
    internal class RobotMayorJumpState : RobotMayorCharacterState
    {
        /// <summary>
        /// All three pause one step past the end, so IsPastEnd is what moves Update on from one
        /// phase to the next.
        /// </summary>
        FrameTimeline takeoffTimeline;
        FrameTimeline jumpTimeline;
        FrameTimeline landingTimeline;

        ushort individualMoveNumber;
        /// <summary>
        /// Ground point chosen at the takeoff midpoint and applied at the jump midpoint.
        /// </summary>
        Vector3 landingPosition;

        /// <summary>
        /// Limits the cackle to one per entry; cleared in Reset.
        /// </summary>
        bool haveAlreadyPlayedCackleSound;

        public RobotMayorJumpState()
        {

            takeoffTimeline = new FrameTimeline(15, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            jumpTimeline = new FrameTimeline(45, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            landingTimeline = new FrameTimeline(12, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            Reset();
        }



        private void Reset()
        {
            landingPosition = new Vector3();


            takeoffTimeline.Reset(FrameTimelineState.Playing);
            // The jump timeline is rebuilt at 70 frames on each reset, replacing the 45-frame one
            // from the constructor; the frame numbers 65 and 70 used in Update match this length.
            jumpTimeline = new FrameTimeline(70, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            jumpTimeline.Reset(FrameTimelineState.Playing);
            landingTimeline.Reset(FrameTimelineState.Playing);

            individualMoveNumber = 0;

            haveAlreadyPlayedCackleSound = false;
        }


        public override void Enter()
        {
            Reset();

            RobotMayorCharacterController rmController = GetCharacterController();
            rmController.JumpClip.timeline.MoveToFrame(0);           

            individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();
        }

        public override void Exit()
        {
            RobotMayorCharacterController rmController = this.GetCharacterController();
            // Puts the robot back on the ground even if the state is left part way through the
            // arc.
            rmController.axes.SetPosition_YtoZero();
        }

        private void ChooseLandingPosition()
        {
            Vector3 pos = new Vector3();

            // Lands on a human player's position if one is found; otherwise on its own spot, so
            // the robot jumps straight up. Y is zeroed either way.
            if (AIQuery.TryToGetAnyHumanPlayerPosition(ref pos))
            {
                pos.Y = 0;
                this.landingPosition = pos;
                return;
            }



            landingPosition = this.GetCharacterPosition();
            landingPosition.Y = 0;
        }


        public override void Update()
        {
            // A fatal hit switches to the dying state and skips the rest of the jump.
            if (UPHandleHitPriority.HitBackDead == this.HandleHitMessagesForRobot())
            {
                this.RequestStateChange(RobotMayorCharacterStates.Die);
                return;
            }

            RobotMayorCharacterController rmController = GetCharacterController();

            // Remains 0 during takeoff and landing, so only the airborne phase lifts the robot off
            // the ground.
            float YPosition = 0;


            float jumpHeight = 10;

            float jumpForwardDistance = 3.5f;


            float forwardAmount = GameWorldMetrics.WorldMetrics.MetresPerSecond_to_MPF * jumpForwardDistance;

            // JumpClip slices: 0 to 0.125 is the takeoff, 0.83125 to 0.875 the stomp through the
            // surface, 0.875 to 1 the recovery.
            float takeoffCut = 0.125f;

            float landingStompCutSurface = 0.83125f;

            float landingStompPiercingAndBackIntoGround = 0.875f;



            if (!takeoffTimeline.IsPastEnd())
            {
                // The landing point is fixed at the takeoff's middle frame, before the robot
                // leaves the ground.
                if (this.takeoffTimeline.CurrentFrame == this.takeoffTimeline.GetFrameNumberOfThisPosition(0.5f))
                {
                    this.ChooseLandingPosition();
                }
                if (this.takeoffTimeline.CurrentFrame == this.takeoffTimeline.DurationFrames - 1)
                {
                    AudioManager.PlaySound(SoundNames.JumpBooster);
                }




                //quote: ' rob jump movement mod x z both
                //this one has the charge, then stand at the result characteristic
                float fraction = 1.0f - GeneralMathsHelpers.MapToBetween0And1(0.0f, 0.85f, takeoffTimeline.PositionInPercentage0To1);
                // The forward step is scaled by 1 minus the takeoff progress mapped over 0 to
                // 0.85, so the creep forward shrinks as the takeoff goes on.
                forwardAmount *= fraction;



                float takeOffCutOff = GeneralMathsHelpers.MapTo(0, 1, 0, takeoffCut, takeoffTimeline.PositionInPercentage0To1);

                rmController.JumpClip.timeline.MoveToPosition(takeOffCutOff);
                this.SetCollisionClipTo_WalkStance();

                this.takeoffTimeline.Update();

                rmController.axes.MoveInLocalAxes(0, 0, forwardAmount);

            }
            else if (!jumpTimeline.IsPastEnd())
            {
                YPosition = this.JumpHeightFormula3(jumpTimeline.PositionInPercentage0To1, jumpHeight);


                float landingCutOffInAir = 0.25625f;


                // Over the first tenth of the jump, the clip moves from the end of the takeoff
                // slice to 0.25625.
                float jumpCutOff = GeneralMathsHelpers.MapTo(0, 0.1f, takeoffCut, landingCutOffInAir, jumpTimeline.PositionInPercentage0To1);

                // Forward drift only happens in the first half; at the midpoint frame the position
                // is set straight to the landing point.
                if (jumpTimeline.CurrentFrame < jumpTimeline.GetFrameNumberOfThisPosition(0.5f))
                {
                    rmController.axes.MoveInLocalAxes(0, 0, forwardAmount);
                }

                if (jumpTimeline.CurrentFrame >= 65)
                {
                    // For frames 65 to 70 the clip runs through the stomp slice, 0.83125 to 0.875.
                    jumpCutOff = GeneralMathsHelpers.MapTo(65, 70, landingStompCutSurface, landingStompPiercingAndBackIntoGround, jumpTimeline.CurrentFrame);
                }

                rmController.JumpClip.timeline.MoveToPosition(jumpCutOff);


                if (jumpTimeline.CurrentFrame == jumpTimeline.GetFrameNumberOfThisPosition(0.5f))
                {
                    rmController.axes.SetPosition(ref landingPosition);
                }

                // Only the falling half carries the stomp hit box, tagged with this jump's move
                // number; the rising half has no collision clip.
                if (this.jumpTimeline.PositionInPercentage0To1 > 0.5f)
                {
                    SetCollisionClipTo_JumpStomp(individualMoveNumber);
                }
                else
                {
                    SetCollisionClipTo_Null();
                }

                this.jumpTimeline.Update();

            }
            else
            {

                // Plays once, on the landing's first frame.
                if (this.landingTimeline.IsAtFirstFrame())
                {
                    AudioManager.PlaySound(SoundNames.RobotStamp);
                    World.BG.ShakeCamera(CameraShake.Walker_Walk);
                }

                //landing part.
                float landingCutOff = GeneralMathsHelpers.MapTo(0, 0.9f,
                                                            landingStompPiercingAndBackIntoGround, 1.0f,
                                                            this.landingTimeline.PositionInPercentage0To1);


                rmController.JumpClip.timeline.MoveToPosition(landingCutOff);
                this.SetCollisionClipTo_WalkStance();

                this.landingTimeline.Update();
            }


            //perform a check after takeoff - to see if anyone was jump stomped.
            if (takeoffTimeline.IsPastEnd())
            {
                // Runs every frame after takeoff, landing included, until the cackle has played.
                this.CheckForContact();
            }


            Vector3 u = rmController.axes.GetPosition();
            // Height replaced by the arc value each frame; X and Z keep the movement done above.
            u.Y = YPosition;
            rmController.axes.SetPosition(ref u);

            rmController.BlendAnimClipsOverwrite(rmController.JumpClip);

        }


        /// <summary>
        /// not a very good way to do things really, but was the way the orignal game did it.
        /// </summary>
        /// <returns></returns>
        private float JumpHeightFormula3(float t, float maxHeight)
        {
            float jumpUpForce = 1.7f; //1.7 quite slow, 1.6 too slow
            float falingForce = 2.4f;

            // f runs from -1 to 1 across the jump, and the height is (1 - |f|^force) * maxHeight.
            // With a height of 10: t = 0.25 gives about 6.9, t = 0.5 gives 10, and t = 0.75 gives
            // about 8.1. The rise uses 1.7 and the fall uses 2.4, so the two halves differ in
            // shape.
            float f = t * 2 - 1.0f;

            float force = (f < 0) ? jumpUpForce : falingForce;

            float u = (float)Math.Pow( Math.Abs(f), force);
            u = 1 - u;

            return u * maxHeight;
        }


        public override void CheckTransition()
        {
            if (this.landingTimeline.IsPastEnd())
            {

                // One chance in three to chain straight into another jump.
                if (GenerateRandom.Chance_OneOutOf(3))
                {
                    this.RequestStateChange(RobotMayorCharacterStates.Jump);
                }
                else
                {
                    this.RequestStateChange(RobotMayorCharacterStates.WalkAndStance);
                }
            }
        }


        private void CheckForContact()
        {
            if (haveAlreadyPlayedCackleSound)
            {
                return; //no need. already heard it
            }

            RobotMayorCharacterController rmController = GetCharacterController();
            
            CollisionMessagesQueue cmq = rmController.GetCharacterCollisionMessageQueue();

            //from rmController its 47
            MoveIndentifier m = new MoveIndentifier(
                                                            individualMoveNumber,
                                                            rmController.GetWorldCharacterIDInteger(),
                                                            47, 0); 



            // The identifier is built from this jump's move number and the robot's world ID; a
            // confirmed hit plays the cackle and sets the flag, so later frames return early.
            if (cmq.CheckFor_HitConfirm(m))
            {
                AudioManager.PlaySound(SoundNames.MayorCackle);
                this.haveAlreadyPlayedCackleSound = true;
            }
        }
    }
}
