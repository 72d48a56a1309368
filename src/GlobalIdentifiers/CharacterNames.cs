/*
 * Twenty character names, from NotSet at 0 to Geoffrey at 19; FireAndIce_Fire, at 16, picks the
 * positive-X fallback direction in FireAndIceSplashApartState.
 */
namespace SkinningSample.GlobalIdentifiers
{
    public enum CharacterNames
    {
        NotSet,
        Ian,
        Zack,
        Leroy,
        Leroy_Kick,
        Leroy_JumpJick,
        Woman_Yelena,
        Woman_Yolanda,
        Thrower,
        Blocker,
        Barger,
        ScareD,
        RobotTinyRunner,
        RobotSmallExploder,
        RobotLev1,
        Zombie,
        FireAndIce_Fire,
        FireAndIce_Ice,
        RobotMayor,
        Geoffrey
    }
}
