
/*
 * Plays a 70-frame taunt with its sound on the first frame, then returns to walk-and-stance. Hits
 * still knock the thrower down or back during the taunt, and grabbing is switched off on each
 * update.
 */
namespace SkinningSample.CharacterSpecific
{
    class ThrowerTauntState : ThrowerCharacterState
    {
        // Fields
        private FrameTimeline moveTimeline;

        public ThrowerTauntState()
        {
            moveTimeline = new FrameTimeline(70);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            Reset();
        }

        public override void Update()
        {
            // The sound plays only while the timeline is at its first frame, which the reset in
            // Enter makes the start of each taunt.
            if (moveTimeline.IsAtFirstFrame())
            {
                AudioManager.PlaySound(SoundNames.ArmyGuy_Taunt);
            }

            ThrowerCharacterController throwerController = GetCharacterController();

            throwerController.TauntClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            throwerController.animModelController.BlendAnimClipsOverwrite(throwerController.TauntClip);

            UniversalCollisionMessagesDispatcher_General(
                ThrowerCharacterStates.KnockDown,
                ThrowerCharacterStates.KnockBack);

            SetAbilityToGrabAndBeGrabbed(false);

            moveTimeline.Update();
        }

        public override void CheckTransition()
        {
            if (moveTimeline.IsAtEnd())
            {
                RequestStateChange(ThrowerCharacterStates.WalkAndStance);
            }
        }
    }
}
