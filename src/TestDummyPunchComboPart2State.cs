/*
 * Second punch of the test dummy's combo. A 25-frame timeline drives the left-jab animation and
 * the punch collision clip by the same percentage. Each frame it first lets the shared dispatcher
 * react to incoming hits, and stops for that frame if one was handled. An Attack1 press at any
 * time buffers a third punch, which is taken once the timeline is past frame 14. Attack3 tries a
 * power move, and reaching the end goes back to WalkAndStance.
 */
#define release
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


using SkinningSample.Collision;


namespace SkinningSample
{
    class TestDummyPunchComboPart2State : TestDummyState
    {
        private FrameTimeline moveTimeline;
        /// <summary>
        /// The move number is passed with the collision clip; each Enter replaces it.
        /// </summary>
        private ushort individualMoveCounter;

        private bool haveGotHitConfirm;

        private bool haveRequestedNextPunch;

        public TestDummyPunchComboPart2State()
        {
            moveTimeline = new FrameTimeline(25);
            individualMoveCounter = 0;

            Reset();
        }

        #region Standard FSM functions

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            haveGotHitConfirm = false;

            haveRequestedNextPunch = false;
        }

        public override void Enter()
        {
            Reset();

            // The increment is overwritten straight away by a new number from
            // MiscHelpers.GenerateIndividualMoveNumberShort.
            individualMoveCounter++;
            individualMoveCounter = MiscHelpers.GenerateIndividualMoveNumberShort();

            Nav_TurnToJoystickDirectionIfPossible();
        }

        public override void Update()
        {
            // The whoosh plays on the first update after Enter, while the timeline sits at frame
            // 0.
            if (moveTimeline.CurrentFrame == 0)
            {
                AudioManager.PlaySound(SoundNames.PunchWhoosh);
            }

            // A true result means the dispatcher handled a collision message, so the rest of the
            // punch is skipped this frame.
            if (UniversalCollisionMessagesDispatcher_General((int)TestDummyCharacterStates.KnockDown, 
                (int)TestDummyCharacterStates.KnockBack))
            {
                return;
            }

            CheckOurMessages();

            #region Animation Update

            TestDummyCharacterController cont = GetTestDummyCharacterController();

            cont.LeftJabClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            cont.animModelController.BlendAnimClipsOverwrite(cont.LeftJabClip);

            cont.PunchCollisionClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            // The collision clip is registered under this entry's move number.
            cont.SetCurrentCollisionClip(individualMoveCounter, cont.PunchCollisionClip);

            #endregion

            CheckForTransitionConditions();

            moveTimeline.Update();
        }
        #endregion


        #region Script Functions

        private void CheckOurMessages()
        {
            
        }
        #endregion 

        public void CheckForTransitionConditions()
        {
            CharacterInput input = GetPlayerCharacterInput();
            if (input.Attack1PressedThisFrame)
            {
                haveRequestedNextPunch = true;    //Buffer up the 2nd punch in a combo - anytime during the punch - "anytime"
            }
            else if (input.Attack3PressedThisFrame)
            {
                // The power move's result is ignored, so the transition checks below still run.
                TryToPerformPowerMove();
            }

            // Frame 14 of 25 is the earliest point the buffered punch is taken. For example,
            // Attack1 on frame 3 waits until the timeline passes 14 before PunchPart3 is
            // requested.
            int checkNextPunchFrame = 14;
            if (moveTimeline.IsPastFrame(checkNextPunchFrame) && 
                haveRequestedNextPunch)
            {
                RequestStateChange((int)TestDummyCharacterStates.PunchPart3);
            }

            // If the end arrives with a buffered punch, both requests are made, with WalkAndStance
            // second.
            if (moveTimeline.IsAtEnd())
            {
                RequestStateChange(TestDummyCharacterStates.WalkAndStance);
            }
        }
    }
}
