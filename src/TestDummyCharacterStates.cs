/*
 * Twenty-three internal test dummy states numbered 0 to 22; the trailing comma after the last
 * member is legal C#.
 */
namespace SkinningSample
{
    enum TestDummyCharacterStates
    {
        WalkAndStance,
        Punch,
        PunchPart2,
        PunchPart3,
        PunchPart4,
        Jump,
        Dash,
        SpecialPowerMove,
        KnockBack,
        KnockDown,
        DashingUppercut,
        Grabbing,
        Pickup,
        CoOpJump,
        PunchGroundFromCoOpJump,
        Grabbed,
        Grounded,
        GetUp,
        KnockedDead,
        DropDown,
        AutoControl,
        /// <summary>
        /// The two Debug_ states sit last, at 21 and 22.
        /// </summary>
        Debug_TestAnimationsClip,
        Debug_TestKnockDownAmounts,

    }
}
