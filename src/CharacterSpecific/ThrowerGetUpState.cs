/*
 * Plays the 25-frame get-up clip, then returns to walk-and-stance. The collision clip stays null
 * throughout.
 */
using SkinningSample.Collision;

namespace SkinningSample.CharacterSpecific
{
    class ThrowerGetUpState : ThrowerCharacterState
    {
        // Fields
        private FrameTimeline moveTimeline;

        public ThrowerGetUpState()
        {
            moveTimeline = new FrameTimeline(25);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            Reset();

            // Hits queued from before the get-up are cleared on entry.
            ClearLastHitsQueue();
        }

        public override void Update()
        {
            ThrowerCharacterController throwerController = GetCharacterController();

            throwerController.GetUpClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            throwerController.animModelController.BlendAnimClipsOverwrite(throwerController.GetUpClip);
            throwerController.SetCurrentCollisionClip_ToNull();

            // The end check runs before the timeline advances, and it tests IsAtEnd rather than
            // waiting for IsPastEnd as the block and headbutt do.
            CheckForTransitionConditions();

            moveTimeline.Update();
        }

        public void CheckForTransitionConditions()
        {
            if (moveTimeline.IsAtEnd())
            {
                RequestStateChange(ThrowerCharacterStates.WalkAndStance);
            }
        }
    }
}
