/*
 * Runs the test dummy's jump as a frame-by-frame state. Enter captures the facing direction and a
 * starting upward speed. Each update applies variable-height ballistics, forward drift, at most
 * one mid-air kick, animation and collision clip choice, timer updates and the landing check.
 * Holding jump longer extends the ascent, up to frame 16. Height is written straight into Y, so
 * the ground is taken as Y zero. Reset on each Enter clears the timelines and flags, while
 * individualMoveNumber counts up.
 */
using System;
using Microsoft.Xna.Framework;


namespace SkinningSample
{
    class TestDummyJumpState : TestDummyState
    {
        // For jumping 
        FrameTimeline moveTimeline;
        /// <summary>
        /// 15-frame kick timeline. It is stopped until a kick starts, and its 0-to-1 position
        /// drives both kick clips.
        /// </summary>
        FrameTimeline jumpKickTimeline;

        /// <summary>
        /// Latches on the first attack press, so a jump has at most one kick.
        /// </summary>
        bool isJumpKicking;
        bool lowJump;
        bool reverseKick;

        int startedJumpKickingAt;
        Vector3 worldSpDirectionTravelling;

        float jHeight;

        /// <summary>
        /// Counts frames since take-off; its current frame is compared with the peak frame and the
        /// release frame.
        /// </summary>
        FrameTimeline jumpTimeline;
        int frameStoppedHoldingJumpButton;

        /// <summary>
        /// Ascent length in frames. It stays at 1000 until the button is released or frame 16 is
        /// reached, so the dummy keeps rising while jump is held.
        /// </summary>
        int numberOfJumpAscendFrames;
        bool hasSetJumpReleasedFrame;


        /// <summary>
        /// Vertical speed in height units per frame: positive while rising, negative while falling.
        /// </summary>
        float jump_speed;
        bool start_jump_decline;

        // Air travel at directionSpeed 1: 5 units a second, as in the co-op jump.
        const float WORLD_COORDS_MAX = 5.0f;
        // Heights at or below this count as landed (the co-op jump lands at the same 0.00001).
        const float FLOATING_POINT_ZERO_ERROR_CORRECTION = 0.00001f;

        FrameTimeline jumpAnimClipTimeline;
        /// <summary>
        /// Incremented on every Enter and passed with the kick collision clip, so each jump's kick
        /// carries a different number. As a ushort it wraps to 0 after 65535.
        /// </summary>
        ushort individualMoveNumber;

        /// <summary>
        /// Set when the dummy moved faster than 0.1 at take-off. It decides whether a kick may
        /// reverse or instead turns to the stick.
        /// </summary>
        bool isForwardJump;

        // Interactions
        int playLandingSoundOnce;




        public TestDummyJumpState()
        {
            individualMoveNumber = 0;
            moveTimeline = new FrameTimeline(40, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            jumpKickTimeline = new FrameTimeline(15, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            jumpTimeline = new FrameTimeline(1000, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            jumpAnimClipTimeline = new FrameTimeline(25, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            Reset();
        }



        private void Reset()
        {
            moveTimeline.SetDuration(40);
            moveTimeline.Reset(FrameTimelineState.Playing);
            // The kick timeline starts stopped, while the jump timelines start playing from
            // take-off.
            jumpKickTimeline.Reset(FrameTimelineState.Stopped);
            isJumpKicking = false;
            startedJumpKickingAt = 0;
            lowJump = false;
            reverseKick = false;
            worldSpDirectionTravelling = Vector3.Zero;
            jHeight = 0.0f;

            jumpTimeline.Reset(FrameTimelineState.Playing);
            frameStoppedHoldingJumpButton = -99;

            numberOfJumpAscendFrames = 1000;
            hasSetJumpReleasedFrame = false;

            jump_speed = 0.0f;
            start_jump_decline = false;
            jumpAnimClipTimeline.Reset(FrameTimelineState.Playing);

            isForwardJump = false;
            playLandingSoundOnce = 0;
        }







        public override void Enter()
        {
            Reset();
            individualMoveNumber++;


            TestDummyCharacterController testDummy_CC = GetCharacterControllerBaseClass() as TestDummyCharacterController;

            // Where are we going?
            worldSpDirectionTravelling = testDummy_CC.axes.GetZAxis();



            // The jump clip restarts at frame 0 at normal speed and stops at its ends instead of
            // looping.
            testDummy_CC.JumpClip.timeline.SetPlayType(AnimLoopType.StopAtEnds);
            testDummy_CC.JumpClip.timeline.MoveToFrame(0);
            testDummy_CC.JumpClip.timeline.Play();
            testDummy_CC.JumpClip.timeline.SetPlaySpeed(1.0f);

            // Starting upward speed per frame. With the full 16 ascent frames and the 0.003 decay,
            // the dummy is about 1.70 high when the ascent ends.
            jump_speed = 0.12846167f;

            if (testDummy_CC.directionSpeed > 0.1)
            {
                isForwardJump = true;
            }

            // Sound effect
            AudioManager.PlaySound(SoundNames.JumpIntoAir);
        }




        public override void Update()
        {
            Update_New();
            
        }



        float JumpHeightFormula(float t, float maxHeight)
        {
            float output = 0.0f;

            // wrap the time 
            float timeWrapped = (t * 2.0f) - 1.0f;

            // get height for that time
            float heightFraction = 1 - (timeWrapped * timeWrapped);

            output = heightFraction * maxHeight;


            return output;
        }


        float JumpHeightFormula2(float t, float maxHeight)
        {
            float output = 0.0f;

            const float degreeOfDownwardsAcceleration = 1.5f;

            // wrap the time 
            float timeWrapped = (t * 2.0f) - 1.0f;

            // get height for that time
            float heightFraction = (float)System.Math.Pow(System.Math.Abs(timeWrapped), degreeOfDownwardsAcceleration);
            heightFraction = 1 - heightFraction;



            output = heightFraction * maxHeight;

            return output;
        }

        float JumpHeightFormula3(float t, float maxHeight)
        {
            float output = 0.0f;

            const float degreeOfDownwardsAcceleration = 1.7f;
            const float degreeOfUpwardsAcceleration = 2.4f;

            // wrap the time 
            float timeWrapped = (t * 2.0f) - 1.0f;

            // get height for that time
            float paceToUse = (timeWrapped < 0.0f) ? degreeOfDownwardsAcceleration : degreeOfUpwardsAcceleration;
            float heightFraction = (float)System.Math.Pow(System.Math.Abs(timeWrapped), paceToUse);
            heightFraction = 1 - heightFraction;




            output = heightFraction * maxHeight;

            return output;
        }





        bool DoWeWantToDoAReverseKick(ref CharacterInput ci, CharacterController cc)
        {
            bool returnValue = false;

            // Are we going opposite to the way we are facing?

            if (ci.IsStickRegisteringADirection == true)
            {
                // A reverse kick is wanted only when the stick points roughly opposite to the
                // facing; a centred stick gives false.
                float facingDir = cc.AIReport_GetDirection();
                float joystickPointingDir = ci.DirectionPointing;
                returnValue = PlayerInput.IsRoughlyOpposite(facingDir, joystickPointingDir);
                returnValue = returnValue;
            }
            return returnValue;
        }




        public void Update_New()
        {
            // When the general collision dispatcher handles a message, the whole jump update is
            // skipped for that frame: no movement, timers or landing check.
            if (UniversalCollisionMessagesDispatcher_General(9, 9) == true) { return; }


            // input 
            PlayerInput playerInput = GetPlayerInput_old();


            CharacterInput charInput = playerInput.GetCharacterInput();

            TestDummyCharacterController testDummy_CC = GetCharacterControllerBaseClass() as TestDummyCharacterController;

            float charDSpeedNormal = testDummy_CC.directionSpeed;
            charDSpeedNormal = Math.Min(charDSpeedNormal, 1.5f);
            // Horizontal distance this frame, with speed capped at 1.5. At speed 1 and 1/60 s per
            // frame this is 5/60, about 0.083 units.
            float distTravelledThisFrame = charDSpeedNormal * GameWorldMetrics.WorldMetrics.SecondsPerFrame * WORLD_COORDS_MAX;



            // ==========================================================
            const int newPeakFrame = 16;
          const int minAscendFrames = 3;


            // Where we are on the jump arc
            // If we are before the peak.



            if (charInput.JumpReleasedThisFrame
                && (jumpTimeline.CurrentFrame < newPeakFrame)
                && (hasSetJumpReleasedFrame == false)
                )
            {
                // Only the first release before the peak counts; a release at frame 16 or later is
                // ignored.
                numberOfJumpAscendFrames = jumpTimeline.CurrentFrame;
                hasSetJumpReleasedFrame = true;
            }

            if ((jumpTimeline.CurrentFrame == newPeakFrame) && (hasSetJumpReleasedFrame == false))
            {
                // Still held at the peak, so the ascent ends at frame 16. The equality test can
                // match only on that one frame.
                numberOfJumpAscendFrames = jumpTimeline.CurrentFrame;
            }


            if (numberOfJumpAscendFrames < minAscendFrames)
            {
                // A quick tap still gives at least three ascent frames: a release on frame 1 is
                // raised to 3.
                numberOfJumpAscendFrames = minAscendFrames;
            }

            // ascend
                if (jumpTimeline.CurrentFrame < numberOfJumpAscendFrames)
                {
                    // Height gains the current speed, then the speed decays by 0.003. A full
                    // 16-frame ascent ends with a speed near 0.080, so the dummy keeps climbing
                    // for eight more frames after the ascent and peaks near 1.98.
                    jHeight += jump_speed;
                    jump_speed -= 0.003f;
                }
                else
                {
                    // The falling phase takes off 0.01 before adding, a stronger pull than during
                    // the ascent. Height is clamped at 0, which satisfies the landing test below.
                    jump_speed -= 0.01f;
                    jHeight += jump_speed;
                    if (jHeight < 0.0f)
                    {
                        jHeight = 0.0f;
                       
                    }
                    
                  
                    
                }




                // horzonatal velocity

                // decelerate in the air
                testDummy_CC.directionSpeed -= 0.01f;

                if (testDummy_CC.directionSpeed < 0.0f)
                {
                    // Air drag of 0.01 per frame, floored at zero. distTravelledThisFrame was
                    // computed before this, so the drop shows from the next frame.
                    testDummy_CC.directionSpeed = 0.0f;
                }


                // move forward
                Vector3 characterPos1 = testDummy_CC.axes.GetPosition();
                characterPos1 +=
                    worldSpDirectionTravelling *    // travel in this direction 
                    distTravelledThisFrame;     // and this distance

                // add curve to height
                characterPos1.Y = jHeight;
                // Y is replaced, not offset, so jHeight is the height above world Y zero.
                testDummy_CC.axes.SetPosition(ref characterPos1);



                // add a kick if attacking
                if (charInput.Attack1PressedThisFrame)
                {
                    if (isJumpKicking == false)
                    {
                        // Kick setup runs once per jump: the whoosh sound, an optional facing
                        // change, then the kick timeline starts.
                        AudioManager.PlaySound(SoundNames.PunchWhoosh);                     
                        isJumpKicking = true;

                        if (isForwardJump == true)
                        {
                            bool doBackwardKick = DoWeWantToDoAReverseKick(ref charInput, testDummy_CC);
                            if (doBackwardKick == true)
                            {
                                
                                // Only the facing turns, while worldSpDirectionTravelling is
                                // unchanged, so the dummy keeps drifting the original way while
                                // kicking backwards.
                                testDummy_CC.axes.RotateAroundWorldYAxis(MathHelper.Pi);
                                reverseKick = true;
                                
                            }
                            
                        }
                        else if (!isForwardJump)
                        {
                            // A standing jump instead turns to face the stick, if
                            // Nav_TurnToJoystickDirectionIfPossible allows it.
                            Nav_TurnToJoystickDirectionIfPossible();
                        }



                        startedJumpKickingAt = moveTimeline.CurrentFrame;
                        jumpKickTimeline.Play();
                    }
                }



                if (!isJumpKicking)
                {
                    // Set to 1.5 every frame while not kicking; the falling branch below resets it
                    // to 1.0 before the clip is advanced.
                    testDummy_CC.JumpClip.timeline.SetPlaySpeed(1.5f);
                    testDummy_CC.animModelController.BlendAnimClipsOverwrite(testDummy_CC.JumpClip);


                    testDummy_CC.JumpCollisionClip.timeline.MoveToPosition(0);
                    // The non-kick collision uses JumpCollisionClip at position 0, with no move
                    // number.
                    testDummy_CC.SetCurrentCollisionClip(testDummy_CC.JumpCollisionClip);
                }
                else
                {

                    if (reverseKick == true)
                    {
                        // A reverse kick slows the drift by a further 0.02 a frame but keeps it at
                        // no less than 0.3. If the speed had already fallen lower, it is raised to
                        // 0.3.
                        testDummy_CC.directionSpeed -= 0.02f;

                        if (testDummy_CC.directionSpeed < 0.3f)
                        {
                            testDummy_CC.directionSpeed = 0.3f;
                        }

                    }


                    float t = jumpKickTimeline.PositionInPercentage0To1;
                    t = Math.Min(t, 0.69f); // make it do two little hits rather than one massive one that

                    testDummy_CC.JumpKickClip.timeline.MoveToPosition(t);
                    testDummy_CC.animModelController.BlendAnimClipsOverwrite(testDummy_CC.JumpKickClip);


                    // The kick collision clip follows the same capped position as the animation,
                    // so hits match the pose. It is set together with this jump's move number.
                    testDummy_CC.JumpKickCollisionClip.timeline.MoveToPosition(t);
                    testDummy_CC.SetCurrentCollisionClip(individualMoveNumber, testDummy_CC.JumpKickCollisionClip);

                    bool h = jumpKickTimeline.IsAtEnd();
                }



                // update timers
                if (jump_speed >= 0.0f)
                {
                    // While rising, the jump clip advances only until it reaches 45% of its length
                    // and then holds there. Once falling, it plays on at speed 1.0.
                    if (testDummy_CC.JumpClip.timeline.PositionInPercentage0To1 < 0.45)
                    {
                        testDummy_CC.JumpClip.timeline.Update();
                    }

                    jumpAnimClipTimeline.Update();
                }
                else
                {
                    testDummy_CC.JumpClip.timeline.SetPlaySpeed(1.0f);
                    testDummy_CC.JumpClip.timeline.Update();
                    jumpAnimClipTimeline.Update();
                }



                jumpKickTimeline.Update();
               
                jumpTimeline.Update();




                // play the landing sound
                if (jHeight <= 0.2f && jump_speed < 0.0f && playLandingSoundOnce == 0)
                {
                    // The landing sound plays once, when the dummy is falling within 0.2 of the
                    // ground, a few frames before the state ends.
                    AudioManager.PlaySound(SoundNames.LandingSteps);
                    playLandingSoundOnce++;
                }


                if (jHeight <= FLOATING_POINT_ZERO_ERROR_CORRECTION)
                {
                    {
                        // The falling branch clamps height to exactly 0, so once the descent is
                        // under way this test is met and the state hands back to WalkAndStance.
                        RequestStateChange(TestDummyCharacterStates.WalkAndStance);
                    }

                }


        }


        float JumpSpeed1(int frame)
        {
            return 5;
        }


    }
}
