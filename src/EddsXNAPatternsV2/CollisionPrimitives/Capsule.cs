/*
 * Tests overlap for a capsule against a sphere or another capsule. It finds the closest points
 * between the capsule's core segment and the other shape's centre or segment. The squared distance
 * between them is compared with the squared sum of the radii, which avoids a square root.
 */
using Microsoft.Xna.Framework;

namespace EddsXNAPatternsV2.CollisionPrimitives
{
    /// <summary>
    /// The points within Radius of the segment PointA..PointB. Touching counts as intersecting.
    /// </summary>
    public struct Capsule
    {
        public Vector3 PointA;
        public Vector3 PointB;
        public float Radius;

        public Capsule(Vector3 pointA, Vector3 pointB, float radius)
        {
            PointA = pointA;
            PointB = pointB;
            Radius = radius;
        }

        public void Initialise(Vector3 pointA, Vector3 pointB, float radius)
        {
            PointA = pointA;
            PointB = pointB;
            Radius = radius;
        }

        public Vector3 GetMidPoint()
        {
            return (PointA + PointB) * 0.5f;
        }

        public bool Intersects(BoundingSphere sphere)
        {
            // Example: with the segment from (0,0,0) to (2,0,0) and a centre at (3,1,0), the
            // projection parameter is 6/4 = 1.5. That is clamped to 1, giving the closest point
            // (2,0,0).
            Vector3 closest = ClosestPointOnSegment(PointA, PointB, sphere.Center);
            float reach = Radius + sphere.Radius;
            return Vector3.DistanceSquared(closest, sphere.Center) <= reach * reach;
        }

        public bool Intersects(ref Capsule other)
        {
            float reach = Radius + other.Radius;
            return SegmentSegmentDistanceSquared(PointA, PointB, other.PointA, other.PointB) <= reach * reach;
        }

        /// <summary>
        /// A copy with both end points transformed; the radius is kept.
        /// </summary>
        public Capsule TransformPosition(ref Matrix transform)
        {
            // Any scale in the transform moves the end points but leaves Radius as it was.
            return new Capsule(Vector3.Transform(PointA, transform), Vector3.Transform(PointB, transform), Radius);
        }

        public Capsule TransformPosition(Matrix transform)
        {
            return TransformPosition(ref transform);
        }

        static Vector3 ClosestPointOnSegment(Vector3 a, Vector3 b, Vector3 point)
        {
            Vector3 ab = b - a;
            float lengthSquared = ab.LengthSquared();
            // A segment of near-zero length is treated as the single point a, which also avoids
            // dividing by zero.
            if (lengthSquared <= float.Epsilon) return a;
            float t = MathHelper.Clamp(Vector3.Dot(point - a, ab) / lengthSquared, 0.0f, 1.0f);
            return a + ab * t;
        }

        /// <summary>
        /// Squared closest distance between segments p1..q1 and p2..q2.
        /// </summary>
        static float SegmentSegmentDistanceSquared(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
        {
            // s and t are parameters from 0 to 1 along the first and second segments. The result
            // is the squared distance between the two points they pick.
            Vector3 d1 = q1 - p1;
            Vector3 d2 = q2 - p2;
            Vector3 r = p1 - p2;
            float a = d1.LengthSquared();
            float e = d2.LengthSquared();
            float f = Vector3.Dot(d2, r);
            float s, t;

            // Degenerate segments of near-zero length reduce to point-to-point or point-to-segment
            // cases.
            if (a <= float.Epsilon && e <= float.Epsilon)
            {
                s = t = 0.0f;
            }
            else if (a <= float.Epsilon)
            {
                s = 0.0f;
                t = MathHelper.Clamp(f / e, 0.0f, 1.0f);
            }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e <= float.Epsilon)
                {
                    t = 0.0f;
                    s = MathHelper.Clamp(-c / a, 0.0f, 1.0f);
                }
                else
                {
                    // Closest points of the infinite lines, then clamped onto the segments;
                    // parallel lines (denom 0) start from PointA of the first.
                    float b = Vector3.Dot(d1, d2);
                    float denom = a * e - b * b;
                    // Example: for parallel segments (0,0,0)-(1,0,0) and (0,1,0)-(1,1,0), a = e =
                    // b = 1 gives denom 0. Then s = 0 and t = 0, and the distance squared is 1.
                    s = (denom > 0.0f) ? MathHelper.Clamp((b * f - c * e) / denom, 0.0f, 1.0f) : 0.0f;
                    t = (b * s + f) / e;
                    // When t falls off the second segment it is clamped to that end, and s is
                    // recomputed as the closest point on the first segment to that end.
                    if (t < 0.0f)
                    {
                        t = 0.0f;
                        s = MathHelper.Clamp(-c / a, 0.0f, 1.0f);
                    }
                    else if (t > 1.0f)
                    {
                        t = 1.0f;
                        s = MathHelper.Clamp((b - c) / a, 0.0f, 1.0f);
                    }
                }
            }

            return Vector3.DistanceSquared(p1 + d1 * s, p2 + d2 * t);
        }
    } // end struct
}
