/*  BVSphere.cs
 *  Burning Fist
 * 
 *  Bounding Volume for representing Point Collision Radii and Hit Radii.
 * 
 *  Also holds bounding volume logic for both above cases.
 */

using System;
using System.Linq;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace SkinningSample.Collision
{
    /// <summary>
    /// Static helper for building axis-aligned boxes from point sets.
    /// </summary>
    static public class BoundingVolumeHelpers
    {
        // creates a box enclosing all the points specified
        // just using the max and min of the point coordinates
        public static BoundingBox CreateFromPoints(Vector3[] points)
        {
            // A null array returns the default BoundingBox, whose Min and Max are both zero
            // vectors.
            if (points == null)
                return new BoundingBox();

            // create temporary min and max vectors
            Vector3 tempMin = new Vector3(float.MaxValue);
            // Starting Min at float.MaxValue and Max at float.MinValue lets the first point
            // replace both. An empty array leaves them unchanged, so the box comes back with Min
            // at float.MaxValue and Max at float.MinValue.
            Vector3 tempMax = new Vector3(float.MinValue);

            for (int i = 0; i < points.Length; i++)
            {
                Vector3 pointWorldPos = points[i];
                // Min and Max work per component. For example, points (1,5,2) and (3,0,4) give Min
                // (1,0,2) and Max (3,5,4), even though neither corner is one of the input points.
                Vector3.Min(ref tempMin, ref pointWorldPos, out tempMin);
                Vector3.Max(ref tempMax, ref pointWorldPos, out tempMax);
            }

            // return generated bounding box
            return new BoundingBox(tempMin, tempMax);
        }
    }

    /// <summary>
    /// Sphere-shaped bounding volume that wraps an XNA BoundingSphere and tests it against spheres,
    /// capsules and groups.
    /// </summary>
    public class BVSphere : BoundingVolume
    {

        // the spheres for hit, collision
        public BoundingSphere boundingSphere;

        public BVSphere() : base(BoundingVolumeType.Sphere)
        {
            boundingSphere = new BoundingSphere();
        }

        public BVSphere(Vector3 centre, float radius) : base(BoundingVolumeType.Sphere)
        {
            boundingSphere = new BoundingSphere(centre, radius);
        }

        public void Initialise(Vector3 centre, float radius)
        {
            volumeType = BoundingVolumeType.Sphere;
            boundingSphere = new BoundingSphere(centre, radius);
        }

        /// <summary>
        /// Dispatches on the exact runtime type of the argument to the typed overloads below. Any
        /// other type, including a subclass of these three, falls through and returns false.
        /// </summary>
        public override bool IsColliding(BoundingVolume volume)
        {
            bool res = false;

            System.Type t = volume.GetType();


            // typeof equality matches the exact class only, not derived classes, which is why
            // subclasses fall through.
            if (t == typeof(BVSphere))
            {
                res = IsColliding(volume as BVSphere);
            }

            else if (t == typeof(BVCapsule))
            {
                res = IsColliding(volume as BVCapsule);
            }

            else if (t == typeof(BoundingVolumeGroup))
            {
                res = IsColliding(volume as BoundingVolumeGroup);
            }

            return (res);
        }

        public bool IsColliding(BVSphere sphere)
        {
            return boundingSphere.Intersects(sphere.boundingSphere);
        }

        public bool IsColliding(BVCapsule capsule)
        {
           return  capsule.capsule.Intersects(boundingSphere);
        }

        public bool IsColliding(BoundingVolumeGroup bvGroup)
        {
            // Delegates to the group, passing this sphere, so the group decides how its members
            // are tested.
            return bvGroup.IsColliding(this);
        }

        /// <summary>
        /// Stands in a sphere for the capsule, centred on PointA with the capsule's radius, and
        /// lifts it to this sphere's height. Only XZ distance and the two radii then decide the
        /// result. For example, this sphere at (0,5,0) with radius 1 and PointA at (1.5,0,0) with
        /// radius 1 moves PointA to (1.5,5,0); the distance 1.5 is under the radius sum 2, so they
        /// collide.
        /// </summary>
        public bool IsColliding_Hack_CapsuleAndSphereProjectedOntoXZPlane(BVCapsule capsule)
        {
            Vector3 pointA = capsule.capsule.PointA;
            pointA.Y = boundingSphere.Center.Y; // Capsule is projected onto Sphere's y axis

            BoundingSphere sphereFromCapsuleHack = new BoundingSphere(pointA, capsule.capsule.Radius);

            return boundingSphere.Intersects(sphereFromCapsuleHack);
            
        }


        /// <summary>
        /// Moves only the centre through worldTransform and copies the radius unchanged, so any
        /// scale in the matrix does not resize the sphere. If the destination is not a BVSphere,
        /// nothing is written.
        /// </summary>
        public override void TransformTo(Matrix worldTransform, BoundingVolume destinationSphere)
        {
            BVSphere destSphere = destinationSphere as BVSphere;

            if (destSphere != null)
            {
                Vector3.Transform(ref boundingSphere.Center, ref worldTransform, out destSphere.boundingSphere.Center);

                destSphere.boundingSphere.Radius = boundingSphere.Radius;
            }
        }



        /// <summary>
        /// Same as the overload above, but takes the matrix by ref so it is not copied on the call.
        /// </summary>
        public override void TransformTo(ref Matrix worldTransform, BoundingVolume destinationSphere)
        {
            BVSphere destSphere = destinationSphere as BVSphere;

            if (destSphere != null)
            {
                Vector3.Transform(ref boundingSphere.Center, ref worldTransform, out destSphere.boundingSphere.Center);

                destSphere.boundingSphere.Radius = boundingSphere.Radius;
            }
        }
        

        /// <summary>
        /// Unlike TransformTo there is no type check here, so the target must be a non-null
        /// BVSphere.
        /// </summary>
        public void TransformSphereTo(Matrix worldTransform, BVSphere sphere)
        {
            Vector3.Transform(ref boundingSphere.Center, ref worldTransform, out sphere.boundingSphere.Center);
            sphere.boundingSphere.Radius = boundingSphere.Radius;
        }

        public void TransformSphereTo(ref Matrix worldTransform, BVSphere sphere)
        {
            Vector3.Transform(ref boundingSphere.Center, ref worldTransform, out sphere.boundingSphere.Center);
            sphere.boundingSphere.Radius = boundingSphere.Radius;
        }

        

        public BVSphere CreateCopyBVSphere()
        {
            // BoundingSphere is a struct, so the copy holds its own centre and radius, and later
            // changes to either sphere do not affect the other.
            BVSphere sphereCopy = new BVSphere(boundingSphere.Center, boundingSphere.Radius);

            return sphereCopy;
        }

        public override BoundingVolume CreateCopy()
        {
            return CreateCopyBVSphere();
        }

        ///DEBUG DRAWING///////////////////


        public override void Debug_Draw(Matrix worldTransform)
        {
            Vector3 vpos = Vector3.Transform( boundingSphere.Center, worldTransform);
        }

        public override void Debug_Draw(Color bvColour)
        {
        }

    }
}
