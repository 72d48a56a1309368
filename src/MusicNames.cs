/*
 * Ten music tracks, from Slumz at 0 to Ending_ArmyofSin at 9, with three Ending_ tracks at 7 to 9.
 */
namespace SkinningSample
{
    public enum MusicNames
    {
        Slumz,
        Graveyard,
        TechLab,
        Mansion,
        BossMusic,
        FinalBossMusic,
        Continue,
        Ending_CaptainCheeselord,
        Ending_TheSleazyKing,
        Ending_ArmyofSin

    }
}
