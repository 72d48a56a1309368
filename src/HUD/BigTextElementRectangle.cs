/*
 * Names the big-text entries, each getting an implicit integer from zero in declaration order.
 */
using Microsoft.Xna.Framework;

namespace SkinningSample.HUD
{
    public enum BigTextElementRectangle
    {
        EmptySpace,
        TheSlums,
        TheCemetery,
        EvilTechLaboratory,
        TheMayorsMansion,
        ThankYouForPlaying,
        GameOver,
        StageClear,
        Continue,
        Num_1,
        Num_2,
        Num_3,
        Num_4,
        Num_5,
        Num_6,
        Num_7,
        Num_8,
        Num_9,
        /// <summary>
        /// Num_0 comes after Num_9, so its value is 18, not 9.
        /// </summary>
        Num_0,
        PressContinueToCreateAGloomBoomCloudsMan
    }
}
