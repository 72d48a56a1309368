using Microsoft.Xna.Framework;

namespace EddsXNAPatternsV2.CollisionPrimitives
{
    /// <summary>
    /// A circle on the ground plane, infinite in height: only X and Z are compared.
    /// A struct, so a plain field is ready to Initialise.
    /// </summary>
    public struct CircleInfiniteY
    {
        Vector3 position;
        float radius;

        public CircleInfiniteY(Vector3 position, float radius)
        {
            this.position = position;
            this.radius = radius;
        }

        public Vector3 Position
        {
            get { return position; }
        }

        public void Initialise(float x, float z, float radius)
        {
            position = new Vector3(x, 0.0f, z);
            this.radius = radius;
        }

        public bool Intersects(ref Vector3 point)
        {
            float distance = 0.0f;
            return Intersects(ref point, ref distance);
        }

        /// <summary>
        /// Also gives the ground-plane distance from the centre to the point.
        /// </summary>
        public bool Intersects(ref Vector3 point, ref float distance)
        {
            Vector2 offset = new Vector2(point.X - position.X, point.Z - position.Z);
            distance = offset.Length();
            return distance <= radius;
        }
    } // end struct
}
