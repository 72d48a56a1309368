using Microsoft.Xna.Framework;

namespace EddsXNAPatternsV2
{
    /// <summary>
    /// A position with an orthonormal frame: X right, Y up, Z the way a character faces
    /// (facing angle a gives Z = (sin a, 0, cos a)). As a camera it looks down its -Z, as XNA views do.
    /// </summary>
    public class Axes3D
    {
        Matrix rotation = Matrix.Identity;     // rows are the X, Y and Z axes; no translation
        Vector3 position = Vector3.Zero;

        public void Reset()
        {
            rotation = Matrix.Identity;
            position = Vector3.Zero;
        }

        public Vector3 GetPosition()
        {
            return position;
        }

        public void SetPosition(float x, float y, float z)
        {
            position = new Vector3(x, y, z);
        }

        public void SetPosition(ref Vector3 pos)
        {
            position = pos;
        }

        public void SetPosition_Y(float y)
        {
            position.Y = y;
        }

        public void SetPosition_YtoZero()
        {
            position.Y = 0.0f;
        }

        /// <summary>
        /// The frame as a world matrix: rotation plus position.
        /// </summary>
        public Matrix GetAxes()
        {
            Matrix m = rotation;
            m.Translation = position;
            return m;
        }

        public void GetAxes(out Matrix axes)
        {
            axes = rotation;
            axes.Translation = position;
        }

        public Vector3 GetXAxis()
        {
            return rotation.Right;
        }

        public Vector3 GetZAxis()
        {
            return rotation.Backward;
        }

        /// <summary>
        /// Takes the orientation of m; its translation is ignored.
        /// </summary>
        public void SetRotation(ref Matrix m)
        {
            rotation = m;
            rotation.Translation = Vector3.Zero;
        }

        public void MoveInLocalAxes(float x, float y, float z)
        {
            position += rotation.Right * x + rotation.Up * y + rotation.Backward * z;
        }

        public void MoveInWorldAxes(float x, float y, float z)
        {
            position += new Vector3(x, y, z);
        }

        // Rotations turn the frame about its own position.
        public void RotateAroundLocalYAxis(float angle)
        {
            rotation = Matrix.CreateRotationY(angle) * rotation;
        }

        public void RotateAroundWorldXAxis(float angle)
        {
            rotation *= Matrix.CreateRotationX(angle);
        }

        public void RotateAroundWorldYAxis(float angle)
        {
            rotation *= Matrix.CreateRotationY(angle);
        }

        public Vector3 ConvertToWorldCoordinates(Vector3 local)
        {
            return Vector3.Transform(local, GetAxes());
        }

        public void ConvertToWorldCoordinates(ref Vector3 local, ref Vector3 world)
        {
            world = Vector3.Transform(local, GetAxes());
        }

        /// <summary>
        /// The inverse of the frame: a camera at the position looking down -Z with Y up.
        /// </summary>
        public Matrix GetViewMatrixFromAxes()
        {
            return Matrix.Invert(GetAxes());
        }
    } // end class
}
