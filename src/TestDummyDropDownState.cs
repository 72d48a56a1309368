/*
 * Drop-in entrance for the test dummy. Enter faces the dummy toward π/2 and grants invincibility.
 * Each Update lowers it linearly from height 4 to 0 over a 25-frame timeline while scrubbing the
 * jump clip, with collision cleared. At the timeline's end it requests WalkAndStance, and Exit
 * plays the landing sound and puts the dummy on the ground.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkinningSample.Collision;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.GameWorld;


namespace SkinningSample
{
    class TestDummyDropDownState : TestDummyState
    {
        FrameTimeline moveTimeline;
        float startHeight;

        public TestDummyDropDownState()
        {
            moveTimeline = new FrameTimeline(25);

            startHeight = 4f;
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            Reset();

            Nav_TurnToDirection(MathHelper.PiOver2);

            SetInvincibilityForGetUpAndDropDown();
        }

        public override void Exit()
        {
            TestDummyCharacterController tc = GetTestDummyCharacterController();

            AudioManager.PlaySound(SoundNames.LandingSteps);

            // Sets Y to 0 on exit whatever height the last Update computed.
            tc.axes.SetPosition_Y(0);

        }

        public override void Update()
        {
            TestDummyCharacterController tc = GetTestDummyCharacterController();

            tc.JumpClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);

            tc.animModelController.BlendAnimClipsOverwrite(tc.JumpClip);

            // Height falls linearly with timeline progress. At 50%, for example, it is 4 − 2 = 2.
            float height = startHeight - (moveTimeline.PositionInPercentage0To1 * startHeight);
            tc.axes.SetPosition_Y(height);

            tc.SetCurrentCollisionClip_ToNull();

            CheckForTransitionConditions();

            // The timeline advances after its position is read, so the first frame is drawn at the
            // full height of 4.
            moveTimeline.Update();
        }

        public void CheckForTransitionConditions()
        {

            //Exit State
            if (moveTimeline.IsAtEnd())
            {
                RequestStateChange(TestDummyCharacterStates.WalkAndStance);
            }
        }
    }
}
