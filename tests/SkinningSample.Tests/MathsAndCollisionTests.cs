/*
 * Checks the game library's maths helpers and collision primitives against hand-worked values. It
 * covers range mapping and clamping, angle wrapping and angle difference, a local-axes frame and
 * its view matrix, capsule, sphere and ground-circle overlap, and a centred safe-area rectangle.
 * Each test builds its own objects, so no state passes from one test to another. Vectors are
 * compared with Near, using a fixed distance tolerance, and scalars to four decimal places.
 */
using System;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.CollisionPrimitives;
using Xunit;

namespace SkinningSample.Tests
{
    public class MathsAndCollisionTests
    {
        /// <summary>
        /// This bounds the Euclidean distance between two vectors, so all three components together
        /// must fall within 1e-4, not each component on its own.
        /// </summary>
        const float Tolerance = 1e-4f;

        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < Tolerance, $"expected {expected}, got {actual}");
        }

        [Fact]
        public void MapToAndClampsHoldTheirBounds()
        {
            // Reversed output range, as the camera's lateral limit uses it.
            Assert.Equal(5.25f, GeneralMathsHelpers.MapTo(0f, 4f, 5.25f, 3.05f, 0f), 4);
            // An input of 2 is halfway through 0..4, so the result is halfway from 5.25 to 3.05:
            // 5.25 + 0.5 * (3.05 - 5.25) = 4.15.
            Assert.Equal(4.15f, GeneralMathsHelpers.MapTo(0f, 4f, 5.25f, 3.05f, 2f), 4);
            Assert.Equal(3.05f, GeneralMathsHelpers.MapTo(0f, 4f, 5.25f, 3.05f, 4f), 4);
            // Inputs outside 0..4 clamp to the nearer end of the output range: -3 gives 5.25 and 9
            // gives 3.05, even though the range runs downwards.
            Assert.Equal(5.25f, GeneralMathsHelpers.MapTo(0f, 4f, 5.25f, 3.05f, -3f), 4);
            Assert.Equal(3.05f, GeneralMathsHelpers.MapTo(0f, 4f, 5.25f, 3.05f, 9f), 4);

            // An input of 0.3 in 0..0.6 gives 0.5, while 0.9 and -0.1 clamp exactly to 1 and 0.
            Assert.Equal(0.5f, GeneralMathsHelpers.MapToBetween0And1(0f, 0.6f, 0.3f), 4);
            Assert.Equal(1f, GeneralMathsHelpers.MapToBetween0And1(0f, 0.6f, 0.9f));
            Assert.Equal(0f, GeneralMathsHelpers.MapToBetween0And1(0f, 0.6f, -0.1f));

            Assert.Equal(0f, GeneralMathsHelpers.Clamp0To1(-0.5f));
            Assert.Equal(0.25f, GeneralMathsHelpers.Clamp0To1(0.25f));
            Assert.Equal(1f, GeneralMathsHelpers.Clamp0To1(1.5f));
        }

        [Fact]
        public void AnglesWrapIntoZeroToTwoPiAndDifferAcrossTheSeams()
        {
            // A negative angle gains 2pi, so -0.1 becomes 2pi - 0.1 and -pi - 0.1 becomes pi -
            // 0.1. An angle already in range, such as 1.5pi, is left alone.
            Assert.Equal(MathHelper.TwoPi - 0.1f, GeneralMathsHelpers.WrapAngle(-0.1f), 4);
            Assert.Equal(0.1f, GeneralMathsHelpers.WrapAngle(MathHelper.TwoPi + 0.1f), 4);
            Assert.Equal(MathHelper.Pi * 1.5f, GeneralMathsHelpers.WrapAngle(MathHelper.Pi * 1.5f), 4);
            Assert.Equal(MathHelper.Pi - 0.1f, GeneralMathsHelpers.WrapAngle(-MathHelper.Pi - 0.1f), 4);

            // Across 0 / 2pi and across +pi / -pi the short way round is taken, unsigned.
            Assert.Equal(0.2f, GeneralMathsHelpers.FindAngleDifference(0.1f, MathHelper.TwoPi - 0.1f), 4);
            Assert.Equal(0.2f, GeneralMathsHelpers.FindAngleDifference(MathHelper.TwoPi - 0.1f, 0.1f), 4);
            Assert.Equal(0.2f, GeneralMathsHelpers.FindAngleDifference(MathHelper.Pi - 0.1f, -MathHelper.Pi + 0.1f), 4);
            Assert.Equal(MathHelper.Pi, GeneralMathsHelpers.FindAngleDifference(0f, MathHelper.Pi), 4);

            // The tolerance is read in degrees, as both cases bear out. A gap of 0.2 rad (about
            // 11.5 degrees) is inside 20, but 25 degrees is not.
            Assert.True(GeneralMathsHelpers.AreAnglesEqual(0.1f, MathHelper.TwoPi - 0.1f, 20f));
            Assert.False(GeneralMathsHelpers.AreAnglesEqual(0f, MathHelper.ToRadians(25f), 20f));
        }

        [Fact]
        public void Axes3DMovesAlongItsFacingAndItsViewLooksDownMinusZ()
        {
            float angle = MathHelper.ToRadians(30f);
            Axes3D axes = new Axes3D();
            Vector3 start = new Vector3(1f, 0f, 2f);
            axes.SetPosition(ref start);
            Matrix rotation = Matrix.CreateRotationY(angle);
            // The position is set before the rotation, and the asserts below show that the
            // rotation leaves it in place.
            axes.SetRotation(ref rotation);

            // Facing angle a points along (sin a, 0, cos a), the game's Atan2(X, Z) convention.
            Vector3 facing = new Vector3((float)Math.Sin(angle), 0f, (float)Math.Cos(angle));
            Near(facing, axes.GetZAxis());
            // Local (0, 0, 2) maps to start + 2 * Z axis = (2, 0, 3.732). MoveInLocalAxes then
            // shifts the stored position by the same local offset.
            Near(start + facing * 2f, axes.ConvertToWorldCoordinates(new Vector3(0f, 0f, 2f)));
            axes.MoveInLocalAxes(0f, 0f, 2f);
            Near(start + facing * 2f, axes.GetPosition());
            axes.MoveInLocalAxes(1f, 0f, 0f);
            // A local X step of 1 adds the frame's current X axis to the position.
            Near(start + facing * 2f + axes.GetXAxis(), axes.GetPosition());
            // The X axis is (1, 0, 0) rotated about Y: (0.866, 0, -0.5), at right angles to the
            // facing.
            Near(new Vector3((float)Math.Cos(angle), 0f, -(float)Math.Sin(angle)), axes.GetXAxis());

            // The stage camera: 3 up, 9 back, tilted 15 degrees down; the stage falls inside its 35 degree view.
            Axes3D camera = new Axes3D();
            camera.SetPosition(0f, 3f, 9f);
            camera.RotateAroundWorldXAxis(MathHelper.ToRadians(-15f));
            // Rotating about the world X axis turns the frame only and does not move its position.
            Near(new Vector3(0f, 3f, 9f), camera.GetPosition());
            Matrix view = camera.GetViewMatrixFromAxes();
            // A point 5 units along minus the frame's Z axis lands at view-space (0, 0, -5), so
            // the view looks down the frame's -Z.
            Near(new Vector3(0f, 0f, -5f), Vector3.Transform(camera.GetPosition() - camera.GetZAxis() * 5f, view));
            Vector3 stage = Vector3.Transform(new Vector3(0f, 0f, 2f), view);
            // The stage point must be in front of the camera, with negative view Z. It must also
            // lie within half the 35 degree view, so |y / z| must be below tan(17.5 degrees),
            // about 0.315.
            Assert.True(stage.Z < 0f && Math.Abs(stage.Y / stage.Z) < Math.Tan(MathHelper.ToRadians(17.5f)));
        }

        [Fact]
        public void CapsulesIntersectByClosestDistanceBetweenSegments()
        {
            // Two capsules meet when the closest distance between their segments is at most the
            // sum of their radii, here 0.5 + 0.5 = 1.
            Capsule upright = new Capsule(new Vector3(0f, 0f, 0f), new Vector3(0f, 2f, 0f), 0.5f);

            // A gap of exactly 1 counts as touching, but 1.01 does not.
            Capsule touching = new Capsule(new Vector3(1f, 0f, 0f), new Vector3(1f, 2f, 0f), 0.5f);
            Capsule parallelApart = new Capsule(new Vector3(1.01f, 0f, 0f), new Vector3(1.01f, 2f, 0f), 0.5f);
            // The segments overlap from y 1.5 to y 2 at an x gap of 0.8, which is below 1.
            Capsule parallelOffsetAlong = new Capsule(new Vector3(0.8f, 1.5f, 0f), new Vector3(0.8f, 5f, 0f), 0.5f);
            Capsule endToEnd = new Capsule(new Vector3(0f, 3f, 0f), new Vector3(0f, 4f, 0f), 0.5f);
            Capsule beyondEnd = new Capsule(new Vector3(0f, 3.1f, 0f), new Vector3(0f, 4f, 0f), 0.5f);
            Capsule crossing = new Capsule(new Vector3(-1f, 1f, 0.9f), new Vector3(1f, 1f, 0.9f), 0.5f);
            Capsule crossingApart = new Capsule(new Vector3(-1f, 1f, 1.1f), new Vector3(1f, 1f, 1.1f), 0.5f);

            Assert.True(upright.Intersects(ref touching));
            Assert.False(upright.Intersects(ref parallelApart));
            Assert.True(upright.Intersects(ref parallelOffsetAlong));
            Assert.True(upright.Intersects(ref endToEnd));
            Assert.False(upright.Intersects(ref beyondEnd));
            Assert.True(upright.Intersects(ref crossing));
            Assert.False(upright.Intersects(ref crossingApart));
            Assert.True(crossing.Intersects(ref upright));

            // Against a sphere, the distance from its centre to the segment is compared with 0.5 +
            // 0.5. A centre at (1, 1, 0) is exactly 1 away, while x 1.1 is too far.
            Assert.True(upright.Intersects(new BoundingSphere(new Vector3(1f, 1f, 0f), 0.5f)));
            Assert.False(upright.Intersects(new BoundingSphere(new Vector3(1.1f, 1f, 0f), 0.5f)));
            // Beyond the top end, the distance is measured to the end point (0, 2, 0): 0.9 meets.
            Assert.True(upright.Intersects(new BoundingSphere(new Vector3(0f, 2.9f, 0f), 0.5f)));
            // The distance from (0.8, 2.8, 0) to (0, 2, 0) is sqrt(1.28), about 1.13, so there is
            // no overlap, even though each axis alone is within 1. This checks the rounded cap.
            Assert.False(upright.Intersects(new BoundingSphere(new Vector3(0.8f, 2.8f, 0f), 0.5f)));
        }

        [Fact]
        public void GroundCircleIgnoresHeight()
        {
            CircleInfiniteY circle = new CircleInfiniteY();
            // The asserts fit a centre at x 1, z 2 with radius 1. The point at y 100 is 0.5 away
            // in x and z, and (2.1, 2) is 1.1 away.
            circle.Initialise(1f, 2f, 1f);
            Vector3 high = new Vector3(1.5f, 100f, 2f);
            Vector3 outside = new Vector3(2.1f, 0f, 2f);
            float distance = 0f;

            Assert.True(circle.Intersects(ref high));
            Assert.True(circle.Intersects(ref high, ref distance));
            // The returned distance is 0.5, measured in x and z only, with the height difference
            // of 100 ignored.
            Assert.Equal(0.5f, distance, 4);
            Assert.False(circle.Intersects(ref outside));

            // The centre's height of 5 plays no part. The point on the ground is sqrt(0.18), about
            // 0.42, from the centre in x and z, which is inside 0.5.
            CircleInfiniteY raised = new CircleInfiniteY(new Vector3(0f, 5f, 0f), 0.5f);
            Vector3 onGround = new Vector3(0.3f, 0f, -0.3f);
            Assert.True(raised.Intersects(ref onGround));
        }

        [Fact]
        public void SafeAreaIsCentredAtThePercentage()
        {
            // 85 percent of 1280 x 720 is 1088 x 612. The margins (1280 - 1088) / 2 = 96 and (720
            // - 612) / 2 = 54 keep the centre at (640, 360).
            Rectangle safe = GraphicsHelpers.CreateSafeAreaRectangle(1280, 720, 85);
            Assert.Equal(new Rectangle(96, 54, 1088, 612), safe);
            Assert.Equal(new Point(640, 360), safe.Center);
        }
    }
}
