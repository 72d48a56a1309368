/*
 * Plays the woman's death fall. On entry she is launched backwards from her facing direction with
 * a light hit response. Each update then plays the knock-down clip, applies gravity and, once she
 * reaches the ground, switches to Grounded. No hit messages are handled, and her collision clip is
 * cleared every frame.
 */
using Microsoft.Xna.Framework;
using SkinningSample.Collision;

namespace SkinningSample.CharacterSpecific
{
    /// <summary>
    /// A character can enter the death state if it has been knocked down but can't get up anymore.
    /// </summary>
    class WomanKnockedDeadState : WomanCharacterState
    {
        FrameTimeline moveTimeline;

        Vector3 deathFallDirection;
        public WomanKnockedDeadState()
            : base()
        {
            deathFallDirection = new Vector3();
            moveTimeline = new FrameTimeline(30);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }
        #region State control
        public override void Enter()
        {
            Reset();

            CharacterController cc = GetCharacterControllerBaseClass();
            // The negated facing vector sends her backwards. HitElevationHelper adds the elevation
            // for the light move type, and the result is scaled by 0.016683334 times the light hit
            // speed. The out call replaces the 6.0 and 0 starting values.
            deathFallDirection = -cc.AIReport_GetDirectionVector();
            float rm_modSpeedFromKD=6.0f;
            int rm_moveType = 0;
            HitResponses.GetHitResponseVectorAndSpeed(HitResponseDescription.Light, out rm_moveType, out rm_modSpeedFromKD);
            deathFallDirection = MiscHelpers.HitElevationHelper(ref deathFallDirection, rm_moveType) * (0.016683334f * rm_modSpeedFromKD);
        }

        #endregion

        #region Update
        public override void Update()
        {
            bool StopBecausWeHitGround = false;

            WomanCharacterController cc = GetCharacterController();
            cc.KnockDownClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);

            cc.animModelController.BlendAnimClipsOverwrite(cc.KnockDownClip);
            cc.SetCurrentCollisionClip_ToNull();
            #region "Gravity"
            Vector3 position = cc.axes.GetPosition();
            deathFallDirection -=
                new Vector3(0,
                    HitResponses.GravityAcceleration,
                    0);
            position += deathFallDirection;
            // Landing is detected once the new position drops below Y 0, and the position is
            // clamped before it is written back.
            if (position.Y < 0)
            {
                StopBecausWeHitGround = true;
                position.Y = 0;
            }
            cc.axes.SetPosition(ref position);
            #endregion

            if (StopBecausWeHitGround)
            {
                cc.axes.SetPosition_YtoZero();
                RequestStateChange(WomanCharacterStates.Grounded);
            }

            moveTimeline.Update();
        }
        #endregion


    }
}
