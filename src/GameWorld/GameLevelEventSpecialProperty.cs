/*
 * Two level event properties: NoFlagsSet is 0 and IsBystander is 1.
 */
namespace SkinningSample.GameWorld
{
    public enum GameLevelEventSpecialProperty
    {
        NoFlagsSet,
        IsBystander
    }
}
