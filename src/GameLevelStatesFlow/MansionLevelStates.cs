/*
 * Scripts the mansion level as a chain of state handlers that BuildLevelStates binds to state IDs.
 * Each handler does nothing until its condition holds, so it must be invoked again until that
 * condition holds, and it then switches the current state itself. Regular stages alternate between
 * spawn states, which wait for the camera to reach a screen mark and queue a wave plus follow-up
 * characters tied to returned ids, and fight states, which wait until only bystanders remain and
 * then move the camera limit one step further. After the last wave come the boss arrival, a timed
 * speech with characters paused, the boss fight and the end-of-level states.
 */
using Microsoft.Xna.Framework;
using SkinningSample.GameWorld;

namespace SkinningSample.GameLevelStatesFlow
{
    /// <summary>
    /// Level script for the mansion stage; all the level-specific behaviour lives in the private
    /// handlers that BuildLevelStates registers.
    /// </summary>
    public class MansionLevelStates : GameLevelStates
    {

        /// <summary>
        /// Left empty; the state table is filled by the BuildLevelStates override, not here.
        /// </summary>
        public MansionLevelStates()
        {
        }



        /// <summary>
        /// Maps every state ID this level uses to the method that runs it; an ID reached through
        /// SetCurrentState must have an entry here for its handler to be found.
        /// </summary>
        protected override void BuildLevelStates()
        {


            // Initial_state is the entry point; it does the level setup once and then hands over
            // to ST_01.
            AddState(GLSLevelStateIDs.InitialState, Initial_state);

            // ST_01 to ST_11 alternate between fight states (odd numbers) and spawn states (even
            // numbers), except that ST_01 is a fight state for the wave spawned in Initial_state.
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
            AddState(GLSLevelStateIDs.ST_11, GLS_State_11);

            // The three boss states run in this order: camera lock and boss spawn, scripted
            // speech, then the fight.
            AddState(GLSLevelStateIDs.Boss_Arrive, GLS_Boss_Arrive);
            AddState(GLSLevelStateIDs.Boss_Speech, GLS_Boss_Speech);
            AddState(GLSLevelStateIDs.Boss_Fight, GLS_Boss_Fight);


            // The final four IDs form the end-of-level sequence that GLS_Boss_Fight enters through
            // SetCurrentState_EndStates_BeginEndingShortTimeDelay.
            AddState(GLSLevelStateIDs.EndLevelState_Begin, GLS_EndLevelStates_ShortTimeDelay);
            AddState(GLSLevelStateIDs.EndLevelState_FadeAndScoring, GLS_EndLevelStates_FadeOutAndScoring);
            AddState(GLSLevelStateIDs.EndLevelState_FinisedScoring_OnToNextLevel, GLS_EndLevelStates_FinisedScoring_OnToNextLevel);
            AddState(GLSLevelStateIDs.DummyEnd, GLS_DummyEnd);


        }




        /// <summary>
        /// Intentionally empty: the per-level reset for the mansion is done at the start of
        /// Initial_state instead.
        /// </summary>
        protected override void ResetForLevelStartDerived()
        {


        }


        // -------------------------------------------- //
        // ----------- Level States, in order --------- //
        // -------------------------------------------- //

        private void Initial_state()
        {

            // Resets run before anything is spawned so that the new wave and the camera limit are
            // not overwritten by leftover state from a previous level.
            LevHelp_ResetManyDifferentAndVariedStatesForNewLevel();
            World.BG.ResetForLevelStart(SCR1);
            LevHelp_StartMusicForLevelStart(MusicNames.Mansion);
            HUD.HUDManager.StartDrawingStageStartText(Background.BackgroundName.Mansion);
            LevHelp_SetPlayerPositionsAndRelenishEnergyForStart();
            // Locks the camera at screen 0, so the player cannot scroll ahead until ST_01 raises
            // the limit after the opening wave is cleared.
            SCR_SetCameraNotPastScreen(0);

            // The id returned here is the trigger for both follow-up spawns below; the second
            // Leroy_Kick has no follow-ups because its id is discarded.
            int threeIds = World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Leroy_Kick, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 0.5f, 0.1f);
            World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Leroy_Kick, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 0f, 0.9f);
            // Thrower and Blocker are queued behind the character with id threeIds rather than
            // entering now, so the opening fight comes in two parts.
            World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Thrower, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, threeIds, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 0f, 0.1f);
            World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Blocker, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, threeIds, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 0f, 0.9f);

            // Targets ST_01 directly; Initial_state must leave in the same call because it would
            // otherwise spawn the opening wave again on its next run.
            SetCurrentState(GLSLevelStateIDs.ST_01);

        }

        /// <summary>
        /// Fight state for the opening wave, including the two follow-ups;
        /// HaveAllDiedExceptTheBystanders keeps the camera locked at screen 0 until the follow-ups
        /// have also gone.
        /// </summary>
        private void GLS_State_01()
        {
            // Fight the opening characters
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                // Raises the camera limit to 0.8 screens; ST_02 then waits for the camera to pass
                // 0.4, so the next wave appears halfway into the newly opened stretch.
                SCR_SetCameraNotPastScreen(0.8f);
                SetCurrentState_GoToNext();
            }
        }

        /// <summary>
        /// Spawn state: it does nothing until the player walks far enough, and all spawns and the
        /// state change happen together in one call so the wave is created only once.
        /// </summary>
        private void GLS_State_02()
        {
            // Spawn the next wave of characters

            if (SCR_HasCameraPastScreen(0.4f))
            {
                // Ids 01 and 02 are kept so that the later spawns can be chained to these two
                // characters; the first Leroy carries a PowerPill pickup.
                int characterAutoId01 = World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Leroy, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.PowerPill, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 1f, 0.5f);
                int characterAutoId02 = World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Leroy_Kick, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 0f, 0.5f);
                // A replacement Leroy is queued behind characterAutoId01, entering from the
                // opposite side.
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Leroy, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId01, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 0f, 0.5f);
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Leroy_Kick, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId02, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 1f, 0.5f);
                // Both this Woman_Yolanda and the previous Leroy_Kick wait on characterAutoId02,
                // so that one character gates two follow-ups.
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Woman_Yolanda, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId02, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 0f, 0.5f);
                // Goes to the fight state for this wave; every spawn state uses the same pattern
                // of spawning, then naming the next fight state.
                SetCurrentState(GLSLevelStateIDs.ST_03);
            }
        }

        /// <summary>
        /// Waits until the second wave, including its chained follow-ups, has gone before opening
        /// the next stretch.
        /// </summary>
        private void GLS_State_03()
        {
            // Fight the current wave
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                SetCurrentState(GLSLevelStateIDs.ST_04);
                // Same step as before: the limit goes from 0.8 to 1.6 screens, and ST_04 triggers
                // at 1.2, which is 0.4 screens short of the new limit.
                SCR_SetCameraNotPastScreen(1.6f);
            }
        }

        /// <summary>
        /// Spawn state triggered at 1.2 screens; the comment's powerups are the pickups attached to
        /// several of these characters.
        /// </summary>
        private void GLS_State_04()
        {
            // Show a couple of powerups 
            if (SCR_HasCameraPastScreen(1.2f))
            {
                // The RobotLev1 id is not stored, so nothing is chained to it; it only brings the
                // GoldBar pickup.
                World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.RobotLev1, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.GoldBar, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 1f, 0.25f);
                int characterAutoId01 = World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Leroy, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.PowerPill, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 0f, 0.5f);
                // Leroy_JumpJick is given 3f where the others use 0f or 1f; any later wave that
                // copies this line should keep that value deliberately.
                int characterAutoId02 = World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Leroy_JumpJick, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 3f, 0.75f);
                // characterAutoId01 gates two follow-ups, a Leroy and a Woman_Yolanda carrying a
                // Chicken pickup, while characterAutoId02 gates one Leroy.
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Leroy, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId01, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 0f, 0.15f);
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Woman_Yolanda, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId01, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.Chicken, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 1f, 0.5f);
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Leroy, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId02, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 1f, 0.65f);
                SetCurrentState(GLSLevelStateIDs.ST_05);
            }
        }


        /// <summary>
        /// Fight state for the third wave; it moves the camera limit from 1.6 to 2.4 screens once
        /// only bystanders remain.
        /// </summary>
        private void GLS_State_05()
        {
            // Fight the current wave
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                SetCurrentState(GLSLevelStateIDs.ST_06);
                SCR_SetCameraNotPastScreen(2.4f);
            }
        }

        /// <summary>
        /// Spawn state triggered at 2.0 screens, 0.4 short of the 2.4 limit set by ST_05; this is
        /// the largest first group so far, four characters with one follow-up each.
        /// </summary>
        private void GLS_State_06()
        {
            // Show a couple of powerups 
            if (SCR_HasCameraPastScreen(2f))
            {
                // All four ids are kept because each one gates exactly one follow-up spawn further
                // down.
                int characterAutoId01 = World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.ScareD, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 1f, 0.25f);
                int characterAutoId02 = World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Leroy, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.GoldBar, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 3f, 0.5f);
                int characterAutoId03 = World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Leroy_JumpJick, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 0f, 0.75f);
                int characterAutoId04 = World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Leroy, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 3f, 0.25f);
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Leroy, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId01, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 0f, 0.15f);
                // The Woman_Yelena follow-up carries a PowerPill, so the pill only appears after
                // characterAutoId02, which itself drops a GoldBar, has gone.
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Woman_Yelena, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId02, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.PowerPill, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 0f, 0.5f);
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Woman_Yolanda, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId03, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 0f, 0.65f);
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Leroy, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId04, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 0f, 0.15f);
                SetCurrentState(GLSLevelStateIDs.ST_07);
            }
        }


        /// <summary>
        /// Fight state for the fourth wave; it raises the camera limit to 3.2 screens, which ST_08
        /// then checks against 2.8.
        /// </summary>
        private void GLS_State_07()
        {
            // Fight the current wave
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                SetCurrentState(GLSLevelStateIDs.ST_08);
                SCR_SetCameraNotPastScreen(3.2f);
            }
        }


        /// <summary>
        /// Spawn state triggered at 2.8 screens with three characters up front and five follow-ups
        /// chained behind them.
        /// </summary>
        private void GLS_State_08()
        {
            // Spawn the next wave of characters
            if (SCR_HasCameraPastScreen(2.8f))
            {
                int characterAutoId01 = World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Leroy, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 1f, 0.5f);
                int characterAutoId02 = World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Leroy_Kick, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 0f, 0.5f);
                int characterAutoId03 = World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Leroy_JumpJick, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 5f, 0.8f);
                // Barger and Thrower both wait on characterAutoId01, so clearing that single Leroy
                // brings two new characters at once from opposite sides.
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Barger, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId01, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 0f, 0.15f);
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Thrower, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId01, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 0f, 0.5f);
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Leroy, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId02, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 0f, 0.25f);
                // characterAutoId03 also gates two follow-ups, a Leroy_JumpJick and a Leroy,
                // entering from different sides.
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Leroy_JumpJick, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId03, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 0f, 0.85f);
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Leroy, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId03, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 0f, 0.15f);
                SetCurrentState(GLSLevelStateIDs.ST_09);

            }
        }



        /// <summary>
        /// Fight state for the fifth wave; it opens the final stretch up to 4 screens once only
        /// bystanders remain.
        /// </summary>
        private void GLS_State_09()
        {
            // Fight the current wave
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {

                SetCurrentState(GLSLevelStateIDs.ST_10);
                // The limit of 4 screens pairs with the 3.6 check in ST_10, following the same 0.4
                // screen offset as every earlier stage.
                SCR_SetCameraNotPastScreen(4f);
            }
        }



        /// <summary>
        /// Spawn state for the last regular wave, triggered at 3.6 screens; five characters enter
        /// immediately and two are chained behind them.
        /// </summary>
        private void GLS_State_10()
        {
            // Show a couple of powerups 
            if (SCR_HasCameraPastScreen(3.6f))
            {
                int characterAutoId01 = World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Blocker, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 1f, 0.5f);
                int characterAutoId02 = World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Woman_Yolanda, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 0f, 0.5f);
                // The three calls from here have their ids discarded, so only the Blocker and the
                // Woman_Yolanda gate any follow-ups in this wave.
                World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Leroy_JumpJick, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 3f, 0.8f);
                World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Leroy, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.GoldBar, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 3f, 0.8f);
                World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.Leroy_JumpJick, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 5f, 0.1f);
                // The Leroy behind the Blocker carries a DrunkPill, the only one in this level.
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.Leroy, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId01, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.DrunkPill, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Left, 0f, 0.15f);
                World.LevelEvents.AddCharacterToWorldAfterDeath(GlobalIdentifiers.CharacterNames.ScareD, GlobalIdentifiers.CharacterWorldIDs.AutoGenerate, characterAutoId02, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 1f, 0.5f);
                SetCurrentState(GLSLevelStateIDs.ST_11);

            }
        }



        /// <summary>
        /// Final regular fight state; when it clears, control moves to the boss sequence instead of
        /// to another spawn state.
        /// </summary>
        private void GLS_State_11()
        {
            // Fight the last wave before the boss
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                // Uses the dedicated boss transition rather than SetCurrentState, since the next
                // state is the boss arrival and not ST_12.
                SetCurrentState_Boss_Arrive();
                // From here the limit is set as a world position (47) rather than a screen count;
                // GLS_Boss_Arrive checks for the camera nearing 46.9, just under this lock.
                SCR_SetCameraNotPast_Position(47f);
            }
        }

        /// <summary>
        /// Waits for the arena to be empty and for the camera to nearly reach the 47 lock, then
        /// fixes the camera, changes the music and spawns the boss in one call.
        /// </summary>
        private void GLS_Boss_Arrive()
        {
            // 46.9 is 0.1 below the limit set in ST_11, so this fires once the player has pushed
            // the camera almost to the lock.
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders() && World.BG.IsCameraCloseToPassingPosition(46.9f))
            {
                // Both the limit and the move target are set to 47.39, so the camera is moved to a
                // fixed framing for the boss and cannot go past it.
                World.BG.SetCameraNotPastPosition(47.39f);
                World.BG.SetCameraMoveToPosition(47.39f);

                // Level music is stopped before the boss track starts so the two do not play
                // together.
                AudioManager.StopAllLevelMusic();
                AudioManager.PlayMusic(MusicNames.FinalBossMusic);

                // The boss uses the fixed world id Lv4_Boss_Mayor instead of AutoGenerate, and an
                // explicit Vector3 position plus a final float instead of a spawn side and the two
                // floats used for regular waves.
                World.LevelEvents.AddCharacterToWorld(GlobalIdentifiers.CharacterNames.RobotMayor, GlobalIdentifiers.CharacterWorldIDs.Lv4_Boss_Mayor, GameLevelEventSpecialProperty.NoFlagsSet, GlobalIdentifiers.PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, new Microsoft.Xna.Framework.Vector3(52.75f, 0f, 2f), 4.712389f);
                // Leaves at once after spawning, so the boss is added only once even though this
                // handler may run again while its condition still holds.
                SetCurrentState_GoToNext();
            }

        }




        /// <summary>
        /// Timed cutscene: every call reasserts auto control and the character pause, and dialogue
        /// lines are triggered at fixed times from inStateCounter.
        /// </summary>
        private void GLS_Boss_Speech()
        {
            #region Control Boss Walk To Position and face LEroy.
            // Both points share the x value SCR_StandPoint_MansionBoss; the first is the point to
            // face (z 1.5) and the second the control point (z 3).
            Vector3 faceThisPosition = new Vector3(SCR_StandPoint_MansionBoss, 0.0f, 1.5f);
            Vector3 nextControlPos = new Vector3(SCR_StandPoint_MansionBoss, 0.0f, 3f);

            // These setup calls run on every call, including the last one; the release block at
            // the end must stay after them, or the pause and auto control would be switched back
            // on in the same call that ends the scene.
            World.LevelEvents.SetAutoControlPoints(faceThisPosition, nextControlPos);
            World.LevelEvents.SetAutoControlState(true);
            // Pausing the characters freezes the fight while the dialogue plays; it is lifted
            // again only in the 14 second branch below.
            World.SetPauseState(PauseState.Pause_Characters);
            #endregion


            // IsAtTime triggers each line at a single moment (4, 7.5, 9 and 10.5 seconds into the
            // state), so each text bar is written once instead of on every call.
            if (inStateCounter.IsAtTime(4f))
            {
                HUD.HUDManager.WriteToTextBar(HUD.HUDElementRectangle.MayorHeadBig, "Ha Ha Ha\nA man after my own\nheart, I could use\na man like you", 180);
            }

            // The two speakers alternate between the MayorHeadBig and IanHeadBig HUD portraits.
            if (inStateCounter.IsAtTime(7.5f))
            {
                HUD.HUDManager.WriteToTextBar(HUD.HUDElementRectangle.IanHeadBig, "Never", 60);
            }

            if (inStateCounter.IsAtTime(9f))
            {
                HUD.HUDManager.WriteToTextBar(HUD.HUDElementRectangle.MayorHeadBig, "I see...", 60);
            }

            if (inStateCounter.IsAtTime(10.5f))
            {
                HUD.HUDManager.WriteToTextBar(HUD.HUDElementRectangle.IanHeadBig, "You will pay for\nall the harm\nyou have caused...", 180);
            }

            // IsPastTime, unlike IsAtTime, stays true after 14 seconds, so the exit still happens
            // even if that exact moment is not sampled.
            if (inStateCounter.IsPastTime(14f))
            {
                // Auto control is switched off and characters are unpaused before the state
                // change, so the boss fight starts with everyone controllable.
                World.LevelEvents.SetAutoControlState(false);
                World.SetPauseState(PauseState.UnPause_Characters);
                SetCurrentState_GoToNext();
            }
        }







        /// <summary>
        /// Ends the level when only bystanders remain and the players are still alive; the stricter
        /// helper is used here, unlike the plain checks used for regular waves.
        /// </summary>
        private void GLS_Boss_Fight()
        {
            // Fight the level a Boss Character
            if (LevHelp_HaveAllDiedExceptTheBystanders_And_PlayersAreAlive())
            {
                // Stops players from joining during the frame in which the level begins to end.
                LevHelp_DisallowJoiningThisFrame();
                // Starts the end sequence with the short delay state, which leads on to fade-out,
                // scoring and the move to the next level.
                SetCurrentState_EndStates_BeginEndingShortTimeDelay();
            }

        }



    }
}
