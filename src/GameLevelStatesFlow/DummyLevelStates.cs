/*
 * Defines a test level as a table of state handlers. BuildLevelStates binds each level-state ID to
 * a parameterless method, and SetCurrentState moves between them. Initial_state resets the level,
 * starts music and stage text, places and refills the players, spawns one Leroy from the right and
 * then switches to ST_01. ST_01 holds the camera. Once every character except the bystanders has
 * died while the players are alive, ST_01 starts the end-of-level sequence, whose IDs are also
 * registered here.
 */
namespace SkinningSample.GameLevelStatesFlow
{
    public class DummyLevelStates : GameLevelStates
    {

        #region Constructors


        public DummyLevelStates() : base()
        {
        }





        #endregion Constructors





        protected override void BuildLevelStates()
        {
            
            // InitialState is registered like any other ID; its handler switches to ST_01 at the
            // end of its single run.
            AddState(GLSLevelStateIDs.InitialState, Initial_state);

            AddState(GLSLevelStateIDs.ST_01, GLS_State_01);

            AddState(GLSLevelStateIDs.ST_02, GLS_State_02);
            AddState(GLSLevelStateIDs.ST_03, GLS_State_03);

            AddState(GLSLevelStateIDs.ST_04, GLS_State_04);

            AddState(GLSLevelStateIDs.ST_05, GLS_State_05);

            AddState(GLSLevelStateIDs.ST_06, GLS_State_06);

            AddState(GLSLevelStateIDs.ST_07, GLS_State_07);

            AddState(GLSLevelStateIDs.ST_08, GLS_State_08);

            AddState(GLSLevelStateIDs.ST_09, GLS_State_09);
            AddState(GLSLevelStateIDs.ST_10, GLS_State_10);




            // These end-of-level IDs are registered so that the end sequence started from ST_01
            // can run in this level.
            AddState(GLSLevelStateIDs.EndLevelState_Begin, GLS_EndLevelStates_ShortTimeDelay);
            AddState(GLSLevelStateIDs.EndLevelState_FadeAndScoring, GLS_EndLevelStates_FadeOutAndScoring);
            AddState(GLSLevelStateIDs.EndLevelState_FinisedScoring_OnToNextLevel, GLS_EndLevelStates_FinisedScoring_OnToNextLevel);
            AddState(GLSLevelStateIDs.DummyEnd, GLS_DummyEnd);


        }

        protected override void ResetForLevelStartDerived()
        {
            // No level-specific reset; the shared resets happen in Initial_state through
            // LevHelp_ResetManyDifferentAndVariedStatesForNewLevel.
            ;
        }

        #region GameLevelState Enter / Update State Functions






        #endregion GameLevelState Enter / Update State Functions



        #region State Initialisation

        
        private void Initial_state_old()
        {
            LevHelp_ResetManyDifferentAndVariedStatesForNewLevel();
            GameWorld.World.BG.ResetForLevelStart(SCR1);


            LevHelp_StartMusicForLevelStart(MusicNames.TechLab);


            HUD.HUDManager.StartDrawingStageStartText(Background.BackgroundName.Cemetery);


            LevHelp_SetPlayerPositionsAndRelenishEnergyForStart();
            GameWorld.World.BG.SetCameraNotPastPosition(SCR1);

           SetCurrentState(GLSLevelStateIDs.ST_01);
        }



        private void Initial_state()
        {
            // Resetting comes first, so the music, stage text and player placement that follow
            // start from a freshly reset level.
            LevHelp_ResetManyDifferentAndVariedStatesForNewLevel();
            GameWorld.World.BG.ResetForLevelStart(SCR1);


            LevHelp_StartMusicForLevelStart(MusicNames.Slumz);

            
            HUD.HUDManager.StartDrawingStageStartText(Background.BackgroundName.Cemetery);


            LevHelp_SetPlayerPositionsAndRelenishEnergyForStart();


            GameWorld.World.LevelEvents.AddCharacterToWorld(SkinningSample.GlobalIdentifiers.CharacterNames.Leroy,
                                                         GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameWorld.GameLevelEventSpecialProperty.NoFlagsSet,
                                                         GlobalIdentifiers.PickupItemType.NotSet, GameWorld.WorldCharacterSpecialProperty.NotSet, GameWorld.SideSpawnedFrom.Right,
                                                         0.0f, 0.5f);



            // Switching here makes this handler one-shot setup; from the next state update on,
            // ST_01 runs.
            SetCurrentState(GLSLevelStateIDs.ST_01);
        }
        #endregion State Initialisation



        #region State 01 - Introduction / Tutorial






        private void GLS_State_01()
        {
            GameWorld.World.BG.SetCameraNotPastPosition(100); // stop camera moving - this does prevent it overshooting the end.

            // Checked on every run of ST_01. The end sequence begins only when all non-bystanders
            // are gone and the players are still alive.
            if (LevHelp_HaveAllDiedExceptTheBystanders_And_PlayersAreAlive())
            {
                SetCurrentState_EndStates_BeginEndingShortTimeDelay();

            }


            // Still runs on the update in which the end sequence was requested.
            SCR_HasCameraPastScreen(0.4f);

        }

        #endregion State 01 - Introduction / Tutorial



        #region State 02 - 10
        private void GLS_State_02()
        {

        }

        private void GLS_State_03()
        {

        }

        private void GLS_State_04()
        {

        }

        private void GLS_State_05()
        {

        }

        private void GLS_State_06()
        {

        }

        private void GLS_State_07()
        {

        }

        private void GLS_State_08()
        {

        }

        private void GLS_State_09()
        {

        }

        private void GLS_State_10()
        {

        }

        #endregion



    }
}
