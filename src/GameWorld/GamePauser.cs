/*
 * Who paused the game: NotSet is 0, player one 1 and player two 2.
 */
namespace SkinningSample.GameWorld
{
    public enum GamePauser
    {
        NotSet,
        PausedBy_PlayerOne,
        PausedBy_PlayerTwo
    }
}
