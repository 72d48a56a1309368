/*
 * Holds a knocked-down character on the ground for 30 frames, posing the knock-down clip through a
 * crumple curve with no collision clip. Enter plays a death sound if the character is already
 * dead. At the end of the timeline, CheckTransition sends a living character to GetUp. A dead
 * character instead runs the drop-items and removal hook once, guarded by a flag, and shows a HUD
 * line if it is a dialog bystander.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SkinningSample.GameWorld;
using SkinningSample.HUD;

namespace SkinningSample
{
    class LeroyGroundedState : LeroyCharacterState
    {

        FrameTimeline moveTimeline;
        /// <summary>
        /// Guard for the once-only death actions: CheckTransition keeps seeing the end of the
        /// timeline on later calls, and this flag stops the hook and HUD text from repeating.
        /// </summary>
        bool hack_just_died;

        int geoffrey_talk_dialog_toggle;


        public LeroyGroundedState()
            : base()
        {
            moveTimeline = new FrameTimeline(30);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            this.hack_just_died = false;
            this.geoffrey_talk_dialog_toggle = 0;
        }

        public override void Enter()
        {
            Reset();

            if (this.Energy_IsDead())
            {
                if (IsCharactersNamed(GlobalIdentifiers.CharacterNames.Leroy_Kick))
                {
                    AudioManager.PlaySound(SoundNames.Death05m);
                }
                else
                {
                    AudioManager.PlaySound(SoundNames.BadguyDeath);
                }
            }
        }

        public override void Update()
        {
            LeroyCharacterController charcontroller = this.GetLeroyCharacterController();

            // The clip position comes from CrumpleAnim rather than the raw timeline fraction, so
            // the body sags and recovers instead of playing straight through.
            charcontroller.KnockDownClip.timeline.MoveToPosition(this.CrumpleAnim());
            charcontroller.animModelController.BlendAnimClipsOverwrite(charcontroller.KnockDownClip);


            charcontroller.SetCurrentCollisionClip_ToNull();

            moveTimeline.Update();
        }


        /// <summary>
        /// Returns 1 minus up to 0.22 of a bell curve over the first 60% of the timeline. For
        /// example, a bell value of 0.5 gives a clip position of 1 − 0.5 × 0.22 = 0.89.
        /// </summary>
        private float CrumpleAnim()
        {
            float crumple_size = 0.22f;
            float MAXPOS = 0.6f;
            float PEEKCURVE = 1.4f;


            float p = moveTimeline.PositionInPercentage0To1;
            // Maps timeline positions 0 to 0.6 onto 0 to 1. There is no clamp here, so later
            // positions map above 1 and are passed to the bell helper as they are.
            p = EddsXNAPatternsV2.GeneralMathsHelpers.MapToBetween0And1(0, MAXPOS, p);
            p = 1.0f - EddsXNAPatternsV2.GeneralMathsHelpers.Curve_Bell(p, PEEKCURVE)*crumple_size;

            return p;
        }


        public override void CheckTransition()
        {
            // Until the timeline ends, neither branch runs, so a grounded character always stays
            // the full 30 frames.
            if (moveTimeline.IsAtEnd())
            {
                if(!this.Energy_IsDead())
                {
                    this.RequestStateChange((int)LeroyCharacterStates.GetUp);
                }
                else
                {
                    if (!this.hack_just_died)
                    {
                        this.hack_just_died = true;                     
                        this.Energy_CharacterJustDied_DropItems_MarkForRemoval();

                        // Runs only in the dead branch, inside the flag guard, so the bystander's
                        // HUD line appears once per death.
                        this.Hack_CheckToSeeIfWeAreAGeoffreyBystander();
                    }
                }
                return;
            }
        }

        private void Hack_CheckToSeeIfWeAreAGeoffreyBystander()
        {
            if (this.AreWeAGeoffreyBystander())
            {
                WorldCharacterSpecialProperty prop = this.GetWorldCharacterSpecialProperty();
                int display_time = 180;

                string text1 = "Aaaahh! I was going to\r\nvisit my Grandma";
                string text2 = "Hey! I was minding my own\r\nBusiness!";

                // The two checks compare one property value, so at most one text is shown, and any
                // other property shows nothing.
                if (prop == WorldCharacterSpecialProperty.LeroyTalk_L1_Dialog1)
                {
                    HUDManager.WriteToTextBar(HUDElementRectangle.GeoffreyHeadBig, text1, display_time);
                }
                if (prop == WorldCharacterSpecialProperty.LeroyTalk_L1_Dialog2)
                {
                    HUDManager.WriteToTextBar(HUDElementRectangle.GeoffreyHeadBig, text2, display_time);
                }
            }
        }
        

    }
}
