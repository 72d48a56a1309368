namespace SkinningSample.GameLevelStatesFlow
{
    /// <summary>
    /// Used for updates activated immediately a state changes.
    /// </summary>
    public delegate void GameLevelStateDelegates();
}
