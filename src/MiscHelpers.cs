/*
 * Provides small helpers: two functions build hit directions tilted up by an elevation given in
 * degrees, and a static counter hands out move numbers. The counter wraps within 1..32000 and is
 * reset to 0 at level start.
 */
using Microsoft.Xna.Framework;

namespace SkinningSample
{
    public static class MiscHelpers
    {
        public static Vector3 HitElevationHelper(ref Vector3 direction, int elevationDegrees) 
        {
            // The factor is pi/180, converting degrees to radians. For example, 90 degrees gives
            // cos 0 and sin 1, a vector pointing straight up.
            double angleFactor = (double)elevationDegrees * 0.01745329f;
            float cosAngle = (float)System.Math.Cos( angleFactor);           //bottom
            float sinAngle = (float)System.Math.Sin( angleFactor);           //top

            // Ignores direction.Y. The result has length 1 only when direction's X,Z part has
            // length 1.
            return new Vector3( direction.X*cosAngle, sinAngle, direction.Z * cosAngle);
        }

        public static Vector3 HitForwardElevationHelper(int elevationDegrees)
        {
            double angleFactor = (double)elevationDegrees * 0.01745329f;
            float cosAngle = (float)System.Math.Cos(angleFactor);           //bottom
            float sinAngle = (float)System.Math.Sin(angleFactor);           //top

            return new Vector3(0, sinAngle, cosAngle);
        }

        public static int GenerateIndividualMoveNumber()
        {
            return GenerateIndividualMoveNumberShort();
        }

        static int generate_individual_move_number = 0;

        public static ushort GenerateIndividualMoveNumberShort()
        {
            generate_individual_move_number++;

            // After the first call, values run 1..32000 and then wrap back to 1, so the result
            // always fits a ushort.
            if (generate_individual_move_number > 32000) generate_individual_move_number = 1;

            return (ushort)generate_individual_move_number;
        }

        public static void ResetIndividualMoveNumberForLevelStart()
        {
            generate_individual_move_number = 0;
        }
    }
}
