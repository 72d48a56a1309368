/*
 * Bounding volume kinds: Sphere is 0, Capsule 1 and BoundingVolumeGroup 2.
 */
namespace SkinningSample.Collision
{
    public enum BoundingVolumeType
    {
        Sphere,
        Capsule,
        BoundingVolumeGroup
    }

}
