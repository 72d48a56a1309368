using System.Linq;

namespace SkinningSample.CharacterSpecific
{
    /// <summary>
    /// This state plays the knock-back clip over a 20-frame timeline and returns to walk and stance
    /// when the timeline ends.
    /// </summary>
    class ThrowerKnockBackState : ThrowerCharacterState
    {
        #region Member Variables

        private FrameTimeline moveTimeline;

        #endregion

        #region Initialize

        public ThrowerKnockBackState()
        {
            
            this.moveTimeline = new FrameTimeline(20);
            
            Reset();
        }

        #endregion

        #region Reset

        private void Reset()
        {
            this.moveTimeline.Reset(FrameTimelineState.Playing);
        }

        #endregion

        #region Enter

        public override void Enter()
        {
            Reset();
        }

        #endregion

        #region Update

        public override void Update()
        {
            HandleHitMessages();

            ThrowerCharacterController controller = GetCharacterController();

            // The clip position follows the timeline fraction, so a reset of the timeline also
            // restarts the animation.
            controller.KnockBackClip.timeline.MoveToPosition(this.moveTimeline.PositionInPercentage0To1);
            controller.animModelController.BlendAnimClipsOverwrite(controller.KnockBackClip);

            // The timeline advances after the pose is set, so the first frame shows position 0.
            this.moveTimeline.Update();
        }

        #endregion

        #region CheckTransition

        public override void CheckTransition()
        {
            if (this.moveTimeline.IsAtEnd())
            {
                RequestStateChange(ThrowerCharacterStates.WalkAndStance);
            }
        }

        #endregion

        

        #region HandleHitMessages

        private void HandleHitMessages()
        {
            UPHandleHitPriority priority;

            // A knock-down message takes over first. The hit handling below runs only when that
            // dispatcher returns false.
            if (UniversalCollisionMessagesDispatcher_KnockDownOnly(ThrowerCharacterStates.KnockDown) == false)
            {
                priority = UniversalHandleHitMessages(
                    0,  // attack spec front code
                    1, // attack spec front damage multp
                    0, // attack spec front code - just presses and doesn't get through so doesn't matter
                    1, // attack spec front damage multp - just presses and doesn't get through so doesn't matter
                    true,  // throwers can't be knocked back
                    false // throwers can't be knocked back
                    );

                if (priority == UPHandleHitPriority.HitBack)
                {
                    // if it's not a knockback sensitive message
                    // reduce his energy but don't knock him down or change state
                    // just set knockback to the top
                    this.moveTimeline.Reset(FrameTimelineState.Playing); // reset, continue playing from top

                }
                else if (priority == UPHandleHitPriority.HitBackDead)
                {
                    RequestStateChange(ThrowerCharacterStates.KnockedDead); // have to change or he'l reset the knockback
                }
            }
        }

        #endregion
    }
}
