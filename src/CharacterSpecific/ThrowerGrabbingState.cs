/*
 * Drives a thrower character while it holds a grabbed opponent, one step of a hold-then-throw
 * sequence per update. Update first leaves on a lost grab or an incoming hit, then advances
 * stepState, then pins and poses both characters from the timelines, and finally ticks every
 * timeline. The throw reaches the opponent as a Thrown message through the grab coupling, with a
 * direction fixed when the throw began; the held side reads that message in its own update. Reset,
 * called from the constructor and from Enter, gives each grab fresh counters and steps.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;

namespace SkinningSample.CharacterSpecific
{
    class ThrowerGrabbingState : ThrowerCharacterState
    {
        FrameTimeline moveTimeline;
        FrameTimeline headbuttTimeline;
        FrameTimeline throwTimeline;

        GrabbingStepsStates stepState;
        int numberOfHeadButtsPerformed;

        /// <summary>
        /// Counts updates spent in JustHolding. It is checked before being incremented, so the hold
        /// times out on the 62nd such update, when it reads 61.
        /// </summary>
        int holdOpponentCounter = 0;

        /// <summary>
        /// Copied from Update's local value only on the step from JustHolding to Throwing_Init, so
        /// facing changes later in the throw don't alter where the opponent is sent.
        /// </summary>
        float throwDirection; // the direction relative to "us" nte: set upon entry and used throughout the throw.

        ushort individualMoveCounter;

        bool isOpponentAGoodie;

        public ThrowerGrabbingState()
	    {
            moveTimeline = new FrameTimeline(60, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            headbuttTimeline = new FrameTimeline(45, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            throwTimeline = new FrameTimeline(30, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);

            stepState = GrabbingStepsStates.JustHolding;
            numberOfHeadButtsPerformed = 0;

            CreateThrowFCurve();

            Reset();
        }

        Microsoft.Xna.Framework.Curve throwFCurve;
        /// <summary>
        /// The keys map throw timeline progress to clip progress: 0.7 of the timeline gives 0.5 of
        /// the clip, so the first half of the clip is stretched over 70% of the throw. Constant
        /// loops hold the end values for inputs below 0 or above 1.
        /// </summary>
        private void CreateThrowFCurve()
        {
            throwFCurve = new Curve();
            throwFCurve.Keys.Add(new CurveKey(0, 0));
            throwFCurve.Keys.Add(new CurveKey(0.7f, 0.5f));
            throwFCurve.Keys.Add(new CurveKey(1, 1));
            throwFCurve.PostLoop = CurveLoopType.Constant;
            throwFCurve.PreLoop = CurveLoopType.Constant;
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            headbuttTimeline.Reset(FrameTimelineState.Stopped);
            throwTimeline.Reset(FrameTimelineState.Stopped);

            numberOfHeadButtsPerformed = 0;
            stepState = GrabbingStepsStates.JustHolding;
            holdOpponentCounter = 0;
            throwDirection = 0;
            isOpponentAGoodie = false;
        }

        #region StateBase implementation
        public override void Enter()
        {
            Reset();
            individualMoveCounter = MiscHelpers.GenerateIndividualMoveNumberShort();
            ThrowerCharacterController cc = GetCharacterController();
            isOpponentAGoodie = cc.grabCoupling.IsOpponentAGoodie();
            AudioManager.PlaySound(SoundNames.Attack03Military);
        }

        public override void Update()
        {
            bool skipUpdate = false;
            // Checked first, before the opponent's controller is fetched and used.
            if (HaveReleasePerson())
            {
                RequestStateChange(ThrowerCharacterStates.WalkAndStance);
                return;
            }

            ThrowerCharacterController cc = GetCharacterController();
            CharacterController opponentCharacter = cc.grabCoupling.OpponentCharacterController;

            // A hit that sends us to KnockDown or KnockBack also breaks the coupling, so the held
            // side sees IsCoupled turn false and leaves its grabbed state.
            if (UniversalCollisionMessagesDispatcher_General(ThrowerCharacterStates.KnockDown, ThrowerCharacterStates.KnockBack))
            {
                cc.grabCoupling.DeCouple();
                return;
            }

            cc.grabCoupling.SendMessageToOpponent(Collision.GrabCouplingMessage.NotSet);
            
            
            SetAbilityToGrabAndBeGrabbed(true, true);

            bool isThrowing; float throwDirection; bool isHeadbutting;
            // As written, this always reports a throw in the direction we face after turning to
            // the opponent, and never a headbutt. The first update in JustHolding therefore moves
            // straight to Throwing_Init.
            CheckForThrowOrHeadbuttInputs(out isThrowing, out throwDirection, out isHeadbutting);
           
            /*  
             *  states
             *      just holding
             *      headbutting            
             *      
             *      throwing - init (sets up the orientation of the throw)
             *      throwing - part 2 - finished - the launch is communicated to opponent, and NOTHING IS NOT DONE.
             */

            if (stepState == GrabbingStepsStates.JustHolding)
            {
                // At most three headbutts per grab, and none against a goodie. A headbutt takes
                // precedence over a throw when both are requested.
                if (isHeadbutting && numberOfHeadButtsPerformed < 3 && !isOpponentAGoodie)
                {
                    stepState = GrabbingStepsStates.Headbutting;
                }
                else if (isThrowing)
                {
                    stepState = GrabbingStepsStates.Throwing_Init;
                    this.throwDirection = throwDirection;
                }

                // Setting skipUpdate makes the later positioning call drop the opponent at the
                // farther release distance of 1.0.
                if (holdOpponentCounter > 60)
                {
                    // everytime we back off to up standing still - we decouple - mainly todo with using hte same logic as when we walk, but there is some confusion as to how to handle this case.. tbh
                    skipUpdate = true;
                    cc.grabCoupling.DeCouple();
                    RequestStateChange(ThrowerCharacterStates.WalkAndStance);
                }
                holdOpponentCounter++;
            }
            else if (stepState == GrabbingStepsStates.Throwing_Init)
            {
                // Runs for a single update: it turns to the stored direction and restarts the
                // 30-frame throw timeline with a stopped reset followed by Play.
                cc.Nav_SetDirectionTheCharacterIsFacing(this.throwDirection);
                throwTimeline.Reset(FrameTimelineState.Stopped);
                throwTimeline.Play();

                stepState = GrabbingStepsStates.Throwing_Part2;
            }
            else if (stepState == GrabbingStepsStates.Throwing_Part2)
            {
                // The launch is sent once the timeline passes halfway. At that point the clip,
                // read through the curve, is still below its own halfway point, because the first
                // key segment only reaches 0.5 at 0.7.
                if (throwTimeline.PositionInPercentage0To1 > 0.5f)
                {
                    cc.grabCoupling.SendMessageToOpponent(Collision.GrabCouplingMessage.Thrown, this.throwDirection, GlobalIdentifiers.MoveIDs.Baddie_Throw);
                    RequestStateChange(ThrowerCharacterStates.WalkAndStance);
                }
            }

            // Runs on every branch, even after a state change request, placing the opponent on the
            // ground 0.4 in front, or 1.0 when releasing. During a throw,
            // GetPositionInfrontLaunchForThrow runs later and overrides that position.
            TurnToFaceEachOtherAndPositionInfront2(skipUpdate, cc, opponentCharacter);

            cc.WalkCollisionClip.timeline.MoveToPosition(0);
            cc.SetCurrentCollisionClip(cc.WalkCollisionClip);
            
            if (stepState == GrabbingStepsStates.JustHolding)
            {
                float p = moveTimeline.PositionInPercentage0To1;

                // only hold the first part of the anim
                p = Math.Min(p, 0.1f);
                // moveTimeline pauses past its end, so once its progress passes 0.1 the hold pose
                // stays frozen at that point of the headbutt clip.
                cc.HeadbuttClip.timeline.MoveToPosition(p);
                cc.animModelController.BlendAnimClipsOverwrite(cc.HeadbuttClip);
            }
            else if (stepState == GrabbingStepsStates.Throwing_Init
                || stepState == GrabbingStepsStates.Throwing_Part2)
            {   
                float pos = throwTimeline.PositionInPercentage0To1;

                CreateThrowFCurve();
                pos = throwFCurve.Evaluate(pos);
                cc.ThrowClip.timeline.MoveToPosition(pos);
                cc.animModelController.BlendAnimClipsOverwrite(cc.ThrowClip);
                GetPositionInfrontLaunchForThrow(cc, opponentCharacter, throwTimeline.PositionInPercentage0To1);
                
            }

            
            // The timelines tick only after they are read, so poses use the position from before
            // this tick. For example, Throwing_Init poses the throw at its start.
            headbuttTimeline.Update();
            throwTimeline.Update();
            moveTimeline.Update();
            
        }

        private void TurnToFaceEachOtherAndPositionInfront2(bool isDroppingOpponent, ThrowerCharacterController cc, CharacterController opponentCharacter)
        {
            float distanceFrontWhenReleasingOpponent = 1.0f;
            float distanceFrontOtherwise = 0.4f;
            Vector3 posInfront = cc.AIReport_GetPositionDirectlyInFront(isDroppingOpponent?distanceFrontWhenReleasingOpponent:distanceFrontOtherwise);

            posInfront.Y = 0;

            opponentCharacter.axes.SetPosition(ref posInfront);
            opponentCharacter.Nav_FaceCharacter(cc);
            cc.Nav_FaceCharacter(opponentCharacter);
        }

        private void GetPositionInfrontLaunchForThrow(ThrowerCharacterController cc, CharacterController opponentCharacter, float t)
        {
            // Only the first 60% of the throw timeline spreads over the launch. Cubing the result
            // keeps early movement small (0.5 becomes 0.125), so the opponent starts close and low
            // and then moves out quickly.
            t = EddsXNAPatternsV2.GeneralMathsHelpers.MapTo(0.0f, 0.6f, 0, 1, t);
            t = t * t * t;
            // Distance grows from 0.2 to 0.9 and height from 0 to 0.5 as t goes from 0 to 1. Y is
            // then assigned outright, not added.
            float distanceFront = EddsXNAPatternsV2.GeneralMathsHelpers.MapTo(0, 1, 0.2f, 0.9f, t);
            float height = EddsXNAPatternsV2.GeneralMathsHelpers.MapTo(0, 1, 0f, 0.5f, t);
            Vector3 posInfront = cc.AIReport_GetPositionDirectlyInFront(distanceFront);

            posInfront.Y = height;

            opponentCharacter.axes.SetPosition(ref posInfront);
            opponentCharacter.Nav_FaceCharacter(cc);
            cc.Nav_FaceCharacter(opponentCharacter);
        }

        #endregion
        #region state transition booleans

        private bool HaveReleasePerson()
        {
            bool releasePerson = false;
            ThrowerCharacterController cc = GetCharacterController();

            releasePerson = !cc.grabCoupling.HaveGrabbedSomeone;

            return releasePerson;
        }

        private void CheckForThrowOrHeadbuttInputs(out bool isThrowing, out float throwDirection, out bool isHeadbutting)
        {
            isThrowing = true;
            ThrowerCharacterController cc = GetCharacterController();
            CharacterController opponentCharacter = cc.grabCoupling.OpponentCharacterController;

            cc.Nav_FaceCharacter(opponentCharacter);
            throwDirection = cc.AIReport_GetDirection();

            isHeadbutting = false;
        }
        #endregion


        /// <summary>
        /// Update only ever assigns JustHolding, Throwing_Init and Throwing_Part2: Throwing_Init
        /// lasts one update, then Throwing_Part2 lasts until the launch.
        /// </summary>
        private enum GrabbingStepsStates
        {
            JustHolding,
            Headbutting, // effectively 3 steps in one
            Headbutting_Part2,
            Headbutting_KnockDownPart2,
            Throwing_Init,
            Throwing_Part2,
            HaveJustDecoupled
        }
    }
}
