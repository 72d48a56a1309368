/*
 * Two player numbers: PlayerOne is 0 and PlayerTwo is 1.
 */
namespace SkinningSample.GameWorld
{
    public enum PlayerNumber
    {
        PlayerOne,
        PlayerTwo
    }
}
