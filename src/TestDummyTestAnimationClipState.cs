/*
 * Plays one of the test dummy's animation clips once over a 35-frame timeline, then returns it to
 * WalkAndStance. A local selector inside Update fixes which clip plays, so showing a different
 * clip means changing that number. Enter restarts the timeline, and Update sets the chosen clip
 * from the timeline's position before advancing it. CheckTransition leaves once the timeline
 * reaches its end.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EddsXNAPatternsV2;

namespace SkinningSample
{
    /// <summary>
    /// A character can enter this state to play a single test animation clip.
    /// </summary>
    class TestDummyTestAnimationClipState : TestDummyState
    {
        FrameTimeline moveTimeline;

        public TestDummyTestAnimationClipState()
            : base()
        {
            moveTimeline = new FrameTimeline(35);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        #region State controls
        /// <summary>
        /// Each entry restarts the timeline, so re-entering plays the clip from its start.
        /// </summary>
        public override void Enter()
        {
            Reset();
        }
        #endregion

        #region Update: AI and input

        public override void Update()
        {
            TestDummyCharacterController cc = GetTestDummyCharacterController();

            AnimClip animClip = null;
            //HARD_CODE
            int hardCodeAnimClipSelect = 10;

            // Selector value 10 picks SpecialPowerMoveClip; values 8 and 9 both pick
            // KnockDownClip, and any value outside 1 to 11 leaves animClip null.
            switch (hardCodeAnimClipSelect)
            {
                case 1:
                    {
                        animClip = cc.LeftJabClip;
                        break;
                    }
                case 2:
                    {
                        animClip = cc.StomachPunchClip;
                        break;
                    }
                case 3:
                    {
                        animClip = cc.UppercutClip;
                        break;
                    }
                case 4:
                    {
                        animClip = cc.DashingUppercutClip;
                        break;
                    }
                case 5:
                    {
                        animClip = cc.GrabClip;
                        break;
                    }
                case 6:
                    {
                        animClip = cc.HeadbuttClip;
                        break;
                    }
                case 7:
                    {
                        animClip = cc.KnockBackClip;
                        break;
                    }
                case 8:
                    {
                        animClip = cc.KnockDownClip;
                        break;
                    }
                case 9:
                    {
                        animClip = cc.KnockDownClip;
                        break;
                    }
                case 10:
                    {
                        animClip = cc.SpecialPowerMoveClip;
                        break;
                    }
                case 11:
                    {
                        animClip = cc.PickupClip;
                        break;
                    }

            }
            // With a null clip nothing is posed this frame, but the timeline still advances, so
            // the state still exits when the timeline ends.
            if (animClip != null)
            {
                float anim_time = moveTimeline.PositionInPercentage0To1;

                if (animClip != null)
                {
                    // The clip is positioned by the state's timeline percentage, so its progress
                    // follows the 35-frame timeline rather than the clip's own length.
                    animClip.timeline.MoveToPosition(anim_time);
                    cc.animModelController.BlendAnimClipsOverwrite(animClip);
                }
            }

            moveTimeline.Update();
        }
        #endregion

        #region Check state transition:

        public override void CheckTransition()
        {
            if (moveTimeline.IsAtEnd())
            {
                RequestStateChange(TestDummyCharacterStates.WalkAndStance);
            }
        }
        #endregion



    }

}
