using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample.Collision;
using SkinningSample.GameWorld;
using SkinningSample.AI;

namespace SkinningSample
{
    /// <summary>
    /// Punch state for Leroy that drives the punch animation and punch collision clip from one
    /// 20-frame timeline. It returns to walk-and-stance when the timeline reaches its end. A
    /// knock-down or knock-back from collision messages cuts a frame short.
    /// </summary>
    class LeroyPunchState : LeroyCharacterState
    {
        private FrameTimeline moveTimeline;
        private ushort individualMoveNumber;

        public LeroyPunchState()
            : base()
        {
            this.individualMoveNumber = 0;
            this.moveTimeline = new FrameTimeline(20);
            Reset();
        }

        private void Reset()
        {
            this.moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            Reset();
            // Incremented on every entry and passed with the collision clip, so each punch carries
            // its own move number; as a ushort it wraps to 0 after 65535.
            this.individualMoveNumber++;
        }

        public override void Update()
        {
            // Returns before the animation, collision clip and timeline are touched, so a frame
            // that reacts to a hit does not advance the punch.
            if (UniversalCollisionMessagesDispatcher_General((int)LeroyCharacterStates.KnockDown,
                (int)LeroyCharacterStates.KnockBack) == true)
            {
                return;
            }

            // anim lock to our count
            LeroyCharacterController controller = GetLeroyCharacterController();

            // to anim's
            controller.PunchClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            controller.animModelController.BlendAnimClipsOverwrite(controller.PunchClip);

            // to collision clip
            controller.PunchCollisionClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            // The collision clip is set with the move number and the IsInvincible move property.
            controller.SetCurrentCollisionClip(individualMoveNumber, MiscMoveProperty.IsInvincible, controller.PunchCollisionClip);

            moveTimeline.Update();
        }

        public override void CheckTransition()
        {
            CheckTransitionAI();
        }

        private void CheckTransitionAI()
        {
            if (this.moveTimeline.IsAtEnd() == true)
            {
                RequestStateChange((int)LeroyCharacterStates.WalkAndStance);
            }
        }
    }
}
