/*
 * Six pause and unpause requests, from Pause_WholeGame at 0 to UnPause_Characters_and_WholeGame at
 * 5.
 */
namespace SkinningSample.GameWorld
{
    public enum PauseState
    {
        Pause_WholeGame,
        Pause_Characters,
        UnPause_Characters,
        UnPause_WholeGame,
        Pause_Characters_and_WholeGame,
        UnPause_Characters_and_WholeGame
    }
}
