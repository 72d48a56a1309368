/*
 * Seven internal Zombie states, from WalkAndStance at 0 to GroundAttack at 6.
 */
namespace SkinningSample.CharacterSpecific
{
    enum ZombieCharacterStates
    {
        WalkAndStance,
        KnockBack,
        KnockDown,
        Grounded,
        KnockedDead,
        LurchingAttack,
        GroundAttack
    }
}
