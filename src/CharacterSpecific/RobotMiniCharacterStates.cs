/*
 * Three internal Robot Mini states: WalkAndStance, Explode and Roar.
 */
namespace SkinningSample.CharacterSpecific
{
    enum RobotMiniCharacterStates
    {
        WalkAndStance,
        Explode,
        Roar
    }
}
