/*
 * Jump state for Leroy that runs a 41-frame timeline. Each frame it moves the character forward at
 * a rate from directionSpeed and sets its Y position from a height curve over timeline progress.
 * Only JumpHeightFormula3 is used by Update. Once the timeline is past its end, CheckTransition
 * returns to walk-and-stance.
 */
using System;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;

namespace SkinningSample
{
    class LeroyJumpState : LeroyCharacterState
    {
        private FrameTimeline moveTimeline;
        private float jumpHeight;

        public LeroyJumpState() : base()
        {
            // The loop type pairs with the IsPastEnd check in CheckTransition.
            moveTimeline = new FrameTimeline(41, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            Reset();
        }

        private void Reset()
        {
            jumpHeight = 0f;
            moveTimeline.Reset(FrameTimelineState.Playing);
        }


        public override void Enter()
        {
            Reset();
        }

        public override void Update()
        {
            LeroyCharacterController controller = GetLeroyCharacterController();

            // Peak height is 1.8 at mid-jump; at 25% progress t_abs is -0.5 and 0.5^1.7 is about
            // 0.31, giving about 1.24, while at 75% 0.5^2.4 is about 0.19, giving about 1.46.
            jumpHeight = JumpHeightFormula3(
                moveTimeline.PositionInPercentage0To1,
                1.8f);

            // forwards movement
            float fMoveAmount = ((controller.directionSpeed * 5f) / 60f);
            // With directionSpeed 1, for example, this is 5/60, about 0.083 forward per frame.
            controller.axes.MoveInLocalAxes(0,0, fMoveAmount);

            // update jump height
            Vector3 position = controller.axes.GetPosition();
            // Y is overwritten rather than added to, so the curve sets absolute height and both
            // ends of the timeline give zero.
            position.Y = jumpHeight;
            controller.axes.SetPosition(ref position);

            moveTimeline.Update();
        }

        // 2 part formula that produces not really a height field
        private float JumpHeightFormula(float t, float maxHeight)
        {
            float jump_height = 0f;

            // Maps t from 0..1 onto -1..1, so 1 - t_abs² is zero at t 0 and 1 and reaches
            // maxHeight at t 0.5.
            float t_abs = t * 2f - 1f;

            // inverse of position squared
            float pos_squared = t_abs * t_abs;
            float inv_pos_squared = 1f - pos_squared;

            jump_height = inv_pos_squared * maxHeight;

            return jump_height;
        }

        // 2 part formula that produces not really a height field
        private float JumpHeightFormula2(float t, float maxHeight)
        {
            float exponent = 1.5f;

            float t_abs = t * 2f - 1f;

            // inverse of position squared
            float pos_exponent = (float)Math.Pow((double)Math.Abs(t_abs), (double)exponent);
            pos_exponent = 1f - pos_exponent;

            return pos_exponent * maxHeight;
        }

        // 2 part formula that produces not really a height field
        // two seperate exponents on each part of the formula.
        private float JumpHeightFormula3(float t, float maxHeight)
        {
            float exponent1 = 1.7f;
            float exponent2 = 2.4f;

            float t_abs = t * 2f - 1f;

            // Rising half uses 1.7 and falling half uses 2.4, so the fall holds its height longer
            // and then drops more steeply near landing.
            float exponent_used = (t_abs < 0f ? exponent1 : exponent2);

            // inverse of position exponented
            float pos_exponent = (float)Math.Pow((double)Math.Abs(t_abs), (double)exponent_used);
            pos_exponent = 1f - pos_exponent;

            return pos_exponent * maxHeight;
        }

        public override void CheckTransition()
        {
            if (moveTimeline.IsPastEnd() == true)
            {
                base.RequestStateChange((int)LeroyCharacterStates.WalkAndStance);
            }
        }
    }
}
