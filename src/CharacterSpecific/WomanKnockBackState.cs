/*
 * Plays the woman's knock-back animation across a 20-frame timeline and returns her to
 * WalkAndStance when it ends. Each update handles hits first. It then sets the clip from the
 * timeline's position before advancing the timeline, so the clip shows the position from before
 * this frame's step.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkinningSample.CharacterSpecific
{
    /// <summary>
    /// A character can enter this state if it knocked-back from an attack
    /// </summary>
    class WomanKnockBackState : WomanCharacterState
    {
        FrameTimeline moveTimeline;

        public WomanKnockBackState()
            : base()
        {
            moveTimeline = new FrameTimeline(20);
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
        }
        #endregion

        #region Update: AI and input

        public override void Update()
        {
            HandleHitMessages();

            WomanCharacterController characterController = GetCharacterController();
            characterController.KnockBackClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);

            characterController.animModelController.BlendAnimClipsOverwrite(characterController.KnockBackClip);

            moveTimeline.Update();
        }
        #endregion


        #region Check state transition:

        public override void CheckTransition()
        {
            CheckTransitionAI();

        }

        private void CheckTransitionAI()
        {
            // The state exits only when the timeline finishes, and a restart from a new hit pushes
            // that back.
            if (moveTimeline.IsAtEnd())
            {
                RequestStateChange(WomanCharacterStates.WalkAndStance);
            }
        }


        #endregion

        #region Check damage and things that affect this character:

        private void HandleHitMessages()
        {
            // When this knock-down dispatcher returns true, the rest of the hit handling is
            // skipped for this frame.
            if (UniversalCollisionMessagesDispatcher_KnockDownFunctionOnly(2)) return;

            UPHandleHitPriority handleHitPriority =
                UniversalHandleHitMessages(
                0,
                1.0f,
                0,
                1.0f,
                true, false);
            // A further knock-back hit restarts the timeline, so repeated hits keep her in this
            // state longer; a fatal hit goes to KnockedDead.
            if (handleHitPriority == UPHandleHitPriority.HitBack)
            {
                moveTimeline.Reset(FrameTimelineState.Playing);
            }
            else if (handleHitPriority == UPHandleHitPriority.HitBackDead)
            {
                RequestStateChange(WomanCharacterStates.KnockedDead);
            }

        }
        #endregion


    }
}
