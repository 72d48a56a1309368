/*
 * Plays a knock-back reaction over a 20-step timeline that drives KnockBackClip, then asks for
 * WalkAndStance at the end. Each Update handles incoming hits before animating, so a hit can
 * change state or restart the reaction within the same frame.
 */
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;
using SkinningSample.Collision;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.CharacterSpecific
{
    class BargerKnockBackState : BargerCharacterState
    {
        FrameTimeline moveTimeline;

        public BargerKnockBackState()
        {
            moveTimeline = new FrameTimeline(20);

            Reset();
        }

        void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            Reset();
        }

        public override void Update()
        {
            HandleHitMessages();

            BargerCharacterController cc = GetCharacterController();
            // This state sets no collision clip of its own.
            cc.KnockBackClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            cc.animModelController.BlendAnimClipsOverwrite(cc.KnockBackClip);

            moveTimeline.Update();
        }

        public override void CheckTransition()
        {
            if (moveTimeline.IsAtEnd())
                RequestStateChange(BargerCharacterStates.WalkAndStance);
        }

        void HandleHitMessages()
        {
            UPHandleHitPriority hp;

            // Ordinary hit results are checked only when this knock-down dispatch returns false.
            if (UniversalCollisionMessagesDispatcher_KnockDownOnly(BargerCharacterStates.KnockDown) == false)
            {
                hp = UniversalHandleHitMessages(0,
                                                            1.0f,
                                                            0,
                                                            1.0f,
                                                            true,
                                                            false
                                               );
                if (hp == UPHandleHitPriority.HitBack)
                {
                    // A further hit replays the knock-back from its first step, lengthening the
                    // reaction.
                    moveTimeline.Reset(FrameTimelineState.Playing);
                }
                else if (hp == UPHandleHitPriority.HitBackDead)
                {
                    // A fatal hit requests KnockedDead from within Update.
                    RequestStateChange(BargerCharacterStates.KnockedDead);
                }

            }
        }
    }
}
