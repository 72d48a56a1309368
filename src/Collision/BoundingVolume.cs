/*
 * Sets out what every collision volume provides: a test against any other volume, transforming
 * into a destination volume the caller supplies, copying, and debug drawing. The volumeType tag is
 * set once, by the constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkinningSample.Collision
{
    /// <summary>
    /// Base class of all bounding volumes used for collision tests.
    /// </summary>
    public abstract class BoundingVolume
    {
        protected BoundingVolumeType volumeType;


        public BoundingVolume(BoundingVolumeType type)
        {
            volumeType = type;
        }


        public abstract bool IsColliding(BoundingVolume bvolume);

        /// <summary>
        /// The result is written into destinationVolume, not returned as a new object.
        /// </summary>
        public abstract void TransformTo(Matrix worldTransform, BoundingVolume destinationVolume);

        public abstract void TransformTo(ref Matrix worldTransform, BoundingVolume destinationVolume);

        public abstract BoundingVolume CreateCopy();

        public abstract void Debug_Draw(Color bvColour);

        public abstract void Debug_Draw(Matrix worldMat);
    }
}
