/*
 * Holds the depth range and camera slide limits for a background stage's play area, and finds
 * where a camera frustum's left or right plane crosses a line parallel to the world X axis. A
 * stage calls Initialise at level start, which fills the fields with one fixed set of values. The
 * stage then reads the public slide limits, and GetDepthProption converts a depth using the stored
 * depth range. The frustum helpers build a new BoundingFrustum from the given matrix on each call
 * and keep no state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SkinningSample.GameWorld;
using EddsXNAPatternsV2;

/* ////////////////////////////////////////////////
 *  BackgroundPlayArea
 * 
 * ////////////////////////////////////////////////
 */

namespace SkinningSample.Background
{
    public class BackgroundPlayArea
    {
        float PlayArea_Length_StartToEnd;
        float PlayArea_Length_StartPos;
        float PlayArea_Length_EndPos;
        float PlayArea_DepthMin;
        float PlayArea_DepthMax;

        Plane PlayArea_FrontPlane;
        Plane PlayArea_BackPlane;
        Plane PlayArea_LeftPlane;
        Plane PlayArea_RightPlane;

        //Public constraints for the camera sliding
        public float CameraSlideLimits_Length_StartPos;
        public float CameraSlideLimits_Length_StartToEnd;
        public float CameraSlideLimits_HeightMin;
        public float CameraSlideLimits_HeightMax;

        public BackgroundPlayArea()
        {
            PlayArea_Length_StartToEnd = 0.0f;
            PlayArea_Length_StartPos = 0.0f;
            PlayArea_Length_EndPos = 0.0f;
            PlayArea_DepthMin = 0.0f;
            PlayArea_DepthMax = 0.0f;
            PlayArea_FrontPlane = new Plane();
            PlayArea_BackPlane = new Plane();
            PlayArea_LeftPlane = new Plane();
            PlayArea_RightPlane = new Plane();

            CameraSlideLimits_Length_StartPos = 0.0f;
            CameraSlideLimits_Length_StartToEnd = 0.0f;
            CameraSlideLimits_HeightMin = 0.0f;
            CameraSlideLimits_HeightMax = 0.0f;
        }

        /// <summary>
        /// Takes its arguments by value, so the caller's vector is untouched when the shared method
        /// overwrites X through ref.
        /// </summary>
        public Vector3 FindLeftFrustumPlaneIntersection(Matrix viewProjection, Vector3 xAxisLine)
        {
            return FindFrustumPlaneIntersection(true, ref viewProjection, ref xAxisLine);
        }
        public Vector3 FindRightFrustumPlaneIntersection(Matrix viewProjection, Vector3 xAxisLine)
        {
            return FindFrustumPlaneIntersection(false, ref viewProjection, ref xAxisLine);
        }
        /// <summary>
        /// Returns xAxisLine with X replaced by the world X where the chosen side plane crosses the
        /// line through its Y and Z. Because xAxisLine is passed by ref, a direct caller's vector
        /// comes back with X set to -1000.
        /// </summary>
        public Vector3 FindFrustumPlaneIntersection(bool leftPlaneElseRight, ref Matrix viewProjection, ref Vector3 xAxisLine)
        {
            float DistanceToRay = 1000.0f;

            Vector3 InterectionWithPlane = xAxisLine;
            // The ray starts 1000 units left and runs along +X, so a hit at distance t lies at X =
            // t - 1000; a plane crossing at X = -4 gives t = 996.
            xAxisLine.X = -DistanceToRay;
            BoundingFrustum Frustum = new BoundingFrustum(viewProjection);

            Ray DetectionRay = new Ray(xAxisLine, Vector3.Right);
            Plane detectedPlane = leftPlaneElseRight ? Frustum.Left : Frustum.Right;

            float? planeCheck = DetectionRay.Intersects(detectedPlane);
            if (planeCheck.HasValue)
            {
                float Interection = planeCheck.Value;
                InterectionWithPlane.X = Interection - DistanceToRay;
            }
            else
            {
                // With no hit the crossing is reported as X = 0.
                InterectionWithPlane.X = 0.0f;
            }

            return InterectionWithPlane;
        }

        public void CalculateMinimumCameraSlideAlongPositionFromPoint(Matrix viewProjection, Vector3 mustNotGoPastPoint)
        {

        }

        public void CalculatePlayAreaPlanes()
        {

        }

        /// <summary>
        /// The name is held only in a local, so the same DaSlumz values are applied whatever name
        /// is passed.
        /// </summary>
        internal void Initialise(BackgroundName name)
        {
            BackgroundName Name = name;

            Initialise_DaSlumz();
        }

        private void Initialise_DaSlumz()
        {
            PlayArea_Length_StartToEnd = 0.0f;
            PlayArea_Length_StartPos = 0.0f;

            // BackgroundStage passes this start position on at level start.
            CameraSlideLimits_Length_StartPos = 9.0f;
            CameraSlideLimits_Length_StartToEnd = 60.0f;

            PlayArea_DepthMin = 0.0f;
            PlayArea_DepthMax = 4.0f;

            PlayArea_Length_StartToEnd = PlayArea_Length_EndPos - PlayArea_Length_StartPos;

            CameraSlideLimits_Length_StartPos = 9.0f;
        }


        /// <summary>
        /// Passes depth to GeneralMathsHelpers.MapTo with the stored depth range as source and 0..1
        /// as target; before Initialise both ends of that range are 0.
        /// </summary>
        internal float GetDepthProption(float depth)
        {
            return GeneralMathsHelpers.MapTo(PlayArea_DepthMin, PlayArea_DepthMax, 0.0f, 1.0f, depth);
        }
    }
}
