/// <summary>
/// Animated model identifiers in the global namespace, from NotSet at 0 to RobotEndGameBoss at 7.
/// </summary>
public enum AnimModelID
{
    NotSet,
    TestDummy,
    Robot,
    LeroyWaistcoat,
    Woman,
    Thrower,
    Barger,
    RobotEndGameBoss
}
