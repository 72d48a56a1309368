/*
 * Plays the get-up animation over 25 frames with no collision clip, then requests WalkAndStance
 * when the timeline ends. Enter restarts the timeline and clears the last-hits queue.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SkinningSample.GameWorld;
using SkinningSample.HUD;


namespace SkinningSample
{
    class LeroyGetUpState : LeroyCharacterState
    {

        FrameTimeline moveTimeline;

        public LeroyGetUpState()
            : base()
        {
            moveTimeline = new FrameTimeline(25);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            Reset();

            this.ClearLastHitsQueue();
        }

        public override void Update()
        {


            LeroyCharacterController charcontroller = this.GetLeroyCharacterController();


            // The clip is scrubbed by the timeline's fraction, so the get-up clip is stretched
            // over 25 frames whatever its own length.
            charcontroller.GetUpClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            charcontroller.animModelController.BlendAnimClipsOverwrite(charcontroller.GetUpClip);

            // With no collision clip set on any frame, the getting-up character has none.
            charcontroller.SetCurrentCollisionClip_ToNull();


            CheckForTransitionConditions();
            moveTimeline.Update();
        }

        public void CheckForTransitionConditions()
        {
            // The check runs before moveTimeline.Update, so the end is seen one Update after the
            // last frame was posed.
            if (moveTimeline.IsAtEnd())
            {
                this.RequestStateChange((int)LeroyCharacterStates.WalkAndStance);
                return;
            }
        }
    }
}
