/*
 * Runs a 25-frame headbutt that lunges the thrower forward, with a speed that falls off over the
 * move. A 5-frame hold follows before returning to walk-and-stance. The animation and the headbutt
 * collision clip follow the same timeline, and the collision is tagged with a move number drawn on
 * entry.
 */
using SkinningSample.Collision;
using EddsXNAPatternsV2;

namespace SkinningSample.CharacterSpecific
{
    class ThrowerHeadbuttAttackState : ThrowerCharacterState
    {
        // Fields
        private FrameTimeline moveTimeline;
        private FrameTimeline pauseAtEndTimeline;
        ushort individualMoveNumber;

        public ThrowerHeadbuttAttackState()
        {
            individualMoveNumber = 0;
            moveTimeline = new FrameTimeline(25, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            pauseAtEndTimeline = new FrameTimeline(5, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            pauseAtEndTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            Reset();
            individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();
            AudioManager.PlaySound (SoundNames.Attack05m);
        }

        public override void Update()
        {
            // Hits are dispatched only after 30% of the move; before that this state does not
            // handle incoming messages. On a hit the update returns before the clip, collision and
            // movement are applied.
            if (moveTimeline.PositionInPercentage0To1 > 0.3f)
            {
                bool haveGotHit =
                    UniversalCollisionMessagesDispatcher_General(
                    ThrowerCharacterStates.KnockDown,
                    ThrowerCharacterStates.KnockBack);

                if (haveGotHit)
                {
                    return;
                }
            }


            ThrowerCharacterController throwerController = GetCharacterController();

            throwerController.HeadbuttClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            throwerController.animModelController.BlendAnimClipsOverwrite(throwerController.HeadbuttClip);

            throwerController.HeadbuttCollisionClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            throwerController.SetCurrentCollisionClip(
                individualMoveNumber,
                throwerController.HeadbuttCollisionClip);

            float smoothFactor = CurveHelpers.SmoothIn_Quadratic(
                0, 1f, moveTimeline.PositionInPercentage0To1);
            // The speed factor is one minus the quadratic ease. For example, an ease of 0.25 moves
            // 0.75 × 6.6 mph, converted to a per-frame step.
            smoothFactor = 1 - smoothFactor;

            throwerController.axes.MoveInLocalAxes(0, 0, smoothFactor * GameWorldMetrics.WorldMetrics.MilesPerHour_to_MPF * 6.6f);
            moveTimeline.Update();
        }

        public override void CheckTransition()
        {
            // better pause at peak/end
            if (moveTimeline.IsPastEnd())
            {
                // The hold timeline only advances once the move is past its end, so the final pose
                // is kept for its 5 frames.
                pauseAtEndTimeline.Update();
                if (pauseAtEndTimeline.IsPastEnd())
                {
                    RequestStateChange(ThrowerCharacterStates.WalkAndStance);
                }
            }
        }
    }
}
