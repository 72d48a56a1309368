/*
 * Plays a death fall. Enter builds a launch velocity pointing away from the direction the
 * character reports, tilts it by the elevation of a light hit response and scales it by that
 * response's speed. Each Update adds gravity to that velocity, moves the character, plays
 * KnockDownClip on a 30-step timeline and turns collision off. Reaching the ground requests
 * Grounded.
 */
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;
using SkinningSample.Collision;

namespace SkinningSample.CharacterSpecific
{
    class BargerKnockedDeadState : BargerCharacterState
    {
        FrameTimeline moveTimeline;
        Vector3 deathFallDirection;

        public BargerKnockedDeadState()
        {
            deathFallDirection = new Vector3();

            moveTimeline = new FrameTimeline(30);

            Reset();
        }

        void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            Reset();

            CharacterController cc = GetCharacterControllerBaseClass();

            // Negated so that the body is thrown back, away from the reported direction.
            deathFallDirection = -cc.AIReport_GetDirectionVector();

            float hitSpeed;
            int hitElevation;
            HitResponses.GetHitResponseVectorAndSpeed(HitResponseDescription.Light, out hitElevation, out hitSpeed);

            deathFallDirection = MiscHelpers.HitElevationHelper(ref deathFallDirection, hitElevation);

            // The factor is 1.001/60, about 0.0167, so a hitSpeed of 60 scales the tilted vector
            // by 1.001.
            const float scaleDownVelocity = (1.001f / 60.0f);
            deathFallDirection = deathFallDirection * (scaleDownVelocity * hitSpeed);
        }

        public override void Update()
        {
            bool isFinished = false;

            BargerCharacterController cc = GetCharacterController();

            cc.KnockDownClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            cc.animModelController.BlendAnimClipsOverwrite(cc.KnockDownClip);

            cc.SetCurrentCollisionClip_ToNull();

            // PHYSICS
            Vector3 currPosition = cc.axes.GetPosition();
            
            
            // Gravity accumulates in the stored vector across updates, so the fall speeds up each
            // frame.
            deathFallDirection -= new Vector3(0.0f, HitResponses.GravityAcceleration, 0.0f);
            currPosition += deathFallDirection;

            if (currPosition.Y < 0.0f)
            {
                isFinished = true;
                currPosition.Y = 0.0f;
            }

            cc.axes.SetPosition(ref currPosition);

            if (isFinished)
            {
                cc.axes.SetPosition_YtoZero();
                RequestStateChange(BargerCharacterStates.Grounded);
            }

            moveTimeline.Update();
        }
    }
}
