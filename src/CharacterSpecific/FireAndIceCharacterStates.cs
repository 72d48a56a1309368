/*
 * Ten internal elemental character states; Grounded, at 5, is what FireAndIceSplashApartState
 * requests on landing.
 */
namespace SkinningSample.CharacterSpecific
{
    enum FireAndIceCharacterStates
    {
        WalkAndStance,
        KnockBack,
        KnockDown,
        Grabbed,
        Grabbing,
        Grounded,
        GetUp,
        KnockedDead,
        DashingAttack,
        SplashApart
    }
}
