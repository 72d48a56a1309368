/*
 * Plays the thrower's block for 15 frames, keeping the block clip in step with its own timeline,
 * then returns to walk-and-stance. During the block the walk collision clip is held at its first
 * frame. In this state a hit message in the character's queue plays the block-hit sound and
 * nothing more.
 */
using System.Collections.Generic;
using SkinningSample.Collision;

namespace SkinningSample.CharacterSpecific
{
    class ThrowerBlockState : ThrowerCharacterState
    {

        // Fields
        private FrameTimeline moveTimeline;
        ushort individualMoveNumber;

        public ThrowerBlockState()
        {
            individualMoveNumber = 0;
            // PauseAtOneStepPastTheEnd lets CheckTransition see IsPastEnd after the last frame has
            // been shown.
            moveTimeline = new FrameTimeline(15, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter() 
        {
            Reset();
            individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();
        }

        public override void Update() 
        {
            CheckIfWeAreBeingHits();

            ThrowerCharacterController throwerController = GetCharacterController();

            throwerController.BlockClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            throwerController.animModelController.BlendAnimClipsOverwrite(throwerController.BlockClip);

            throwerController.WalkCollisionClip.timeline.MoveToFrame(0);
            throwerController.SetCurrentCollisionClip(throwerController.WalkCollisionClip);

            moveTimeline.Update();
        }

        public override void CheckTransition()
        {
            if (moveTimeline.IsPastEnd())
            {
                RequestStateChange(ThrowerCharacterStates.WalkAndStance);
            }
        }

        public bool CheckIfWeAreBeingHits()
        {
            CollisionMessagesQueue queue = GetCharacterCollisionMessageQueue();
            LinkedList<CollisionMessage> m = queue.GetQueue();

            foreach (CollisionMessage cm in m)
            {
                // The loop stops at the first hit, so several hits in one update still play a
                // single sound.
                if (cm.messageType == Collision.CollisionMessageTypeEnum.Hit)
                {
                    AudioManager.PlaySound(SoundNames.BlockHit);
                    return true;
                }
            }
            return false;
        }
    }
}
