/*
 * Plays the zombie's knock-back animation from its own 20-frame timeline, then asks to return to
 * walking once that timeline ends. Each Update first handles incoming hits, which can restart the
 * timeline or request the knocked-dead state. It then poses the clip at the timeline's current
 * percentage and advances the timeline last. Enter rewinds the timeline, so every entry replays
 * from the start.
 */
namespace SkinningSample.CharacterSpecific
{
    class ZombieKnockBackState : ZombieCharacterState
    {

        FrameTimeline moveTimeline;


        

        public ZombieKnockBackState()
        {
            moveTimeline = new FrameTimeline(20);  //20 frames, to make an initial length

            Reset();
        }

        private void Reset()
        {
            this.moveTimeline.Reset(FrameTimelineState.Playing);
        }

        #region --- Special Methods ---

        public override void Enter()
        {
            Reset();
        }

        public override void Update()
        {
            this.HandleHitMessages();

            ZombieCharacterController zombie = this.GetCharacterController();

            // The clip is posed before the timeline advances, so the first frame after a reset
            // shows the start of the clip.
            zombie.KnockBackClip.timeline.MoveToPosition(this.moveTimeline.PositionInPercentage0To1);
            zombie.animModelController.BlendAnimClipsOverwrite(zombie.KnockBackClip);

            this.moveTimeline.Update();
        }

        public override void CheckTransition()
        {
            if (moveTimeline.IsAtEnd())
            {
                this.RequestStateChange(ZombieCharacterStates.WalkAndStance);
            }
        }
        #endregion

        private void HandleHitMessages()
        {
            UPHandleHitPriority retNum = base.UniversalHandleHitMessages(0, 1.0f, 0, 1.0f, true, false);
            if (retNum == UPHandleHitPriority.HitBack)
            {
                // A further hit back during the knock-back restarts the timeline, which can
                // lengthen the state by up to 20 frames.
                this.moveTimeline.Reset(FrameTimelineState.Playing);
            }
            else if (retNum == UPHandleHitPriority.KnockDown)
            {
                this.moveTimeline.Reset(FrameTimelineState.Playing);
                if (Energy_IsDead())
                {
                    this.RequestStateChange(ZombieCharacterStates.KnockedDead);
                }
            }
            else if (retNum == UPHandleHitPriority.HitBackDead)
            {
                this.RequestStateChange(ZombieCharacterStates.KnockedDead);
            }
        }

    }
}
