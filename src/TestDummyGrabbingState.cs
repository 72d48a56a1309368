/*
 * Controls a test dummy while it holds a grabbed opponent. Each Update leaves early if the grab
 * coupling is gone or a hit knocks the dummy out of the state. It then reads attack input and
 * advances a small step machine: holding, up to three headbutts with the third knocking the
 * opponent down, or a throw in the pushed direction. Afterwards it pins the opponent in front,
 * turns both to face each other, and poses animation and collision from the current step's
 * timeline. The grab ends by decoupling after a knockdown headbutt, a power move or too long a
 * hold, or by a throw.
 */
using System;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using SkinningSample.GameWorld;
using SkinningSample.Collision;


namespace SkinningSample
{
    /// <summary>
    /// a three step move contains the ability to grab an opponent. thats
    /// what we cover in this state
    /// </summary>
    /// <remarks>
    ///quote: 
    ///    \/ states that the opponent
    /// is a temp goodie and we shd 
    /// start using the long throw
    /// </remarks>
    internal class TestDummyGrabbingState : TestDummyState
    {
        /// <summary>
        /// JustHolding waits for input. Headbutting and Throwing_Init are one-frame setup steps
        /// that start a timeline and move on to their Part2. HaveJustDecoupled is only set after
        /// the knockdown headbutt.
        /// </summary>
        enum GrabbingStepsStates
        {
            JustHolding,
            Headbutting,
            Headbutting_Part2,
            Headbutting_KnockDownPart2,

            Throwing_Init,
            Throwing_Part2,
            
            HaveJustDecoupled,
        };

        /// <summary>
        /// Only drives the holding pose, which is capped at 0.1 of the headbutt clip.
        /// </summary>
        FrameTimeline moveTimeline;
        FrameTimeline headbuttTimeline;
        FrameTimeline throwTimeline;


        GrabbingStepsStates stepState;
        int numberOfHeadButtsPerformed;

        /// <summary>
        /// Counts frames spent in JustHolding; headbutts do not clear it, so the 60-frame limit
        /// covers all holding time since entry.
        /// </summary>
        int holdOpponentCounter;
        /// <summary>
        /// Stick direction captured when a throw starts; it turns the dummy and is sent with the
        /// Thrown message.
        /// </summary>
        float throwDirection;

        /// <summary>
        /// Tags the headbutt hit box; replaced on entry and again for each normal headbutt.
        /// </summary>
        ushort individualMoveCounter;

        /// <summary>
        /// When true, headbutts are refused and only a throw can end the hold by input.
        /// </summary>
        bool isOpponentAGoodie;


        /// <summary>
        /// Remaps throw progress to a position in the throw clip.
        /// </summary>
        Curve throwFCurve;

        /// <summary>
        /// constructor
        /// </summary>
        /// <remarks>sets this state to the default values</remarks>
        public TestDummyGrabbingState()
        {
            moveTimeline = new FrameTimeline(60, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            headbuttTimeline = new FrameTimeline(45, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            throwTimeline = new FrameTimeline(30, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);

            stepState = GrabbingStepsStates.JustHolding;
            numberOfHeadButtsPerformed = 0;
            holdOpponentCounter = 0;
            throwDirection = 0;

            individualMoveCounter = 0;

            CreateThrowFCurve();

            Reset();
        }



        void CreateThrowFCurve()
        {
            throwFCurve = new Curve();

            // Keys (0,0), (0.7,0.5) and (1,1) mean the first 70% of the throw time covers only
            // half the clip. The rest plays faster, and the constant loops hold the end values
            // outside 0 to 1.
            throwFCurve.Keys.Add(new CurveKey(0, 0));
            throwFCurve.Keys.Add(new CurveKey(0.7f, 0.5f));
            throwFCurve.Keys.Add(new CurveKey(1.0f, 1));

            throwFCurve.PostLoop = CurveLoopType.Constant;
            throwFCurve.PreLoop = CurveLoopType.Constant;
        }




        void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            // Headbutt and throw timelines start stopped; only their setup steps play them.
            headbuttTimeline.Reset(FrameTimelineState.Stopped);
            throwTimeline.Reset(FrameTimelineState.Stopped);

            this.numberOfHeadButtsPerformed = 0;
            this.stepState = GrabbingStepsStates.JustHolding;
            this.holdOpponentCounter = 0;
            this.throwDirection = 0;

            this.isOpponentAGoodie = false;

           
        }


        /// <summary>
        /// on entry we reset the state
        /// </summary>
        public override void Enter()
        {
            this.Reset();

            // A new move number for each grab; the goodie check below is read once here and holds
            // for the whole grab.
            this.individualMoveCounter = MiscHelpers.GenerateIndividualMoveNumberShort();

            //check for goodie
            TestDummyCharacterController c;
            c = this.GetTestDummyCharacterController();

            //quote: 
            //    \/ states that the opponent
            // is a temp goodie and we shd 
            // start using the long throw

            isOpponentAGoodie = c.grabCoupling.IsOpponentAGoodie();

        }

        /// <summary>
        /// on update we perform the current state control function
        /// </summary>
        public override void Update()
        {
            // Set only when the hold times out. It makes the positioning step use the 1.0 distance
            // instead of 0.4.
            bool fixTwoPeopleFacingFrontToFront = false;

            //if we havent grabbed/coupled to anyone then no need to perform the updates dependent on coupling - so return instantly
            if (HaveReleasePerson())
            {
                this.RequestStateChange(TestDummyCharacterStates.WalkAndStance);
                return;
            }

            TestDummyCharacterController c;
            c = this.GetTestDummyCharacterController();
            CharacterController oppCC = c.grabCoupling.OpponentCharacterController;

            // Being hit releases the opponent before any step logic runs.
            if (this.UniversalCollisionMessagesDispatcher_General((int)TestDummyCharacterStates.KnockDown,
                                                             (int)TestDummyCharacterStates.KnockBack))
                    {
                        c.grabCoupling.DeCouple();
                        return;
                    }

            // NotSet is sent at the start of each frame; the step logic below may send a headbutt
            // or throw message later in the same frame.
            c.grabCoupling.SendMessageToOpponent(GrabCouplingMessage.NotSet);
            CheckOurMessages();


            SetAbilityToGrabAndBeGrabbed(true, true);


            bool isDroppingagain;
            float directionOfThrow;
            bool isHeadbutting;
            // Input is read once per frame, but only JustHolding acts on it, so presses during a
            // headbutt or throw have no effect.
            CheckForThrowOrHeadbuttInputs(out isDroppingagain, out directionOfThrow, out isHeadbutting);


            //
            //Finite State Machine logic
            //
            if (this.stepState == GrabbingStepsStates.JustHolding)
            {
                // A headbutt needs fewer than three done already and an opponent that is not a
                // goodie; otherwise a throw press starts Throwing_Init.
                if (isHeadbutting && (this.numberOfHeadButtsPerformed < 3) && !isOpponentAGoodie)
                {
                    this.stepState = GrabbingStepsStates.Headbutting;
                }
                else if (isDroppingagain)
                {
                    this.stepState = GrabbingStepsStates.Throwing_Init;
                    this.throwDirection = directionOfThrow;
                    AudioManager.PlaySound(SoundNames.IanAttackGrunt1);
                }

                // After more than 60 holding frames the opponent is dropped and the dummy asks to
                // return to walking.
                if (this.holdOpponentCounter > 60)
                {
                    
                    //not realy how it was implemented in the old version. as this is the only way
                    //out of this state ie no code for this state change, and they saved the program
                    //from an exception because the timeline in the headbutt move was null.
                    //saved by luck.
                    //
                    //but so much more makes sense to do this!

                    fixTwoPeopleFacingFrontToFront = true;
                    c.grabCoupling.DeCouple();
                    this.RequestStateChange(TestDummyCharacterStates.WalkAndStance);
                    
                }
                this.holdOpponentCounter++;


            }
            else if (this.stepState == GrabbingStepsStates.Headbutting)
            {
                // The count goes up, and the timeline is reset to 45 frames and started at 0.4,
                // about frame 18. Frame 30, where the message is sent, therefore comes roughly 12
                // frames later.
                this.numberOfHeadButtsPerformed++;
                this.headbuttTimeline.Reset(FrameTimelineState.Stopped);
                this.headbuttTimeline.SetDuration(45);
                this.headbuttTimeline.MoveToPosition(0.4f);
                this.headbuttTimeline.Play();

                // The third headbutt becomes the knockdown version and keeps the previous move
                // number; the first two get fresh numbers so each can land as a separate hit.
                if (this.numberOfHeadButtsPerformed == 3)
                {
                    this.stepState = GrabbingStepsStates.Headbutting_KnockDownPart2;
                }
                else
                {
                    this.individualMoveCounter = MiscHelpers.GenerateIndividualMoveNumberShort();
                    this.stepState = GrabbingStepsStates.Headbutting_Part2;
                 }
            }
            else if (this.stepState == GrabbingStepsStates.Headbutting_Part2)
            {
                // The hit message goes out on frame 30; at the timeline's end the step drops back
                // to JustHolding, ready for the next press.
                if (headbuttTimeline.IsAtFrame(30))
                {
                    c.grabCoupling.SendMessageToOpponent(GrabCouplingMessage.HeadButtNormal);
                }
                if (this.headbuttTimeline.IsAtEnd())
                {
                    this.stepState = GrabbingStepsStates.JustHolding;
                }
            }
            else if (this.stepState == GrabbingStepsStates.Headbutting_KnockDownPart2)
            {
                //quote:
                //sets u opponent to knocked down momo state and sets dir AND storesin opp ref MoveToUse string
                if (headbuttTimeline.IsAtFrame(30))
                {
                    // The knockdown message carries this dummy's facing direction and the move ID
                    // for the opponent to use.
                    c.grabCoupling.SendMessageToOpponent(GrabCouplingMessage.HeadbuttKnockdown,
                                                            c.AIReport_GetDirection(),
                                                              GlobalIdentifiers.MoveIDs.Ian_HeadbuttThrow);
                }
                if (this.headbuttTimeline.IsAtEnd())
                {
                    // The opponent is released only after the whole knockdown headbutt has played.
                    c.grabCoupling.DeCouple();

                    this.stepState = GrabbingStepsStates.HaveJustDecoupled;
                    this.RequestStateChange(TestDummyCharacterStates.WalkAndStance);
                }
            }
            else if (this.stepState == GrabbingStepsStates.Throwing_Init)
            {
                // The dummy turns to the captured direction before the 30-frame throw timeline
                // starts.
                c.Nav_SetDirectionTheCharacterIsFacing(this.throwDirection);
                this.throwTimeline.Reset(FrameTimelineState.Stopped);
                this.throwTimeline.Play();
                this.stepState = GrabbingStepsStates.Throwing_Part2;
            }
            else if (this.stepState == GrabbingStepsStates.Throwing_Part2)
            {
                // Past the halfway point of the throw, the Thrown message with the direction is
                // sent and walking is requested.
                if (this.throwTimeline.PositionInPercentage0To1 > 0.5f)
                {
                    c.grabCoupling.SendMessageToOpponent(GrabCouplingMessage.Thrown,
                                                         this.throwDirection,
                                                         GlobalIdentifiers.MoveIDs.Ian_Throw);
                    this.RequestStateChange(TestDummyCharacterStates.WalkAndStance);
                }
            }
            //
            //FSM
            //



            TurnToFaceEachOtherAndPositionInfront2(fixTwoPeopleFacingFrontToFront, c, oppCC);


            // Stance collision is the default each frame; the headbutt branch below replaces it.
            c.StanceAndWalkCollisionClip.timeline.MoveToPosition(0);
            c.SetCurrentCollisionClip(c.StanceAndWalkCollisionClip);



            if (this.stepState == GrabbingStepsStates.JustHolding)
            {
                // Holding only nudges the headbutt clip into its first tenth, as a ready pose.
                float pos = moveTimeline.PositionInPercentage0To1;
                pos = Math.Min(pos, 0.1f);  //just barely moving - to set it in the walking stance early
                                            //that is all this is needed for

                c.HeadbuttClip.timeline.MoveToPosition(pos);
                c.animModelController.BlendAnimClipsOverwrite(c.HeadbuttClip);

            }
            else if (this.stepState == GrabbingStepsStates.Headbutting || this.stepState == GrabbingStepsStates.Headbutting_Part2 || this.stepState == GrabbingStepsStates.Headbutting_KnockDownPart2)
            {                
                //if eirher headbbutting steps, then do exactly the same.
                float pos = headbuttTimeline.PositionInPercentage0To1;
                c.HeadbuttClip.timeline.MoveToPosition(pos);
                c.animModelController.BlendAnimClipsOverwrite(c.HeadbuttClip);
                
                // The hit box is scrubbed to the same position as the animation and tagged with
                // the current move number.
                c.HeadButtHitCollisionClip.timeline.MoveToPosition(pos);
                c.SetCurrentCollisionClip(this.individualMoveCounter, c.HeadButtHitCollisionClip);
        
            }
            else if (this.stepState == GrabbingStepsStates.Throwing_Init || this.stepState == GrabbingStepsStates.Throwing_Part2)
            {
                float pos = throwTimeline.PositionInPercentage0To1;

                // The curve is built again, then applied to the throw progress to choose the clip
                // position.
                CreateThrowFCurve();
                pos = throwFCurve.Evaluate(pos);

                c.ThrowClip.timeline.MoveToPosition(pos);
                // The opponent's carry position below uses the raw throw progress, not the curved
                // value.
                c.animModelController.BlendAnimClipsOverwrite(c.ThrowClip);

                //simulate carry/throwing the opponent by moving them about.
                GetPositionInfrontLaunchForThrow(c, oppCC, throwTimeline.PositionInPercentage0To1);


            }


            // All three timelines advance after posing, so the next Update reads the following
            // frame.
            headbuttTimeline.Update();
            throwTimeline.Update();
            moveTimeline.Update();


        }

        private void TurnToFaceEachOtherAndPositionInfront2(bool isDroppingOpponent, TestDummyCharacterController cc, CharacterController opponentCharacter)
        {
            float HeadbuttDistance = 1.0f;
            float dropDistance = 0.4f;

            // 1.0 in front when the flag is set, 0.4 otherwise, with the opponent's height forced
            // to 0.
            Vector3 posAh = cc.AIReport_GetPositionDirectlyInFront( isDroppingOpponent ? HeadbuttDistance : dropDistance);
            posAh.Y = 0;

            opponentCharacter.axes.SetPosition(ref posAh);

            bool individualFrotnToFront = false;

            // Both characters are turned to face each other every frame, whatever the step.
            opponentCharacter.Nav_FaceCharacter(cc);
            cc.Nav_FaceCharacter(opponentCharacter);
        }

        private void GetPositionInfrontLaunchForThrow(TestDummyCharacterController cc, CharacterController opponentCharacter, float t)
        {
            // Throw progress is mapped over its first 60%, then cubed, so the lift starts slowly.
            // For example, progress 0.3 maps to 0.5, cubes to 0.125, and gives 0.2875 forward and
            // 0.0625 up.
            t = GeneralMathsHelpers.MapTo(0, 0.6f, 0, 1.0f, t);
            t = t * t * t;

            float forwardMove = GeneralMathsHelpers.MapTo(0, 1.0f, 0.2f, 0.9f, t);
            float upMove = GeneralMathsHelpers.MapTo(0, 1.0f, 0, 0.5f, t);

            Vector3 posAh = cc.AIReport_GetPositionDirectlyInFront(forwardMove);
            posAh.Y = upMove;
            opponentCharacter.axes.SetPosition(ref posAh);


            opponentCharacter.Nav_FaceCharacter(cc);
            cc.Nav_FaceCharacter(opponentCharacter);
        }


        private bool HaveReleasePerson()
        {
            bool changedState = false;

            TestDummyCharacterController c;
            c = this.GetTestDummyCharacterController();

            // Returns true, and requests walking, when the coupling reports that no one is held.
            changedState = !c.grabCoupling.HaveGrabbedSomeone;

            if (changedState)
            {
                this.RequestStateChange(TestDummyCharacterStates.WalkAndStance);
            }

            return changedState;
        }


        /// <summary>
        /// quote:
        /// \/ in the headbutting behavior,
        /// periodically checking for our own grabcoupling message qua headbutt -
        ///
        ///      if got headbutted dont care. cos above all we are in the static humping the opponent
        /// mode.
        ///
        /// </summary>
        private void CheckOurMessages()
        {


        }


        private void CheckForThrowOrHeadbuttInputs(out bool isThrowing, out float throwDirection, out bool isHeadbutting)
        {
            // Read the keyboard and gamepad.
            GetPlayerInput_old();

            CharacterInput input = GetPlayerCharacterInput_old();

            // Defaults mean no action when neither attack is pressed this frame.
            isThrowing = false;
            isHeadbutting = false;
            throwDirection = 0;

            // Attack1 with the stick past 0.5 is a throw in that direction; a smaller push, or
            // none, is a headbutt.
            if (input.Attack1PressedThisFrame)
            {
                if (input.DirectionMagnitude > 0.5f)
                {
                    isThrowing = true;
                    throwDirection = input.DirectionPointing;
                }
                else
                {
                    isHeadbutting = true;
                }
            }


            else if (input.Attack3PressedThisFrame)
            {
                // Attack3 tries a power move, and the opponent is released only if it starts.
                if (TryToPerformPowerMove())
                {
                    TestDummyCharacterController c;
                    c = this.GetTestDummyCharacterController();
                    c.grabCoupling.DeCouple();
                }
            }
        }

    }
}
