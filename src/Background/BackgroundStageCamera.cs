/*
 * Keeps a side-on camera placed at (track position, height, distance) and pitched about the world
 * X axis, and builds its view, projection and view-projection matrices plus a cached
 * BoundingFrustum. The constructor runs DefaultStartPos, which sets the standard values, builds
 * the projection and creates the frustum. After that, Slide, ResetForLevelStart and the property
 * setters change fields, and UpdateCamera rebuilds the axes and refreshes the frustum. Only
 * CalculateProjectionMatrix rebuilds the projection, so setting CameraFoV alone does not change
 * it. The other methods clamp or test points against the frustum's side planes and the play area's
 * Z range 0 to 4, or map between the play area and the visible strip using fixed widths.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EddsXNAPatternsV2;

/* ////////////////////////////////////////////////
 *  Background Stage Camera
 * 
 * ////////////////////////////////////////////////
 */

namespace SkinningSample.Background
{
    public class BackgroundStageCamera
    {
        float height;
        float downwards_angle_degrees;
        float position_along;
        float distance;

        float fov;

        Axes3D axes;

        Matrix projectionMat;
        /// <summary>
        /// Same field of view and aspect as projectionMat but with a far plane of 11, giving the
        /// short frustum returned by GetViewProjectionMatrixForLightMapGeneration.
        /// </summary>
        Matrix projectionMatVeryShallowForLightMap;

        /// <summary>
        /// Created in DefaultStartPos and afterwards only re-pointed by UpdateFrustumPosiition, so
        /// the restriction methods see the pose from the last UpdateCamera or DefaultStartPos.
        /// </summary>
        BoundingFrustum boundingFrustum;

        #region Properties

        /// <summary>
        /// Setters only store the value; call UpdateCamera to move the axes and frustum.
        /// </summary>
        public float CameraAngleDownwards { get { return downwards_angle_degrees; } set { downwards_angle_degrees = value; } }
        public float CameraDistance { get { return distance; } set { distance = value; } }
        public float CameraHeight { get { return height; } set { height = value; } }
        public float CameraFoV { get { return fov; } set { fov = value; } }

        public float CameraTrackPosition { get { return position_along; } set { position_along = value; } }

        #endregion Properties

        public BackgroundStageCamera()
        {
            //All these also get set in DefaultStartPos call
            height = 0.0f;
            downwards_angle_degrees = 0.0f;
            position_along = 0.0f;

            distance = 0.0f;
            fov = 0.0f;

            axes = new Axes3D();
            projectionMat = Matrix.Identity;
            projectionMatVeryShallowForLightMap = Matrix.Identity;

            // Must come after axes is allocated, because DefaultStartPos positions it and then
            // creates boundingFrustum, which UpdateCamera needs.
            DefaultStartPos();
        }

        public void DefaultStartPos()
        {
            height = 3.0f;
            downwards_angle_degrees = -15.0f;
            position_along = 0.0f;

            distance = 9.0f;
            fov = 35.0f;

            axes.Reset();
            axes.SetPosition(position_along, height, distance);
            axes.RotateAroundWorldXAxis(MathHelper.ToRadians(downwards_angle_degrees));

            CalculateProjectionMatrix();


            Debug_ExploreCameraSettingsHelper();


            boundingFrustum = new BoundingFrustum(GetViewProjectionMatrix());
        }

        internal void ResetForLevelStart(float pos_along)
        {
            CameraTrackPosition = pos_along;
            UpdateCamera();
        }

        public void UpdateCamera()
        {
            // The rotation is rebuilt from the angle each time, so repeated updates do not
            // accumulate pitch.
            Matrix mat = Matrix.CreateRotationX(MathHelper.ToRadians(this.downwards_angle_degrees));
            axes.SetRotation(ref mat);
            axes.SetPosition(this.position_along, this.height, this.distance);

            // Keeps the cached frustum in step with the new pose for the restriction methods.
            UpdateFrustumPosiition();
        }

        #region Camera Stuff

        private void CalculateProjectionMatrix()
        {
            // The 16:9 aspect matches the 1280 by 720 mapping in UnProjectPositionIntoScreenSpace.
            float aspectRatio = 16.0f / 9.0f;
            projectionMat = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(fov), aspectRatio, 1.0f, 500.0f);
            projectionMatVeryShallowForLightMap = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(fov), aspectRatio, 1.0f, 11.0f);
        }

        public void GetCameraAxesMatrix(out Matrix axes_mat)
        {
            axes_mat = Matrix.Identity;
            axes.GetAxes(out axes_mat);
        }

        public Matrix GetViewMatrix()
        {
            return axes.GetViewMatrixFromAxes();
        }
        public Matrix GetProjectionMatrix()
        {
            return projectionMat;
        }

        public Matrix GetViewProjectionMatrix()
        {
            Matrix View = axes.GetViewMatrixFromAxes();

            Matrix ViewProj;
            // XNA uses row vectors, so View times Projection takes a world point to view space and
            // then to clip space.
            Matrix.Multiply(ref View, ref projectionMat, out ViewProj);

            return ViewProj;
        }

        public Matrix GetViewProjectionMatrixForLightMapGeneration()
        {
            Matrix View = axes.GetViewMatrixFromAxes();

            Matrix ViewProj;
            Matrix.Multiply(ref View, ref projectionMatVeryShallowForLightMap, out ViewProj);

            return ViewProj;
        }

        public void Slide(float moveAlong)
        {
            // A positive value moves along +X, and the frustum follows at once through
            // UpdateCamera.
            position_along += moveAlong;

            UpdateCamera();
        }

        #endregion Camera Stuff

        #region Play Area Stuff

        public Vector2 GetNearFrustumPoints()
        {
            return Vector2.Zero;
        }

        public void GetLeftAndRightFrustumPlanes()
        {

        }

        internal float GetProportionAcrossScreen(Vector3 worldPos)
        {
            float xScreenPos = 0.0f;

            float distFromCamX = (worldPos.X - CameraTrackPosition);
            float test = GeneralMathsHelpers.MapTo(-5.0f, +5.0f, 0.0f, 1.0f, distFromCamX);

            return xScreenPos;
        }

        #endregion Play Area Stuff

        #region Debug Helper Functions

        /// <summary>
        /// Builds a fresh frustum from the current fields without touching the camera's own axes or
        /// cached frustum, so it reflects field changes that UpdateCamera has not yet applied.
        /// </summary>
        public BoundingFrustum BackgroundPlayAreaHelper_GetFrustum()
        {
            Axes3D axes = new Axes3D();
            axes.SetPosition(this.position_along, this.height, this.distance);
            axes.RotateAroundWorldXAxis(MathHelper.ToRadians(downwards_angle_degrees));

            Matrix View = axes.GetViewMatrixFromAxes();

            Matrix ViewProj;
            Matrix.Multiply(ref View, ref projectionMat, out ViewProj);            
            
            BoundingFrustum frustum = new BoundingFrustum(ViewProj);
            return frustum;
        }

        public Vector2 UnProjectPositionIntoScreenSpace(ref Vector3 pos)
        {
            Matrix viewProj = GetViewProjectionMatrix();

            Vector4 posInScreenSpace;

            Vector4.Transform(ref pos, ref viewProj, out posInScreenSpace);

            //RHW perspective divide - this gives the true screen coords
            float rhw = 1.0f / Math.Abs(posInScreenSpace.W);
            // Maps clip X from -1..1 to 0..1280, and Y flipped to 720..0; after the divide, (0.5,
            // 0.5) becomes (960, 180). Dividing by the absolute W keeps the signs of X and Y for
            // points behind the camera, and W = 0 gives an infinite result.
            posInScreenSpace.X = (posInScreenSpace.X * 640 * rhw) + 640;
            posInScreenSpace.Y = (posInScreenSpace.Y * -360 * rhw) + 360;


            return new Vector2(posInScreenSpace.X, posInScreenSpace.Y);
        }

        private void UpdateFrustumPosiition()
        {
            Matrix viewProj = GetViewProjectionMatrix();
            boundingFrustum.Matrix = viewProj;
        }


        private void Debug_WriteOutFrustumSidesAndWalkAreaIntersection()
        {
            // Finds where each side plane crosses the Y = 0 line at depths 0, 4 and 2, then the
            // visible width between the two crossings at each depth.
            float leftframSExtentsAtPlayAreaStart = GetIntersectionOfPlaneAndXLine(boundingFrustum.Left, 0.0f);
            float rightframSExtentsAtPlayAreaStart = GetIntersectionOfPlaneAndXLine(boundingFrustum.Right, 0.0f);


            float leftframSExtentsAtPlayAreaEnd = GetIntersectionOfPlaneAndXLine(boundingFrustum.Left, 4.0f);
            float rightframSExtentsAtPlayAreaEnd = GetIntersectionOfPlaneAndXLine(boundingFrustum.Right, 4.0f);

            float leftframSExtentsAtPlayAreaMid = GetIntersectionOfPlaneAndXLine(boundingFrustum.Left, 2.0f);
            float rightframSExtentsAtPlayAreaMid = GetIntersectionOfPlaneAndXLine(boundingFrustum.Right, 2.0f);


            float frameWidthAtPlayAreaStart = rightframSExtentsAtPlayAreaStart - leftframSExtentsAtPlayAreaStart;
            float frameWidthAtPlayAreaEnd = rightframSExtentsAtPlayAreaEnd - leftframSExtentsAtPlayAreaEnd;
            float frameWidthAtPlayAreaMid = rightframSExtentsAtPlayAreaMid - leftframSExtentsAtPlayAreaMid;
        }

        /// <summary>
        /// Offsets the point outward by border on each side, with Y flattened to 0, and tests it
        /// against the frustum's left and right planes. If it is past one, X is pulled in to sit
        /// border inside that plane at the point's Z, with left checked first. Example: border 0.5,
        /// X -5.0 and a left crossing at -4.9 give X = -4.4. Y and Z are unchanged, and the result
        /// says whether X moved.
        /// </summary>
        public bool RestrictPointToLeftAndRightPlane(ref Vector3 pointToCheckAndModify, float border)
        {
            bool wasRestricted = false;
            float planeYValueLeft, planeYValueRight;

            Vector3 leftPlanePos = pointToCheckAndModify;
            Vector3 rightPlanePos = pointToCheckAndModify;

            leftPlanePos.X -= border;
            rightPlanePos.X += border;

            //So basically only care about distance along z axis
            leftPlanePos.Y = 0.0f;
            rightPlanePos.Y = 0.0f;


            // XNA frustum plane normals face outward, so a positive DotCoordinate means the offset
            // point lies outside that side.
            Plane leftPlane = boundingFrustum.Left;
            leftPlane.DotCoordinate(ref leftPlanePos, out planeYValueLeft);
            boundingFrustum.Right.DotCoordinate(ref rightPlanePos, out planeYValueRight);

            if (planeYValueLeft > 0.0f)
            {
                //LEFT
                pointToCheckAndModify.X = GetIntersectionOfPlaneAndXLine(boundingFrustum.Left, pointToCheckAndModify.Z) + border;
                wasRestricted = true;
            }
            else if (planeYValueRight > 0.0f)
            {
                //RIGHT
                pointToCheckAndModify.X = GetIntersectionOfPlaneAndXLine(boundingFrustum.Right, pointToCheckAndModify.Z) - border;
                wasRestricted = true;
            }

            //If this is true BackgroundPlayArea should much earlier in the game world update sequence into setting the player movement
            
            return wasRestricted;
        }

        /// <summary>
        /// Clamps Z into 0..PlayAreaWidth (4) and leaves X and Y alone.
        /// </summary>
        public void RestrictPointToPlayAreaZDepth(ref Vector3 pointToCheckAndModify)
        {
            //Z - the play area depth
            if (pointToCheckAndModify.Z < 0.0f)
            {
                pointToCheckAndModify.Z = 0.0f;
            }

            if (pointToCheckAndModify.Z > BackgroundStagesManager.PlayAreaWidth)
            {
                pointToCheckAndModify.Z = BackgroundStagesManager.PlayAreaWidth;
            }
        }

        /// <summary>
        /// Uses the same bounds as RestrictPointToPlayAreaZDepth but only reports; the values 0 and
        /// 4 themselves count as inside.
        /// </summary>
        public bool PointNeedsToBeRestrictedToPlayAreaZDepth(ref Vector3 pointToCheckAndModify)
        {
            //Z - the play area depth
            if (pointToCheckAndModify.Z < 0.0f)
            {
                return true;
            }

            if (pointToCheckAndModify.Z > BackgroundStagesManager.PlayAreaWidth)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns how far Z lies past the nearer edge as a positive number: Z -0.3 gives 0.3, Z
        /// 4.5 gives 0.5, and anything in 0..4 gives 0.
        /// </summary>
        public float PointNeedsToBeRestrictedToPlayAreaZDepth_ByThisMuch(ref Vector3 pointToCheckAndModify)
        {
            //Z - the play area depth  
            if (pointToCheckAndModify.Z < 0.0f)
            {
                return -pointToCheckAndModify.Z;
            }

            if (pointToCheckAndModify.Z > BackgroundStagesManager.PlayAreaWidth)
            {
                return pointToCheckAndModify.Z - BackgroundStagesManager.PlayAreaWidth;
            }

            return 0.0f;
        }

        /// <summary>
        /// Returns the world X where the plane crosses the line Y = 0, Z = xLineDepthInZ, using the
        /// same ray that starts 1000 to the left as in BackgroundPlayArea; with no hit it returns
        /// 0.
        /// </summary>
        public float GetIntersectionOfPlaneAndXLine(Plane plane, float xLineDepthInZ)
        {
            float DistanceToRay = 1000.0f;

            Ray DectectionRay = new Ray(new Vector3(-DistanceToRay, 0.0f, xLineDepthInZ), Vector3.Right);
            float? planeCheck = DectectionRay.Intersects(plane);
            if (planeCheck.HasValue)
            {
                float Interection = planeCheck.Value;
                return Interection - DistanceToRay;
            }
            return 0.0f;
        }




        /// <summary>
        /// Sets the four values that DefaultStartPos uses and rebuilds the projection, but does not
        /// update the axes or frustum.
        /// </summary>
        public void Debug_ExploreCameraSettingsHelper()
        {
            distance = 9.0f;
            downwards_angle_degrees = -15.0f;
            height = 3.0f;
            fov = 35.0f;
            CalculateProjectionMatrix();
        }

        private void DebugGetFrustumMeasurements()
        {
            // Moves the live camera to height 3.6 at track 0, and it keeps that pose after the
            // measurement.
            CameraHeight = 3.6f;
            position_along = 0.0f;

            UpdateCamera();

            Matrix viewProj = GetViewProjectionMatrix();

            BoundingFrustum Frustum = new BoundingFrustum(viewProj);
            // In XNA's GetCorners order, indices 0 to 3 are near-plane corners and 4 to 7 are
            // far-plane corners.
            Vector3[] corners = Frustum.GetCorners();

            Vector3 TopLeft = corners[0];
            Vector3 TopRight = corners[1];
            Vector3 BottomRight = corners[5];
            Vector3 BottomLeft = corners[4];
        }

        /// <summary>
        /// Maps a 0..1 pair to a floor point (Y = 0) in view. Z = zt * 4, the half-width is lerped
        /// from 5.2 at Z 0 to 3.0 at Z 4, and xt spreads X across that width around the track
        /// position. Example: xt 1 and zt 0.5 give half-width 4.1, so X = position + 4.1 and Z = 2.
        /// Each half-width is 0.05 below the one in IsPointWithinCurrentCameraView, so every result
        /// passes that test.
        /// </summary>
        public Vector3 GetPointWithinCurrentCameraView(float xt_0_1, float zt_0_1)
        {
            Vector3 pos = new Vector3();

            xt_0_1 = GeneralMathsHelpers.Clamp0To1(xt_0_1);
            zt_0_1 = GeneralMathsHelpers.Clamp0To1(zt_0_1);

            float xRange_neg1_to_1 = (xt_0_1 - 0.5f) * 2.0f;

            float zDistAt_1 = 3.0f;
            float zDistAt_0 = 5.2f;

            float zDist = MathHelper.Lerp(zDistAt_0, zDistAt_1, zt_0_1);


            pos.X = (zDist * xRange_neg1_to_1) + position_along;
            pos.Y = 0.0f;
            pos.Z = zt_0_1 * 4.0f;


            return pos;
        }

        /// <summary>
        /// Accepts Z in 0..4 and a lateral offset strictly below a half-width lerped from 5.25 at Z
        /// 0 to 3.05 at Z 4; at Z 2 the limit is 4.15. Y is ignored.
        /// </summary>
        public bool IsPointWithinCurrentCameraView(Vector3 pos)
        {
            if ((pos.Z < 0.0f) || (pos.Z > 4.0f))
            {
                return false;
            }
            float maxLateralDist = MathHelper.Lerp(5.25f, 3.05f, pos.Z / 4.0f);
            float posLateralDist = Math.Abs(pos.X - position_along);

            bool YesItIsWithin = (posLateralDist < maxLateralDist);

            return YesItIsWithin;
        }

        /// <summary>
        /// Gets the half-width from GeneralMathsHelpers.MapTo using the same 5.25 and 3.05
        /// endpoints, then places the signed offset within -half..+half through MapToBetween0And1.
        /// Z is not clamped or range-checked here.
        /// </summary>
        public float FindProportionAcrossCurrentCameraView(Vector3 pos)
        {
            float posLateralDist = pos.X - position_along;
            float maxLateralDist = GeneralMathsHelpers.MapTo(0.0f, 4.0f,5.25f, 3.05f, pos.Z);
            float PropAcrossFrustum = GeneralMathsHelpers.MapToBetween0And1(-maxLateralDist, maxLateralDist, posLateralDist);
            return PropAcrossFrustum;
        }

        /// <summary>
        /// playarea_depth is a clamped 0..1 fraction, not metres, and Z = depth * 4. X starts at
        /// the view edge on the side given by the sign and adds the offset, so -1 at depth 0 gives
        /// position - 6.25. An offset of zero lands exactly on the right edge, which
        /// IsPointWithinCurrentCameraView counts as outside.
        /// </summary>
        public Vector3 HACK_GetPointOutideCurrentCameraView(float metres_outside_left_or_right, float playarea_depth)
        {
            Vector3 pos = new Vector3();

            playarea_depth = GeneralMathsHelpers.Clamp0To1(playarea_depth);

            pos.Z = playarea_depth * 4.0f;
            float maxLateralDist = MathHelper.Lerp(5.25f, 3.05f, playarea_depth);

            if (metres_outside_left_or_right < 0.0f)
            {
                pos.X = (position_along - maxLateralDist) + metres_outside_left_or_right;
            }
            else
            {
                pos.X = (position_along + maxLateralDist) + metres_outside_left_or_right;
            }

            return pos;
        }

        #endregion Debug Helper Functions

    }
}
