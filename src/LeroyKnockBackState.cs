/*
 * Plays Leroy's 20-frame knockback. Each update first handles incoming hits, then poses the
 * knockback clip at the timeline's progress, holds the walk collision clip on frame 0 and advances
 * the timeline. When the timeline reaches its end, the state requests WalkAndStance. A further
 * ordinary hit restarts the timeline, which lengthens the knockback, while a fatal hit sends Leroy
 * to KnockedDead.
 */
using Microsoft.Xna.Framework;


namespace SkinningSample
{

    class LeroyKnockBackState : LeroyCharacterState
    {

        /// <summary>
        /// Drives both the knockback clip position and the exit test. Enter resets it, so each
        /// knockback starts from the beginning.
        /// </summary>
        FrameTimeline moveTimeline;



        public LeroyKnockBackState()
        {
            moveTimeline = new FrameTimeline(20);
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




        #region Update
        public override void Update()
        {
            // Handled before posing, so a restart caused by a new hit is shown in this same
            // update.
            HandleHitMessages();

            LeroyCharacterController charCont = GetLeroyCharacterController();


            charCont.KnockBackClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            charCont.animModelController.BlendAnimClipsOverwrite(charCont.KnockBackClip);

            // The collision shape stays on the walk clip's first frame for the whole knockback.
            charCont.WalkCollisionClip.timeline.MoveToFrame(0);
            charCont.SetCurrentCollisionClip(charCont.WalkCollisionClip);



            moveTimeline.Update();
        }


        public override void CheckTransition()
        {
            {
                CheckTransitionAI();
            }
        }
        #endregion Update





        #region CheckTransition

        private void CheckTransitionAI()
        {


            if (moveTimeline.IsAtEnd())
            {
                RequestStateChange((int)LeroyCharacterStates.WalkAndStance);
            }
        }




        #endregion CheckTransition



        #region Handle Messages
        private void HandleHitMessages()
        {
            // If the knock-down dispatcher, called with 4, deals with the message, the ordinary
            // hit handling below is skipped for this update.
            bool dealtWithCautioary = UniversalCollisionMessagesDispatcher_KnockDownFunctionOnly(4);
            
            if (dealtWithCautioary == false) 
            {

                UPHandleHitPriority h_hit_ret = UniversalHandleHitMessages(0, 1f, 0, 1f, true, false);

                if (h_hit_ret == UPHandleHitPriority.HitBack)
                {
                    // A repeat hit restarts the timeline, so the knockback runs its full 20 frames
                    // again from here.
                    moveTimeline.Reset(FrameTimelineState.Playing);
                
                
                
                }
                else if (h_hit_ret == UPHandleHitPriority.HitBackDead)
                {
                    RequestStateChange((int)LeroyCharacterStates.KnockedDead);
                }
            }

        }
        #endregion Handle Messages






    }
}
