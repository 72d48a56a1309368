/*
 * Holds the character on the ground after a fall: each Update places KnockDownClip at a crumple
 * position over a 30-step timeline, with no collision clip. On entry a death sound plays if energy
 * is gone, with a separate sound for ScareD. When the timeline ends, a living character requests
 * GetUp, while a dead one drops its items and is marked for removal.
 */
using EddsXNAPatternsV2;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.CharacterSpecific
{
    class BargerGroundedState : BargerCharacterState
    {
        FrameTimeline moveTimeline;
		bool hack_just_died;

        public BargerGroundedState()
        {
            moveTimeline = new FrameTimeline(30);

            Reset();
        }

        void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
			hack_just_died = false;
        }

        public override void Enter()
        {
            Reset();
            if (Energy_IsDead())
            {
                if (IsCharactersNamed(CharacterNames.ScareD) == true)
                {
                    AudioManager.PlaySound(SoundNames.Death04Karate);
                }
                else
                {
                    AudioManager.PlaySound(SoundNames.Death001m);
                }
            }
        }

        public override void Update()
        {
            BargerCharacterController cc = GetCharacterController();

            cc.KnockDownClip.timeline.MoveToPosition(CrumpleAnim());
            cc.animModelController.BlendAnimClipsOverwrite(cc.KnockDownClip);
            cc.SetCurrentCollisionClip_ToNull();

            moveTimeline.Update();
        }

        float CrumpleAnim()
        {
            const float bellDepth = 0.22f;
            const float bellStart = 0.60f;
            const float bellSharpness = 1.4f;
            float currAnimPosition = moveTimeline.PositionInPercentage0To1;
            
            // The first 60% of the timeline is mapped onto the full 0 to 1 input of the bell
            // curve.
            currAnimPosition = GeneralMathsHelpers.MapToBetween0And1(0.0f, bellStart, currAnimPosition);

            // The pose is pulled back from the clip's end by the bell value times 0.22: a bell
            // value of 1 gives position 0.78, and a value of 0 leaves the clip at 1.
            currAnimPosition = 1.0f - (GeneralMathsHelpers.Curve_Bell(currAnimPosition, bellSharpness) * bellDepth);

            return currAnimPosition;
        }

        public override void CheckTransition()
        {
            if (moveTimeline.IsAtEnd())
            {
                if (!Energy_IsDead())
                {
                    RequestStateChange(BargerCharacterStates.GetUp);
                }
                else
                {
					// Reset clears this flag on each entry, so the drop-and-remove call runs once
					// per stay even if CheckTransition sees the end again.
					if (!hack_just_died)
					{
						hack_just_died = true;//HACK
						Energy_CharacterJustDied_DropItems_MarkForRemoval();//HACK
					}
                }
            }
        }
    }
}
