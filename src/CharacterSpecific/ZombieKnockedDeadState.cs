/*
 * Throws a knocked-out zombie backwards through the air. Enter sets a velocity opposite the
 * character's facing, with speed and elevation taken from the Light hit response. Each update
 * subtracts gravity from that velocity, moves the character by it, and plays the knock-down clip
 * in step with a 30-frame timeline. When the height would go below zero, the character is set on
 * the ground and the state requests Grounded.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EddsXNAPatternsV2;
using SkinnedModel;
using SkinningSample.Collision;


using SkinningSample.Particles;

namespace SkinningSample.CharacterSpecific
{
    class ZombieKnockedDeadState : ZombieCharacterState
    {
        FrameTimeline moveTimeline;
        /// <summary>
        /// Holds a per-update velocity, not only a direction: Enter scales it by speed and each
        /// Update lowers its Y by gravity.
        /// </summary>
        Vector3 deathFallDirection;

        public ZombieKnockedDeadState()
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
            CharacterController charControllerGeneric = GetCharacterControllerBaseClass();

            deathFallDirection = -charControllerGeneric.AIReport_GetDirectionVector() ;

            // FIGURE OUT SPEED
            float speed;
            int elevationToUse;
            HitResponses.GetHitResponseVectorAndSpeed(HitResponseDescription.Light, out elevationToUse, out speed);
            // The hit-response speed is multiplied by this fixed factor before it is used as a
            // per-update displacement.
            speed *= 0.016683334f;

            deathFallDirection = MiscHelpers.HitElevationHelper(ref deathFallDirection, elevationToUse);
            deathFallDirection *= speed;
        }

        public override void Update()
        {
            bool exitThisUpdate = false;

            ZombieCharacterController thisCharacterController = GetCharacterController();
            thisCharacterController.KnockDownClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            thisCharacterController.animModelController.BlendAnimClipsOverwrite(thisCharacterController.KnockDownClip);

            thisCharacterController.SetCurrentCollisionClip_ToNull();

            Vector3 pos = thisCharacterController.axes.GetPosition();

            
            // Velocity changes before position, so after n updates the Y velocity has dropped by n
            // times GravityAcceleration and each move already includes this update's pull.
            deathFallDirection -=  new Vector3(0.0f, HitResponses.GravityAcceleration, 0.0f);
            pos += deathFallDirection;
      

            // On landing Y is clamped to 0, SetPosition_YtoZero runs after SetPosition, and
            // Grounded is requested; the timeline still advances this update.
            if (pos.Y < 0.0f)
            {
                exitThisUpdate = true;
                pos.Y = 0.0f;
            }

            thisCharacterController.axes.SetPosition(ref pos);

            if (exitThisUpdate)
            {
                thisCharacterController.axes.SetPosition_YtoZero();
                RequestStateChange(ZombieCharacterStates.Grounded);
            }

            moveTimeline.Update();

        }
    }
    
}
