/*
 * Spawn sides: Left is 0 and Right is 1.
 */
namespace SkinningSample.GameWorld
{
    public enum SideSpawnedFrom
    {
        Left,
        Right
    }
}
