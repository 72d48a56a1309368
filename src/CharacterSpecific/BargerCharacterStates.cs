/*
 * Eight internal Barger character states, from WalkAndStance at 0 to Punch at 7.
 */
namespace SkinningSample.CharacterSpecific
{
    enum BargerCharacterStates
    {
        WalkAndStance,
        KnockBack,
        KnockDown,
        Grabbed,
        Grounded,
        GetUp,
        KnockedDead,
        Punch
    }
}
