/*
 * The test dummy's falling state. On entry it launches the body, using a light hit's response, in
 * the direction opposite its AI direction vector. Each update then applies gravity to that
 * velocity and moves the body until it would go below ground, and at that point it switches to
 * Grounded.
 */
using EddsXNAPatternsV2;

using Microsoft.Xna.Framework;

namespace SkinningSample
{
    class TestDummyKnockedDeadState : TestDummyState
    {
        FrameTimeline moveTimeline;

        public TestDummyKnockedDeadState()
        {
            deathFallDirection = new Vector3();
            moveTimeline = new FrameTimeline(30);
            Reset();
        }

        void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }


        Vector3 deathFallDirection;

        public override void Enter()
        {
            Reset();

            // Give the death fall direction
            CharacterController con = GetCharacterControllerBaseClass();
            // Negated, so the body is thrown away from the AI direction vector.
            deathFallDirection = -con.AIReport_GetDirectionVector();

            // Give him a small speed
            float rotation;
            int elevation;
            // A light hit description supplies the elevation used to tilt the vector and the
            // rotation value used to scale it.
            SkinningSample.Collision.HitResponses.GetHitResponseVectorAndSpeed(Collision.HitResponseDescription.Light, out elevation, out rotation);
            deathFallDirection = SkinningSample.MiscHelpers.HitElevationHelper(ref deathFallDirection, elevation);
            // Multiplying by a fixed factor and the rotation value gives the starting velocity
            // that is added to the position on each update.
            deathFallDirection = deathFallDirection * (0.0166833340441927f * rotation);
        }


        public override void Update()
        {
            bool transitionState = false;

            TestDummyCharacterController con = GetTestDummyCharacterController();

            // Position
            con.KnockDownClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);

            // Animation
            con.animModelController.BlendAnimClipsOverwrite(con.KnockDownClip);

            // Collision
            con.SetCurrentCollisionClip_ToNull();


            // MOVE
            Vector3 v = con.axes.GetPosition();

            // Gravity is taken off the Y velocity on every update, so the path rises first and
            // then falls.
            deathFallDirection = deathFallDirection - new Vector3(0, SkinningSample.Collision.HitResponses.GravityAcceleration, 0);

            v = v + deathFallDirection;
            
            // Landing is found when the new position goes below zero. Y is clamped to 0 and the
            // position is written before Grounded is requested.
            if (v.Y < 0)
            {
                transitionState = true;
                v.Y = 0;
            }

            con.axes.SetPosition(ref v);
            if (transitionState)
            {
                con.axes.SetPosition_YtoZero();
                RequestStateChange(TestDummyCharacterStates.Grounded);
            }

            // Timelines
            moveTimeline.Update();
        }
    }
}
