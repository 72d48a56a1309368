/*
 * Move IDs numbered implicitly from NotSet at 0 to Robot_OneFootStamp at 48, so adding a member
 * mid-list changes every later value.
 */
namespace SkinningSample.GlobalIdentifiers
{
    public enum MoveIDs
    {
        NotSet,
        TestDummy_Walk,
        TestDummy_Punch,
        TestDummy_Jump,
        TestDummy_JumpKick,
        TestDummy_Dash,
        TestDummy_Stance,
        TestDummy_LeftJab,
        TestDummy_StomachPunch,
        TestDummy_Uppercut,
        TestDummy_DashingUppercut,
        TestDummy_Grab,
        TestDummy_Headbutt,
        TestDummy_KnockBack,
        TestDummy_KnockDown,
        TestDummy_FlipBackUp,
        TestDummy_SpecialPowerMove,
        TestDummy_Pickup,
        TestDummy_BindPose,
        TestDummy_Swipe,
        TestDummy_Special1,
        TestDummy_WholeAnimation,

        /// <summary>
        /// Ian moves take 22 to 24, after TestDummy_WholeAnimation at 21.
        /// </summary>
        Ian_KnockDown_CollisionAttack,
        Ian_Throw,
        Ian_HeadbuttThrow,



        /// <summary>
        /// At 25, TestDummy_CoOpGroundPunch lies outside the 1 to 21 run of the other TestDummy
        /// moves.
        /// </summary>
        TestDummy_CoOpGroundPunch,

        /// <summary>
        /// Baddie moves run from 26 to 37.
        /// </summary>
        Baddie_JumpKick,
        Baddie_Kick,
        Baddie_Punch,
        Baddie_KnockDown_CollisionAttack,
        Baddie_BackFlipKick,
        Baddie_TurningKick,
        Baddie_Throw,
        Baddie_LowKick,
        Baddie_Barge,
        Baddie_Slap,
        Baddie_Uppercut,
        Baddie_Headbutt,

        /// <summary>
        /// FireAndIce moves take 38 to 41, then Zombie moves 42 and 43, MicroRobot_Body 44, and
        /// Robot moves 45 to 48.
        /// </summary>
        FireAndIce_KnockDownOffensive,
        FireAndIce_BodyCollisionOffensive,
        FireAndIce_Uppercut,
        FireAndIce_ContactExplosion,

        Zombie_Body,
        Zombie_Lurch,

        MicroRobot_Body,

        Robot_Flame,
        Robot_RunStomp,
        Robot_JumpStomp,
        Robot_OneFootStamp
    }



}
