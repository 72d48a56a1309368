/*
 * Ten internal Robot character states, from WalkAndStance at 0 to TurningFlame at 9.
 */
namespace SkinningSample
{
    enum RobotCharacterStates
    {
        WalkAndStance,
        Run,
        Jump,
        FlameThrow,
        FootStompShort,
        FootStompLong,
        Die,
        KnockBack,
        Roar,
        TurningFlame
    }
}
