/*
 * Level flow state IDs: InitialState is 0, ST_01 to ST_15 take 1 to 15, the boss states 16 to 18,
 * the end-level states 19 to 21, and DummyEnd is 22.
 */
namespace SkinningSample.GameLevelStatesFlow
{
    public enum GLSLevelStateIDs
    {
        InitialState,

        ST_01,
        ST_02,
        ST_03,
        ST_04,
        ST_05,
        ST_06,
        ST_07,
        ST_08,
        ST_09,
        ST_10,
        ST_11,
        ST_12,
        ST_13,
        ST_14,
        ST_15,

        Boss_Arrive,
        Boss_Speech,
        Boss_Fight,

        EndLevelState_Begin,
        EndLevelState_FadeAndScoring,
        EndLevelState_FinisedScoring_OnToNextLevel,

        DummyEnd
    }

    
}
