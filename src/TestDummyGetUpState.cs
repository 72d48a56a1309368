/*
 * The test dummy's get-up state. On entry it restarts its move timeline, clears the last-hits
 * queue and gives get-up invincibility. Each update sets the get-up clip straight from the
 * timeline's 0-to-1 position with no collision clip. When the timeline ends, it returns to walk
 * and stance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample;
using SkinningSample.Input;
using SkinningSample.GlobalIdentifiers;


namespace SkinningSample
{
    class TestDummyGetUpState : TestDummyState
    {
        FrameTimeline moveTimeline;

        public TestDummyGetUpState()
        {
            moveTimeline = new FrameTimeline(25);
            Reset();
        }


        void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }


        public override void Enter()
        {
            Reset();
            ClearLastHitsQueue();
            // Invincibility is granted on entry, so it covers the whole get-up from its first
            // update.
            SetInvincibilityForGetUpAndDropDown();
        }


        // Common
        public override void Update()
        {
            TestDummyCharacterController con = GetTestDummyCharacterController();

            // Position
            con.GetUpClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            
            // Animation
            con.animModelController.BlendAnimClipsOverwrite(con.GetUpClip);

            // Collision
            con.SetCurrentCollisionClip_ToNull();

            // Checked before the timeline advances, so the final pose shows for one update before
            // the switch.
            CheckForTransitionConditions();

            // Timelines
            moveTimeline.Update();
        }


        public void CheckForTransitionConditions()
        {
            if (moveTimeline.IsAtEnd())
            {
                RequestStateChange(TestDummyCharacterStates.WalkAndStance);
            }
        }
    }
}
