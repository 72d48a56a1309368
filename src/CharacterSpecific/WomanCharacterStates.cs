/*
 * Eleven internal Woman character states, from WalkAndStance at 0 to Slap at 10, including two
 * turning-kick entries.
 */
namespace SkinningSample.CharacterSpecific
{
    enum WomanCharacterStates
    {
        WalkAndStance,
        KnockBack,
        KnockDown,
        Grabbed,
        Grounded,
        GetUp,
        KnockedDead,
        BackFlip,
        TurningKickAttack,
        TurningKickAttack2,
        Slap
    }
}
