/*
 * Level event ending types: Notset is 0, followed by Good, Evil and Sleazy.
 */
namespace SkinningSample.GameWorld
{
    public enum GameLevelEventEndingType
    {
        Notset,
        Good,
        Evil,
        Sleazy
    }
}
