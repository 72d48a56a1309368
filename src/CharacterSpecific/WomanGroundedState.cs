/*
 * Holds the woman down for one run of a 30 timeline while the knock-down clip wobbles near its
 * end. After that she either gets up or, if her energy is gone, runs the death handling once. The
 * collision clip is cleared every update, so she has no hit volumes while grounded.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;



namespace SkinningSample.CharacterSpecific
{
    class WomanGroundedState : WomanCharacterState
    {
        

        FrameTimeline moveTimeline;


        /// <summary>
        /// Guards the death handling so it runs only once, because CheckTransition keeps seeing the
        /// ended timeline on every later call.
        /// </summary>
        private bool hack_just_died;







        public WomanGroundedState()
        {
            
            moveTimeline = new FrameTimeline(30);

            Reset();
        }



        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);

            hack_just_died = false;
        }
        //********************//
        //********************//

        public override void Enter()
        {
            Reset();


            // The death sound plays on entry only when energy is already gone at that point.
            if (Energy_IsDead() == true)
            {
                AudioManager.PlaySound(SoundNames.WomanDeath);
            }
        }

        public override void Update()
        {
            WomanCharacterController controller = GetCharacterController();
            
            controller.KnockDownClip.timeline.MoveToPosition(CrumpleAnim());
            controller.animModelController.BlendAnimClipsOverwrite(controller.KnockDownClip);
            
            controller.SetCurrentCollisionClip_ToNull();



            //*****************************//
            //*****************************//


            moveTimeline.Update();
        }


        /// <summary>
        /// Returns a position near the end of the clip. The first 60% of the timeline is stretched
        /// to 0..1, shaped by a bell curve with 1.4 loops, scaled by 0.22 and subtracted from 1. A
        /// bell value of 0 gives position 1; a value of 1 gives 0.78.
        /// </summary>
        private float CrumpleAnim()
        {
            float anim_loops = 1.4f;

            float magnitude = 0.22f;

            //******************************//
            float end_delay = 0.6f;

            
            float temp01 = moveTimeline.PositionInPercentage0To1;
            
            float temp02 = EddsXNAPatternsV2.GeneralMathsHelpers.MapToBetween0And1(0, end_delay, temp01);

            temp02 = EddsXNAPatternsV2.GeneralMathsHelpers.Curve_Bell(temp02, anim_loops) * magnitude;


            temp02 = 1 - temp02;


            return temp02;
        }

        public override void CheckTransition()
        {
            if (moveTimeline.IsAtEnd() == true)
            {
                // Alive at the timeline's end means getting up. Dead means staying in this state
                // while items drop and the character is marked for removal.
                if (Energy_IsDead() == false)
                {
                    RequestStateChange(WomanCharacterStates.GetUp);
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
