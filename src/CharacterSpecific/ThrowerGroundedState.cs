/*
 * Holds a knocked-down thrower on the ground for 30 frames. Entry plays a death sound when energy
 * is gone, chosen by character name. Each update poses the knock-down clip along a crumple curve
 * and removes collision. At the end a living character gets up, while a dead one drops its items
 * and is marked for removal, once.
 */
using Microsoft.Xna.Framework;
using SkinningSample.Collision;
using EddsXNAPatternsV2;

namespace SkinningSample.CharacterSpecific
{
    class ThrowerGroundedState : ThrowerCharacterState
    {
        // Fields
        private FrameTimeline moveTimeline;
        /// <summary>
        /// Guards the death call so it runs once per entry. Reset clears it.
        /// </summary>
        private bool hack_just_died;

        public ThrowerGroundedState()
        {
            moveTimeline = new FrameTimeline(30);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            hack_just_died = false;
        }

        public override void Enter()
        {
            Reset();

            if (Energy_IsDead())
            {
                if (IsCharactersNamed(GlobalIdentifiers.CharacterNames.Thrower))
                {
                    AudioManager.PlaySound(SoundNames.Death02m);
                }
                else
                {
                    AudioManager.PlaySound(SoundNames.BadguyDeath2);
                }
            }

        }

        public override void Update()
        {
            ThrowerCharacterController throwerController = GetCharacterController();

            throwerController.KnockDownClip.timeline.MoveToPosition(CrumpleAnim());
            throwerController.animModelController.BlendAnimClipsOverwrite(throwerController.KnockDownClip);
            throwerController.SetCurrentCollisionClip_ToNull();
            
            moveTimeline.Update();
        }

        private float CrumpleAnim()
        {
            float startMinSpot = 0.6f;
            float maxReduce = 0.22f;
            float lateness = 1.4f;
            float effectiveZeroTo1 = moveTimeline.PositionInPercentage0To1;

            // The timeline position is mapped against the range 0 to 0.6. Then a bell curve scaled
            // by 0.22 is taken off 1, so the clip sits near its last pose and dips back by 0.22
            // times the curve's height. A curve value of 1 gives 0.78.
            effectiveZeroTo1 = 
                GeneralMathsHelpers.MapToBetween0And1(0f, startMinSpot, effectiveZeroTo1);

            effectiveZeroTo1 =
                1f - (GeneralMathsHelpers.Curve_Bell(effectiveZeroTo1, lateness) * maxReduce);

            return effectiveZeroTo1;
        }

        public override void CheckTransition()
        {
            if (moveTimeline.IsAtEnd())
            {
                if (!Energy_IsDead())
                {
                    RequestStateChange(ThrowerCharacterStates.GetUp);
                }
                else
                {
                    if (hack_just_died == false)
                    {
                        hack_just_died = true;
                        Energy_CharacterJustDied_DropItems_MarkForRemoval();
                    }
                }
            }
        }
    }
}
