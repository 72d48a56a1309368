/*
 * Cutscene auto-walk for the test dummy. Each Update walks the dummy toward a level point chosen
 * by its player side. Within a tolerance it instead shows the stance clip and turns to face π/2.
 * Collision is cleared every frame, and the state returns to WalkAndStance as soon as the level
 * stops holding the human player under CPU control.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkinningSample.Collision;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.GameWorld;

namespace SkinningSample
{
    class TestDummyAutoControlState : TestDummyState
    {
        FrameTimeline moveTimeline;
        /// <summary>
        /// Arrival tolerance with hysteresis. It is 0.1 while walking and widens to 0.4 after
        /// arriving. For example, after arriving, drifting to a distance of 0.3 keeps the dummy
        /// standing. Only at 0.4 or more does it walk again, and then it walks until it is within
        /// 0.1.
        /// </summary>
        float targetTolerance;

        public TestDummyAutoControlState()
        {
            moveTimeline = new FrameTimeline(25);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            targetTolerance = 0.1f;
        }

        public override void Enter()
        {
            Reset();
        }

        private Vector3 GetGotoPoint()
        {
            WorldCharacter c = GetWorldCharacterParent();

            if (c.PlayerScreenSide == PlayerSide.PlayerOneSide)
            {
                return World.LevelEvents.AutoControlPointPlayer1;
            }
            else
            {
                return World.LevelEvents.AutoControlPointPlayer2;
            }


        }

        public override void Update()
        {
            TestDummyCharacterController tc = GetTestDummyCharacterController();

            HandleWalking();

            // Collision is cleared on every frame, so the dummy neither hits nor can be hit while
            // under auto control.
            tc.SetCurrentCollisionClip_ToNull();

            CheckForTransitionConditions();

            moveTimeline.Update();
        }

        private void HandleWalking()
        {
            TestDummyCharacterController tc = GetTestDummyCharacterController();

            Vector3 targetPoint = GetGotoPoint();
            Vector3 position = GetCharacterPosition();

            float dist;
            Vector3.Distance(ref targetPoint, ref position, out dist);

            if (dist < targetTolerance)
            {
                tc.WalkClip.timeline.MoveToFrame(0);
                tc.JoggingClip.timeline.MoveToFrame(0);
                tc.StanceClip.timeline.SetPlaySpeed(1.0f);
                tc.StanceClip.Update();
                tc.animModelController.BlendAnimClipsOverwrite(tc.StanceClip);

                // π/2, the same facing that TestDummyDropDownState uses.
                Nav_TurnToDirection(1.5707963f);

                // On arrival the walk and jog clips are rewound to frame 0, so the next walk
                // starts from the beginning of the cycle.
                targetTolerance = 0.4f;
                return;
            }

            targetTolerance = 0.1f;

            float angle = SkinningSample.AI.AIHelpers.CalculateAngle(ref position, ref targetPoint);

            Nav_TurnToDirection(angle);

            // dS is fixed at 1, so the walking branch always runs and MapTo gives its top rate of
            // 1.05.
            float dS = 1f;

            if (dS > 0.001f)
            {
                float newWalkingRate =
                    EddsXNAPatternsV2.GeneralMathsHelpers.MapTo
                    (0, 1f,
                    0.50f, 1.05f,
                    dS);

                tc.WalkClip.timeline.SetPlaySpeed(newWalkingRate);

                tc.WalkClip.Update();
                tc.animModelController.BlendAnimClipsOverwrite(tc.WalkClip);

                // Moves about 2.2352 / 59.94 ≈ 0.0373 units per frame along the dummy's local Z,
                // after it has turned toward the target.
                tc.axes.MoveInLocalAxes(0f, 0f, 2.2352f * (1f / 59.94f) * dS);
            }
        }



        /// <summary>
        /// Checked after this frame's movement, so the dummy still takes one step on the frame it
        /// leaves the state.
        /// </summary>
        public void CheckForTransitionConditions()
        {
            //Exit State
            if (World.LevelEvents.HumanPlayerUnderCPUControlForCutScenes == false)
            {
                RequestStateChange(TestDummyCharacterStates.WalkAndStance);
            }
        }
    }
}
