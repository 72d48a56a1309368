/*
 * Wraps a capsule primitive as a bounding volume that can test against spheres, other capsules and
 * volume groups. It can also write its transformed shape into another capsule volume.
 * IsColliding(BoundingVolume) picks the typed overload from the runtime type, and groups are
 * handed back to the group's own test. Copies are rebuilt from the two end points and the radius.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EddsXNAPatternsV2.CollisionPrimitives;


namespace SkinningSample.Collision
{
    /// <summary>
    /// Class used to store the capsule bounding volume
    /// </summary>
    public class BVCapsule : BoundingVolume
    {
        public Capsule capsule;



        /// <summary>
        /// constructor
        /// </summary>

        public BVCapsule() : base(BoundingVolumeType.Capsule)
        {
            capsule = new Capsule();
        }

        public BVCapsule(Capsule cap)
            : base(BoundingVolumeType.Capsule)
        {
            capsule = cap;
        }

        public BVCapsule(Vector3 p1, Vector3 p2, float radius)
            : base(BoundingVolumeType.Capsule)
        {
            capsule = new Capsule(p1, p2, radius);
        }

        /// <summary>
        /// Rebuilds the capsule in place so an existing instance can be reused, and also resets the
        /// volume type to Capsule.
        /// </summary>
        public void Initialise(Vector3 p1, Vector3 p2, float radius)
        {
            volumeType = BoundingVolumeType.Capsule;

            capsule = new Capsule(p1, p2, radius);
        }


        //* ****************************** *//
        //* ****************************** *//

        public override bool IsColliding(BoundingVolume volume)
        {
            bool isTouching = false;


            // This is an exact type comparison. A subclass of these types, or any other volume
            // type, matches no branch and is reported as not colliding.
            System.Type type = volume.GetType();

            if (type == typeof(BVSphere))
            {
                isTouching = IsColliding(volume as BVSphere);
            }
            else if (type == typeof(BVCapsule))
            {
                isTouching = IsColliding(volume as BVCapsule);
            }
            else if (type == typeof(BoundingVolumeGroup))
            {
                isTouching = IsColliding(volume as BoundingVolumeGroup);
            }

            return isTouching;
        }



        public bool IsColliding(BVCapsule cap)
        {
        

            bool touching = 

                capsule.Intersects(ref cap.capsule);
            


            return touching;
        }

        public bool IsColliding(BVSphere sphere)
        {
            bool ret = capsule.Intersects(sphere.boundingSphere);

            return ret;
        }

        public bool IsColliding(BoundingVolumeGroup bvGroup)
        {
            // The group is tested against this capsule.
            bool ret = bvGroup.IsColliding(this);

            return ret;
        }

        public override void TransformTo(Matrix worldTransform, BoundingVolume destinationCapsule)
        {
            // A destination that is not a BVCapsule is left untouched.
            BVCapsule dest = destinationCapsule as BVCapsule;

            if (dest != null)
            {
                TransformCapsuleTo(ref worldTransform, dest);
            }
            else
            {
                return;
            }
        }

        public override void TransformTo(ref Matrix worldTransform, BoundingVolume destinationCapsule)
        {
            BVCapsule dest = destinationCapsule as BVCapsule;

            if (dest != null)
            {
                TransformCapsuleTo(ref worldTransform, dest);
            }
            else
            {
                return;
            }
        }




        public void TransformCapsuleTo(ref Matrix worldTransform, BVCapsule volume)
        {
            // The source capsule is not changed; the transformed result replaces the destination's
            // capsule field.
            volume.capsule = capsule.TransformPosition(ref worldTransform);
        }
        public void TransformCapsuleTo(Matrix worldTransform, BVCapsule volume)
        {
            volume.capsule = capsule.TransformPosition(ref worldTransform);
        }




        public Vector3 GetHigherSpherePoint()
        {
            // Compares Y only. On equal heights this method and GetLowerSpherePoint both return
            // PointA.
            bool pointA = capsule.PointA.Y >= capsule.PointB.Y;

            if (pointA) return capsule.PointA;
            return capsule.PointB;
        }

        public Vector3 GetLowerSpherePoint()
        {
            bool pointA = capsule.PointA.Y <= capsule.PointB.Y;

            if (pointA) return capsule.PointA;
            return capsule.PointB;
        }

        public BVCapsule CreateCopyBVCapsule()
        {
            // The copy is built through the constructor from the end points and radius, which
            // creates a new Capsule for it.
            BVCapsule ret = new BVCapsule(capsule.PointA, capsule.PointB, capsule.Radius);

            return ret;
        }

        public override BoundingVolume CreateCopy()
        {
            return CreateCopyBVCapsule();
        }

        public override void Debug_Draw(Matrix worldTransform)
        {
            capsule.TransformPosition(worldTransform);


        }

        public override void Debug_Draw(Color bvColour)
        {
        }
    }
}
