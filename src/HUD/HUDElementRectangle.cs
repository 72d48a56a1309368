/*
 * Names the HUD element entries. Members take implicit integers from zero in declaration order, so
 * SpeechBubble is 0.
 */
using Microsoft.Xna.Framework;

namespace SkinningSample.HUD
{
    public enum HUDElementRectangle
    {
        SpeechBubble,
        PlainWhite,
        IanHeadSmall,
        ZackHeadSmall,
        EnergyBarSurround,
        EnergyBarActual,
        EnergyBarActualGrey,
        GoSign,
        SmallHead_LeroyPurple,
        SmallHead_LeroyJumpKick,
        SmallHead_LeroyGreasy,
        SmallHead_Goose,
        SmallHead_Clem,
        SmallHead_Rush,
        SmallHead_Scare_D,
        SmallHead_Yelena,
        SmallHead_Yolanda,
        SmallHead_Robot_Micro,
        SmallHead_Robot_Mini,
        SmallHead_Robot_Boss,
        SmallHead_Zombie,
        SmallHead_Mayor,
        SmallHead_Fire,
        SmallHead_Ice,
        IanHeadBig,
        ZackHeadBig,
        RobotBigHead,
        ZombieHeadBig,
        MayorHeadBig,
        FireAndIceHeadBig,
        GeoffreyHeadBig,
        TextBarBlack,
        BlackPixel,
        /// <summary>
        /// SmallHead_Geoffrey is 33, outside the contiguous small-head run from
        /// SmallHead_LeroyPurple at 8 to SmallHead_Ice at 23.
        /// </summary>
        SmallHead_Geoffrey,
        SmallEnergyBarFrame,
        ScoreBoardSideSlice,
        TextWindow,
        TextWindow_Goes_Edge,
        TextWindow_Goes,
        TextWindow_NewLife,
        TextWindow_Continue,
        TextWindow_GameOver,
        GameSummaryPic_P1,
        GameSummaryPic_P2,
        /// <summary>
        /// NotSet is declared last, with value 44. Inserting a member anywhere above it shifts its
        /// value and every value after the insertion.
        /// </summary>
        NotSet
    }
}
