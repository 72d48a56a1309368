/*
 * Three internal Robot Micro states: WalkAndStance, Jump and Die.
 */
namespace SkinningSample.CharacterSpecific
{
    enum RobotMicroCharacterStates
    {
        WalkAndStance,
        Jump,
        Die
    }
}
