/*
 * Plays the get-up animation: a 25-step timeline drives GetUpClip with no collision clip active,
 * and once the timeline reaches its end the state asks for WalkAndStance.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.CharacterSpecific
{
    class BargerGetUpState : BargerCharacterState
    {
        FrameTimeline moveTimeline;

        public BargerGetUpState()
        {
            moveTimeline = new FrameTimeline(25);

            Reset();
        }

        void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            Reset();
            ClearLastHitsQueue();
        }

        public override void Update()
        {
            BargerCharacterController cc = GetCharacterController();

            // The clip is placed by the timeline's 0 to 1 fraction, so the clip's own frame count
            // does not change how long getting up takes.
            cc.GetUpClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            cc.animModelController.BlendAnimClipsOverwrite(cc.GetUpClip);
            cc.SetCurrentCollisionClip_ToNull();

            // The end test runs before the timeline steps, so it sees the position that was drawn
            // this frame.
            CheckForTransitionConditions();

            moveTimeline.Update();
        }

        public void CheckForTransitionConditions()
        {
            if (moveTimeline.IsAtEnd())
            {
                RequestStateChange(BargerCharacterStates.WalkAndStance);
            }
        }

    }
}
