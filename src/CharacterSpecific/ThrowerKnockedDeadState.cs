/*
 * Throws a killed thrower backwards along a light hit arc, applying gravity each frame until it
 * lands, then hands over to the grounded state. The fall velocity is built on entry and afterwards
 * changes only by gravity. The knock-down clip is posed from a 30-frame timeline and collision is
 * removed.
 */
using Microsoft.Xna.Framework;
using SkinningSample.Collision;

namespace SkinningSample.CharacterSpecific
{
    class ThrowerKnockedDeadState : ThrowerCharacterState
    {
        // Fields
        private FrameTimeline moveTimeline;
        Vector3 deathFallDirection;

        public ThrowerKnockedDeadState()
        {
            deathFallDirection = new Vector3();

            moveTimeline = new FrameTimeline(30);

            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            Reset();

            CharacterController throweerCharController = GetCharacterControllerBaseClass();

            // The direction is opposite to the facing, so the body falls backward. The light hit
            // response supplies the lift angle and speed, and the vector is then scaled to a
            // per-frame step.
            deathFallDirection = -throweerCharController.AIReport_GetDirectionVector();

            float result_velocity;
            int result_elevationdegs;
            HitResponses.GetHitResponseVectorAndSpeed(HitResponseDescription.Light, out result_elevationdegs, out result_velocity);
            deathFallDirection = MiscHelpers.HitElevationHelper(ref deathFallDirection, result_elevationdegs);
            deathFallDirection *= (0.016683334f * result_velocity);

        }

        public override void Update()
        {
            bool changingToGroundedState = false;

                ThrowerCharacterController throwerController = GetCharacterController();
                throwerController.KnockDownClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
                throwerController.animModelController.BlendAnimClipsOverwrite(throwerController.KnockDownClip);
                throwerController.SetCurrentCollisionClip_ToNull();

                // UPDTE POSITION
                Vector3 m_pos2 = throwerController.axes.GetPosition();
                // Gravity reduces the vertical step each frame, so the arc rises, peaks and drops.
                // Dropping below zero clamps the body to the floor and ends the fall.
                deathFallDirection -= new Vector3(0, HitResponses.GravityAcceleration, 0);

                m_pos2 += deathFallDirection;

                if (m_pos2.Y < 0)
                {
                    changingToGroundedState = true;
                    m_pos2.Y = 0;
                }

                // Set Pos
                throwerController.axes.SetPosition(ref m_pos2);

                if (changingToGroundedState)
                {
                    throwerController.axes.SetPosition_YtoZero();
                    // On Hit Floor... but different if the person drops themselves..
                    RequestStateChange(ThrowerCharacterStates.Grounded);
                }

            moveTimeline.Update();
        }
    }
}
