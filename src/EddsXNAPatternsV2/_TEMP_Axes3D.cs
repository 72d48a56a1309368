using Microsoft.Xna.Framework;

namespace EddsXNAPatternsV2
{
    // TEMPORARY: a minimal Axes3D so this branch compiles (SimpleParticle.positionAndDirection).
    // The maths helper writes the real one; the lead deletes this file on merge.
    public class Axes3D
    {
        Matrix axes = Matrix.Identity;

        public Vector3 GetZAxis()
        {
            return axes.Backward;
        }
    }
}
