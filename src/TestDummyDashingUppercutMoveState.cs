// The files are all within this namespace
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkinningSample.FrontEnd;
using SkinningSample.Particles;
using EddsXNAPatternsV2;

namespace SkinningSample
{
    #region Test Dummy State: Dashing Uppercut
    // The dummy dashes forward along the way he is facing while playing the
    // uppercut animation and its collision clip, leaving a trail of burning
    // fist particles
    internal class TestDummyDashingUppercutMoveState : TestDummyState
    {
        public TestDummyDashingUppercutMoveState()
            : base()
        {
            // Each Enter increments this before use, so the first dash uses number 1.
            individualMoveNumber = 0; // set at 0 to ensure it's always different to the next!
            moveTimeline = new FrameTimeline(24);
            InitialiseFistPositionCurve();
            Reset();
        }
        // The Reset is *different* from the constructor since reset only
        // restarts the move, keeping everything else the same
        private void Reset()
        {
            // basically restart from frame 0.0
            moveTimeline.Reset(FrameTimelineState.Playing);
        }
        public override void Enter()
        {
            // A fresh number per dash keeps a collision from an earlier dash from matching this
            // one; as a ushort it wraps after 65535 dashes.
            ++individualMoveNumber; // advance - to stop matching collisions with what's on the same list
            Reset();
            AudioManager.PlaySound(SoundNames.PunchWhoosh);
            AudioManager.PlaySound(SoundNames.IanHiy);
        }
        public override void Update()
        {
            // check to see if we've been hit...
            if (UniversalCollisionMessagesDispatcher_General(9, 8))
            {
                return;
            }
            // else continue..
            TestDummyCharacterController tc = GetTestDummyCharacterController();
            // move him along local z direction - e.g. the way he is facing
            float speed = tc.directionSpeed * GameWorldMetrics.WorldMetrics.MilesPerHour_to_MPF * 15.0f;
            // The speed multiplier starts at 1 and falls to 0 by the end of the move: at a quarter
            // of the way through 1 - 0.25^0.4 gives about 0.43.
            speed *= SlowdownCurve(moveTimeline.PositionInPercentage0To1);
            tc.axes.MoveInLocalAxes(0.0f, 0.0f, speed);

            // now set the animation track AND the associated collision track
            float t = moveTimeline.PositionInPercentage0To1;
            // The animation and the collision clip are driven from the same timeline position so
            // the hit box matches the pose.
            tc.UppercutClip.timeline.MoveToPosition(t);
            tc.animModelController.BlendAnimClipsOverwrite(tc.UppercutClip);
            tc.DashingUppercutCollisionClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);

            tc.SetCurrentCollisionClip(individualMoveNumber, tc.DashingUppercutCollisionClip);
            AddBurningFistParticles();
            // The timeline advances last, so this frame drew and collided at the position read
            // above and frame 0 is used once.
            moveTimeline.Update();
        }

        private float SlowdownCurve(float t)
        {
            float downfact = 0.4f;
            float target = 1.0f - (float)Math.Pow(t, downfact);
            // the speed falls off so the dash slows down towards the end of the move
            if (target > 1.0f)
            {
                target = 1.0f;
            }
            else if (target < 0.0f)
            {
                target = 0.0f;
            }
            return target;
        }

        public override void CheckTransition()
        {
            if (moveTimeline.IsAtEnd())
            {
                RequestStateChange(TestDummyCharacterStates.WalkAndStance);
            }
        }
        #region Particles
        private void AddBurningFistParticles()
        {
            // The flame sound plays once per dash, on the first frame of the move.
            if (moveTimeline.CurrentFrame == 0)
            {
                AudioManager.PlaySound(SoundNames.Flame2);
            }
            float psOffset = -0.32f; // move the start point down a bit - since (for some reason) it looks better this way
            // Reading the fist curve four frames ahead places the particles where the fist is
            // about to be, so they lag into a trail behind it.
            int fistOffset = 4; // we're trying to make the fists leave a trail we'll blend them along a speed vector basically
            int fistStart = 2;
            int fistEnd = 6;
            int fistFrame = moveTimeline.CurrentFrame;

            Vector3 fistPosition = new Vector3();
            GetFistPosition(fistFrame + fistOffset, out fistPosition);
            fistPosition.Y += psOffset;

            float scale = GenerateRandom.Float(0.15f, 0.35f);

            // Particles are only added on frames 2 to 6, which read curve entries 6 to 10.
            if (fistFrame >= fistStart && fistFrame <= fistEnd)
            {
                ParticleManager.AddFireAndIceParticle_IanBurningFist_Uppercut(fistPosition, scale);
                // The second, smaller particle sits halfway between this frame's and the previous
                // frame's fist positions to fill the gap in the trail.
                ParticleManager.AddFireAndIceParticle_IanBurningFist_Uppercut(GetFistPositionOffset(fistFrame + fistOffset), GenerateRandom.Float(0.05f, 0.15f));
            }
        }
        private void InitialiseFistPositionCurve()
        {
            fistPosition = new Vector3[]{  new Vector3(-0.153f, 1.472f, -0.328f),
            new Vector3(	-0.195f, 1.27f, -0.239f	),
            new Vector3(	-0.248f, 1.033f, -0.15f	),
            new Vector3(	-0.307f, 0.8f, -0.029f	),
            new Vector3(	-0.281f, 0.795f, -0.042f),
            new Vector3(	-0.256f, 0.783f, -0.058f),
            new Vector3(	-0.23f, 0.772f, -0.074f	),
            new Vector3(	-0.228f, 0.95f, -0.652f	),
            new Vector3(	-0.165f, 1.234f, -0.875f	),
            new Vector3(	-0.104f, 1.474f, -1.115f	),
            new Vector3(	-0.058f, 1.716f, -1.131f	),
            new Vector3(	-0.012f, 1.936f, -1.162f	),
            new Vector3(	-0.014f, 1.989f, -1.053f	),
            new Vector3(	-0.017f, 2.088f, -0.846f	),
            new Vector3(	-0.018f, 2.132f, -0.742f	),
            new Vector3(	-0.018f, 2.132f, -0.742f	),
            new Vector3(	-0.02f, 2.179f, -0.645f	),
            new Vector3(	-0.022f, 2.222f, -0.549f	),
            new Vector3(	-0.021f, 2.224f, -0.55f	),
            new Vector3(	-0.018f, 2.22f, -0.546f	),
            new Vector3(	-0.017f, 2.221f, -0.547f	),
            new Vector3(	-0.016f, 2.222f, -0.548f	),
            new Vector3(	-0.018f, 2.147f, -0.496f	),
            new Vector3(	-0.011f, 2.062f, -0.458f	),
            new Vector3(	0.003f, 1.979f, -0.444f	),
            new Vector3(	0.004f, 1.87f, -0.43f	),
            new Vector3(	-0.033f, 1.818f, -0.389f	),
            new Vector3(	-0.065f, 1.744f, -0.372f	),
            new Vector3(	-0.119f, 1.568f, -0.349f	),
            new Vector3(	-0.153f, 1.472f, -0.328f	),
            new Vector3(	-0.153f, 1.472f, -0.328f	),
                };
            // fix the models orientation - just flip the z coordinate around
            for (int i = 0; i < fistPosition.Length; ++i)
            {
                // The curve is stored in model space with Z negated so it matches the dummy's
                // local axes before being turned into world positions.
                fistPosition[i].Z = -fistPosition[i].Z;
            }
        }


        private void GetFistPosition(int i, out Vector3 fist_pos)
        {
            int knownSize = fistPosition.Length;
            // Indices outside the curve are clamped to the first or last entry rather than
            // throwing.
            if (i < 0)
            {
                i = 0;
            }
            else if (i >= knownSize)
            {
                i = knownSize - 1;
            }
            TestDummyCharacterController tc = GetTestDummyCharacterController();
            fist_pos = new Vector3();
            tc.axes.ConvertToWorldCoordinates(ref fistPosition[i], ref fist_pos);
        }
        // Returns the world space fist position averaged with the one of the
        // frame before, moved down a little
        private Vector3 GetFistPositionOffset(int i)
        {
            int i_zero;
            if (i < 0)
            {
                i_zero = 0;
            }
            else
            {
                i_zero = i - 1;
            }

            int knownSize = fistPosition.Length;
            if (i < 0)
            {
                i = 0;
            }
            else if (i >= knownSize)
            {
                i = knownSize - 1;
            }
            if (i_zero < 0)
            {
                i_zero = 0;
            }
            else if (i_zero >= knownSize)
            {
                i_zero = knownSize - 1;
            }

            Vector3 a = new Vector3();
            Vector3 b = new Vector3();
            TestDummyCharacterController tc = GetTestDummyCharacterController();
            tc.axes.ConvertToWorldCoordinates(ref fistPosition[i], ref a);
            tc.axes.ConvertToWorldCoordinates(ref fistPosition[i_zero], ref b);
            // The same 0.32 drop as the main particle, applied to both points before they are
            // averaged.
            a = Vector3.Add(a, new Vector3(0.0f, -0.32f, 0.0f));
            b = Vector3.Add(b, new Vector3(0.0f, -0.32f, 0.0f));
            return (a + b) * 0.5f;
        }
        #endregion
        private FrameTimeline moveTimeline;
        private ushort individualMoveNumber;
        private Vector3[] fistPosition;
    }
    #endregion
}
