/*
 * Runs one punch attack for the Barger character as a 30-frame state. Each update passes the
 * timeline's progress through a curve, and the result drives both the punch animation and its
 * collision clip at the same position. The character is pushed forward at a speed that decays over
 * the move, and the state returns to walk-and-stance once the timeline runs one step past its end.
 * Enter resets the timeline, draws a new individual move number and plays the karate attack sound.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SkinningSample.Input;
using SkinningSample.GameWorld;
using SkinningSample.Particles;
using SkinningSample.Collision;
using EddsXNAPatternsV2;

namespace SkinningSample.CharacterSpecific
{
    internal class BargerPunchState : BargerCharacterState
    {
        private FrameTimeline moveTimeline;

        private ushort individualMoveNumber;

        /// <summary>
        /// Maps timeline progress to clip position for both the animation and the collision clip.
        /// The keys rise to 0.65 by 0.35, hold at 0.65 until 0.85, then reach 1.0, so the punch
        /// pose is held through the middle of the move.
        /// </summary>
        private Curve2D curve;

        public BargerPunchState()
        {
            this.individualMoveNumber = 0;

            this.moveTimeline = new FrameTimeline( 30, FrameTimelineLoopType.PauseAtOneStepPastTheEnd );

            float t = 0.65f;

            this.curve = new Curve2D
            (
                CurveTangent.Linear,
                CurveLoopType.Constant,
                CurveLoopType.Constant,
                new float[]
                {
                    0.0f, 0.0f,
                    0.35f, t,
                    0.85f, t,
                    1.0f, 1.0f
                }
            );

            Reset();
        }

        private void Reset()
        {
            this.moveTimeline.Reset( FrameTimelineState.Playing );
        }

        public override void Enter()
        {
            Reset();

            this.individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();

            AudioManager.PlaySound( SoundNames.Attack04Karate );
        }

        public override void Update()
        {
            // When this returns true, the rest of this frame's work is skipped: no animation,
            // collision or movement, and the timeline does not advance.
            if (UniversalCollisionMessagesDispatcher_General( 2, 1 ))
            {
                return;
            }

            BargerCharacterController charController = GetCharacterController();

            // DO ANIM BLEND STUFF HERE
            float posPer01 = curve.Evaluate( moveTimeline.PositionInPercentage0To1 );

            charController.PunchClip.timeline.MoveToPosition( posPer01 );
            charController.animModelController.BlendAnimClipsOverwrite( charController.PunchClip );

            // DO COLLISION STUFF HERE
            charController.PunchCollisionClip.timeline.MoveToPosition( posPer01 );
            charController.SetCurrentCollisionClip( this.individualMoveNumber, MiscMoveProperty.Attack_Light_Good, charController.PunchCollisionClip );

            float charVel = 0.111871764f;
            // The speed falls from 0.1119 at the start to about 0.027 halfway through (1 - 0.5^0.4
            // ≈ 0.242) and to 0 at the end.
            charVel *= SlowdownCurve( this.moveTimeline.PositionInPercentage0To1 );
            charController.axes.MoveInLocalAxes(
                0, 0,
                charVel );

            this.moveTimeline.Update();
        }

        public override void CheckTransition()
        {
            if (this.moveTimeline.IsPastEnd())
            {
                RequestStateChange( BargerCharacterStates.WalkAndStance );
            }
        }

        private float SlowdownCurve( float t )
        {
            float p = 0.4f;
            float f = 1.0f - (float)Math.Pow( (double)t, (double)p );

            if (f > 1.0f)
                f = 1.0f;
            else if (f < 0.0f)
                f = 0.0f;

            return f;
        }
    }
}
