/*
 * Seven internal Robot Mayor states, from WalkAndStance at 0 to TurningFlame at 6.
 */
namespace SkinningSample.CharacterSpecific
{
    enum RobotMayorCharacterStates
    {
        WalkAndStance,
        RunningStomp,
        Jump,
        FootStompShort,
        Die,
        Roar,
        TurningFlame
    }
}
