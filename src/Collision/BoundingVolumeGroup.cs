using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkinningSample.Collision
{
    /// <summary>
    /// A group of bounding volumes that is tested as one.  An optional 
    /// All Encompassing Volume (AEV) is tested first for a rough collision
    /// before trying all the combinations of the group.
    /// </summary>
    public class BoundingVolumeGroup : BoundingVolume
    {
        //The LinkedList allows us to build up a collection to add objects.
        LinkedList<BoundingVolume> buildVolumesGroup;

        //but once the linked-list is finished, we change it to an array.
        BoundingVolume[] boundingVolumes;


        private BoundingVolume allEncompassingVolume;

        public int NumberOfBoundingVolume
        {
            get
            {
                // Is 0 until the group is finished building.
                return (null == this.boundingVolumes) ? (0) : (this.boundingVolumes.Length);
            }
        }


        public BoundingVolumeGroup()
            : base(BoundingVolumeType.BoundingVolumeGroup)
        {
            this.buildVolumesGroup = null;
            boundingVolumes = null;
            this.allEncompassingVolume = null;
        }


        public BoundingVolumeGroup(BoundingVolumeGroup group)
            : base(BoundingVolumeType.BoundingVolumeGroup)
        {
            this.buildVolumesGroup = null;
            boundingVolumes = null;
            this.allEncompassingVolume = null;

            //Now we copy the previous setup, and use the CreateCopy() method to 
            //copy all sub volumes, which is less code than trying to code the whole copying
            //ourselves.
            if (null != group.boundingVolumes)
            {
                //Copy all the Bounding Volumes in the group.  CreateCopy() creates copies from
                //the default constructor, so it automaticaly supports aggregation, or even
                //groups within groups, in theory!
                this.boundingVolumes = new BoundingVolume[group.boundingVolumes.Length];
                for (int i = 0; i < group.boundingVolumes.Length; i++)
                {
                    // Sub volumes are copied through CreateCopy so groups nested inside groups are
                    // copied deeply too.
                    this.boundingVolumes[i] = group.boundingVolumes[i].CreateCopy();
                }
            }

            if (null != group.allEncompassingVolume)
            {
                this.allEncompassingVolume = group.allEncompassingVolume.CreateCopy();
            }
        }
        

        /// <summary>
        /// A volume added after the group is finished starts a new list, and the next finish
        /// replaces the whole array with only the new volumes.
        /// </summary>
        public void BuildGroup_AddBoundingVolumeToGroup(BoundingVolume bv)
        {
            //You can only call the method while in the 'building' state (setup state)
            if (null == buildVolumesGroup)
            {//First time adding, so setup the linked list first.
                buildVolumesGroup = new LinkedList<BoundingVolume>();
            }

            buildVolumesGroup.AddLast(bv);
        }
        

        public void BuildGroup_FinishBuildingGroup()
        {
            if (null != buildVolumesGroup)
            {
                int num = buildVolumesGroup.Count;
                if (num > 0)
                {
                    boundingVolumes = new BoundingVolume[num];

                        //set aside memory using the buildVolumesGroup info gives for how many should be in the group.


                        //from each link up.
                    int bvIndex = 0;
                    foreach (BoundingVolume bv in buildVolumesGroup)
                    {
                        boundingVolumes[bvIndex] = bv;
                        bvIndex++;
                    }
                }
                else
                {//no link so far in the group
                    // An empty group breaks into an attached debugger; the array stays null.
                    System.Diagnostics.Debugger.Break();
                }

                //Clean-up, delete the memory for the building method.
                buildVolumesGroup.Clear();

                //Remove memory for the buildVolumes Group (only for building)
                buildVolumesGroup = null;
            }
        }


        public BoundingVolumeGroup CreateCopyBoundingVolumeGroup()
        {
            BoundingVolumeGroup copy = new BoundingVolumeGroup(this);
            return copy;
        }



        public override BoundingVolume CreateCopy()
        {
            return this.CreateCopyBoundingVolumeGroup();
        }


        public override bool IsColliding(BoundingVolume volume)
        {

            bool colliding = false;

            // Matches exact types only. Subclasses of these types and other volume types return
            // false.
            Type bvType = volume.GetType();

            if (bvType == typeof(BVSphere))
            {
                colliding = this.IsColliding(volume as BVSphere);
            }
            else if (bvType == typeof(BVCapsule))
            {
                colliding = this.IsColliding(volume as BVCapsule);
            }
            else if (bvType == typeof(BoundingVolumeGroup))
            {//For groups within groups, if we need that.
                colliding = this.IsColliding(volume as BoundingVolumeGroup);
            }

            return colliding;
        }


        public bool IsColliding(BVCapsule cap)
        {
            if (null == cap)
            {
                return false;
            }

            // A miss against the all-encompassing volume skips every member test. It is never set
            // in the shown code except by copying, so this test usually does not run.
            if(null  != this.allEncompassingVolume)
            {//we use an all-encompassing volume to help speed things up.
                if (!this.allEncompassingVolume.IsColliding(cap))
                {
                    return false;
                }
            }

            if (null == boundingVolumes)
            {
                return false;
            }

            foreach (BoundingVolume bv in boundingVolumes)
            {
                if (cap.IsColliding(bv))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsColliding(BVSphere sphere)
        {
            if (null == sphere)
            {
                return false;
            }

            if (null != this.allEncompassingVolume)
            {//we use an all-encompassing volume to help speed things up.
                if (!this.allEncompassingVolume.IsColliding(sphere))
                {
                    return false;
                }
            }

            if (null == boundingVolumes)
            {
                return false;
            }

            foreach (BoundingVolume bv in boundingVolumes)
            {
                if (sphere.IsColliding(bv))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsColliding(BoundingVolumeGroup testAgainstGroup)
        {
            //There is no bounding-volume group, so we cannot do an intersection for the two
            if (null == testAgainstGroup) 
            {
                return false;
            }


            //All the Encompassing Volume is tested first, for fast rough collisions.
            if (null != this.allEncompassingVolume && null != testAgainstGroup.allEncompassingVolume)
            {
                if (!allEncompassingVolume.IsColliding(testAgainstGroup.allEncompassingVolume))
                {
                    return false;
                }
            }


            if ((null == boundingVolumes) || (null == testAgainstGroup.boundingVolumes))
            {//One of the groups has no bounding-volumes, so we cannot do an intersection for the two
                return false;
            }

            //Test all the bounding-volumes inside the group against all the bounding-volumes in the 
            //other group, if one collides with the other, it is a sucess and we return true.
            foreach (BoundingVolume bv1 in this.boundingVolumes)
            {
                foreach (BoundingVolume bv2 in testAgainstGroup.boundingVolumes)
                {
                    if (bv1.IsColliding(bv2))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsColliding(BoundingVolumeGroup testAgainstGroup, ref Vector3 collisionPoint)
        {
            //There is no bounding-volume group, so we cannot do an intersection for the two
            if (null == testAgainstGroup)
            {
                return false;
            }


            //All the Encompassing Volume is tested first, for fast rough collisions.
            if (null != this.allEncompassingVolume && null != testAgainstGroup.allEncompassingVolume)
            {
                if (!allEncompassingVolume.IsColliding(testAgainstGroup.allEncompassingVolume))
                {
                    return false;
                }
            }


            if ((null == boundingVolumes) || (null == testAgainstGroup.boundingVolumes))
            {//One of the groups has no bounding-volumes, so we cannot do an intersection for the two
                return false;
            }

            //Test all the bounding-volumes inside the group against all the bounding-volumes in the 
            //other group, if one collides with the other, it is a sucess and we return true.
            foreach (BoundingVolume bv1 in this.boundingVolumes)
            {
                foreach (BoundingVolume bv2 in testAgainstGroup.boundingVolumes)
                {
                    if (bv1.IsColliding(bv2))
                    {
                        //Resolving the collision returns a rough collision point that we can use
                        //for hit connections.
                        GetIntersectionBetweenBoundingVolumesRough(bv2, bv1, ref collisionPoint);
                        return true;
                    }
                }
            }
            return false;
            
        }

        /// <summary>
        /// Any pair other than sphere or capsule leaves collisionPoint unchanged.
        /// </summary>
        private void GetIntersectionBetweenBoundingVolumesRough(BoundingVolume vol1, BoundingVolume vol2, ref Vector3 collisionPoint)
        {
            //Test bounding volumes for sphere
            BVSphere bvSphere1 = (vol1 as BVSphere);
            BVSphere bvSphere2 = (vol2 as BVSphere);

            //test bounding volume for capsule
            BVCapsule bvCapsule1 = (vol1 as BVCapsule);
            BVCapsule bvCapsule2 = (vol2 as BVCapsule);

            
            //1 is sphere, 2 is capsule, 0 is null
            int typeIDket = 0;
            int typeID2 = 0;

            if (null != bvSphere1)                          
            {
                typeIDket = 1;
            }
            else if (null != bvCapsule1)
            {
                typeIDket = 2;
            }

            if (null != bvSphere2)
            {
                typeID2 = 1;
            }
            else if (null != bvCapsule2)
            {
                typeID2 = 2;
            }

            


            if ((1 == typeIDket) && (2 == typeID2))
            {
                this.GetIntersection_Rough(bvSphere1, bvCapsule2, ref collisionPoint);
            }
            else if ((2 == typeIDket) && (1 == typeID2))
            {
                this.GetIntersection_Rough(bvSphere2, bvCapsule1, ref collisionPoint);
            }
            else if ((1 == typeIDket) && (1 == typeID2))
            {
                this.GetIntersection_Rough(bvSphere1, bvSphere2, ref collisionPoint);
            }
            else if ((2 == typeIDket) && (2 == typeID2))
            {
                this.GetIntersection_Rough(bvCapsule1, bvCapsule2, ref collisionPoint);
            }
        }





        //Resolve the actual collisions, and return a rough point
        //where the collision occurs, by taking the central point between the
        //centres of the two volumes involved in the collision.
        private void GetIntersection_Rough(BVSphere sph1, BVSphere sph2, ref Vector3 collisionPoint)
        {
            // The point is the midpoint of the two centres, not the true contact point. Example:
            // centres (0,0,0) and (2,0,0) give (1,0,0).
            collisionPoint = (sph1.boundingSphere.Center + sph2.boundingSphere.Center) * 0.5f;
        }

        private void GetIntersection_Rough(BVCapsule cap1, BVCapsule cap2, ref Vector3 collisionPoint)
        {
            collisionPoint = (cap1.capsule.GetMidPoint() +  cap2.capsule.GetMidPoint()) * 0.5f;
        }

        private void GetIntersection_Rough(BVSphere sph, BVCapsule cap, ref Vector3 collisionPoint)
        {
            collisionPoint = (sph.boundingSphere.Center + cap.capsule.GetMidPoint()) * 0.5f;
        }


        public override void TransformTo(Matrix worldTransform, BoundingVolume destinationVolumeGroup)
        {
            BoundingVolumeGroup bvg = (destinationVolumeGroup as BoundingVolumeGroup);
            if (null != bvg) 
            {
                this.TransformBoundingVolumeGroupTo(ref worldTransform, bvg);
            }
        }

        public override void TransformTo(ref Matrix worldTransform, BoundingVolume destinationVolumeGroup)
        {
            BoundingVolumeGroup bvg = (destinationVolumeGroup as BoundingVolumeGroup);
            if (null != bvg)
            {
                this.TransformBoundingVolumeGroupTo(ref worldTransform, bvg);
            }
        }

        /// <summary>
        /// Transforms member by member into a destination of the same shape, as from CreateCopy.
        /// Returns false and transforms nothing when either group is empty or the counts differ.
        /// </summary>
        public bool TransformBoundingVolumeGroupTo(ref Matrix worldTransform, BoundingVolumeGroup transformDest)
        {
            if ((null == this.boundingVolumes) || (null == transformDest.boundingVolumes))
            {
                return false;
            }

            if (this.boundingVolumes.Length != transformDest.boundingVolumes.Length)
            {
                return false;
            }

            int num = this.boundingVolumes.Length;
            for (int i = 0; i < num; i++)
            {
                this.boundingVolumes[i].TransformTo(ref worldTransform, transformDest.boundingVolumes[i]);
            }

            return true;
        }

        

        public override void Debug_Draw(Matrix worldTransform)
        {
            if (null == boundingVolumes)
            {
                return;
            }

            foreach (BoundingVolume bv in boundingVolumes)
            {
                bv.Debug_Draw(worldTransform);
            }
        }

        public override void Debug_Draw(Color bvColour)
        {
            if (null == boundingVolumes)
            {
                return;
            }

            foreach (BoundingVolume bv in boundingVolumes)
            {
                bv.Debug_Draw(bvColour);
            }
        }
    }
}
