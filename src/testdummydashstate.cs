/*
 * Runs the test dummy's 15-frame dash. Each Update first lets collision messages send the dummy to
 * KnockBack or KnockDown. It then moves the dummy forward by an amount that falls along the curve
 * 1 - t^1.7 as the timeline plays, poses the dash clip, and turns jump or attack input into Jump
 * or DashingUppercut. CheckTransition returns to WalkAndStance once the timeline ends.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using EddsXNAPatternsV2.CollisionPrimitives;

namespace SkinningSample
{
    class TestDummyDashState : TestDummyState
    {
        FrameTimeline moveTimeline;

        public TestDummyDashState()
        {
            moveTimeline = new FrameTimeline(15);

            this.Reset();
        }



        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            this.Reset();

            TestDummyCharacterController d = GetTestDummyCharacterController();
            // Enter sets the base speed that Update turns into the dash distance.
            d.directionSpeed = 1.49f;
        }


        public override void Update()
        {
            if (this.UniversalCollisionMessagesDispatcher_General((int)TestDummyCharacterStates.KnockBack, (int)TestDummyCharacterStates.KnockDown) == true)
            {
                return;
            }

            TestDummyCharacterController charact = this.GetTestDummyCharacterController();

            //----------------
            charact.JumpCollisionClip.timeline.MoveToPosition(0.0f);

            // The collision shape is held at the start of the jump collision clip for the whole
            // dash.
            charact.SetCurrentCollisionClip(charact.JumpCollisionClip);
            //-----------------

            float dashMotionAmount = charact.directionSpeed * GameWorldMetrics.WorldMetrics.MilesPerHour_to_MPF * 15.0f;

            dashMotionAmount *= this.DashSpeedCurve2(moveTimeline.PositionInPercentage0To1);

            charact.axes.MoveInLocalAxes(0.0f, 0.0f, dashMotionAmount);

            float position = moveTimeline.PositionInPercentage0To1;

            // The dash clip is capped at 69% of its length, so its pose holds there for the rest
            // of the dash.
            position = System.Math.Min(position, 0.69f);

            
            charact.DashClip.timeline.MoveToPosition((position));

            charact.animModelController.BlendAnimClipsOverwrite(charact.DashClip);


            PlayerInput playerInput = this.GetPlayerInput_old();

            CharacterInput charInput = playerInput.GetCharacterInput();

            // Jump wins over attack when both are pressed in the same frame.
            if (charInput.JumpPressedThisFrame == true)
            {
                RequestStateChange((int)TestDummyCharacterStates.Jump);
            }
            else
            {
                if (charInput.Attack1PressedThisFrame == true)
                {
                    RequestStateChange((int)TestDummyCharacterStates.DashingUppercut);
                }
            }

            moveTimeline.Update();
        }

        /// <summary>
        /// t is clamped to 0..1, so the result runs from 1 at the start of the dash down to 0 at
        /// the end.
        /// </summary>
        private float DashSpeedCurve2(float t)
        {
            float power = 1.7f;
            if (t < 0.0f)
            {
                t = 0.0f;
            }
            else
                if (t > 1.0f)
                {
                    t = 1.0f;
                }

            float value = 1.0f - System.Math.Abs((float)System.Math.Pow(t, power));


            return value;
        }

        private void ChangeCharacterSpeedToMatchDashSpeedDecay(float t)
        {
            this.DashSpeedCurve2(t);


            TestDummyCharacterController charact = this.GetTestDummyCharacterController();

            charact.directionSpeed = charact.directionSpeed * this.DashSpeedCurve2(t);

        }

        //------------------------------------------------------------
        public override void CheckTransition()
        {
            if (moveTimeline.IsAtEnd() == true)
            {
                RequestStateChange((int)TestDummyCharacterStates.WalkAndStance);
            }    
        }
    }
}
