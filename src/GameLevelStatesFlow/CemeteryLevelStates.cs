/*
 * Runs the cemetery stage as a chain of scripted states that the base GameLevelStates class drives
 * through delegates registered in BuildLevelStates. Initial_state resets the level, starts music
 * and the stage title, places players and spawns the first pair of characters. After that the
 * states alternate in pairs: a "wait" state lets the camera scroll to a new limit once every
 * non-bystander is dead, and a "spawn" state adds the next wave once the camera has passed a point
 * short of that limit. Follow-up spawns are tied to the IDs returned by earlier spawns. The last
 * waves lead into the boss arrival, a timed speech with characters paused, the boss fight, and
 * then the shared end-of-level states.
 */
using SkinningSample.Background;
using SkinningSample.GameWorld;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.HUD;

namespace SkinningSample.GameLevelStatesFlow
{
    // for filling the level

    public class CemeteryLevelStates : GameLevelStates
    {
        // **********************************
        // CONSTRUCTOR
        // **********************************


        public CemeteryLevelStates()
        {
        }


        // **********************************
        // PROTECTED AND PRIVATE FUNCTIONS
        // **********************************

        protected override void BuildLevelStates()
        {
            // Each ID is bound to the method that handles it while that state is current;
            // SetCurrentState and the GoToNext/Boss_Arrive helpers switch between these registered
            // IDs, so a state method added below has no effect until it is registered here.
            AddState(GLSLevelStateIDs.InitialState,  new GameLevelStateDelegates(Initial_state));
            AddState(GLSLevelStateIDs.ST_01,         new GameLevelStateDelegates(GLS_State_01));
            AddState(GLSLevelStateIDs.ST_02,         new GameLevelStateDelegates(GLS_State_02));
            AddState(GLSLevelStateIDs.ST_03,         new GameLevelStateDelegates(GLS_State_03));
            AddState(GLSLevelStateIDs.ST_04,         new GameLevelStateDelegates(GLS_State_04));
            AddState(GLSLevelStateIDs.ST_05,         new GameLevelStateDelegates(GLS_State_05));
            AddState(GLSLevelStateIDs.ST_06,         new GameLevelStateDelegates(GLS_State_06));
            AddState(GLSLevelStateIDs.ST_07,         new GameLevelStateDelegates(GLS_State_07));
            AddState(GLSLevelStateIDs.ST_08,         new GameLevelStateDelegates(GLS_State_08));
            AddState(GLSLevelStateIDs.ST_09,         new GameLevelStateDelegates(GLS_State_09));
            AddState(GLSLevelStateIDs.ST_10,         new GameLevelStateDelegates(GLS_State_10));
            AddState(GLSLevelStateIDs.ST_11,         new GameLevelStateDelegates(GLS_State_11));
            AddState(GLSLevelStateIDs.ST_12,         new GameLevelStateDelegates(GLS_State_12));
            AddState(GLSLevelStateIDs.ST_13,         new GameLevelStateDelegates(GLS_State_13));
            AddState(GLSLevelStateIDs.ST_14,         new GameLevelStateDelegates(GLS_State_14));
            // The three boss states are registered in the order arrive, speech, fight;
            // GLS_Boss_Arrive and GLS_Boss_Speech leave with SetCurrentState_GoToNext instead of
            // naming the next ID.
            AddState(GLSLevelStateIDs.Boss_Arrive,   new GameLevelStateDelegates(GLS_Boss_Arrive));
            AddState(GLSLevelStateIDs.Boss_Speech,   new GameLevelStateDelegates(GLS_Boss_Speech));
            AddState(GLSLevelStateIDs.Boss_Fight,    new GameLevelStateDelegates(GLS_Boss_Fight));

            // The four end-of-level handlers are not defined in this class and so come from the
            // base class; GLS_Boss_Fight enters them through
            // SetCurrentState_EndStates_BeginEndingShortTimeDelay.
            AddState(GLSLevelStateIDs.EndLevelState_Begin,                         new GameLevelStateDelegates(GLS_EndLevelStates_ShortTimeDelay));
            AddState(GLSLevelStateIDs.EndLevelState_FadeAndScoring,                new GameLevelStateDelegates(GLS_EndLevelStates_FadeOutAndScoring));
            AddState(GLSLevelStateIDs.EndLevelState_FinisedScoring_OnToNextLevel,  new GameLevelStateDelegates(GLS_EndLevelStates_FinisedScoring_OnToNextLevel));
            AddState(GLSLevelStateIDs.DummyEnd,                                    new GameLevelStateDelegates(GLS_DummyEnd));
        }


        /// <summary>
        /// The cemetery has no per-level reset beyond the base one; the stage's own reset happens
        /// in Initial_state.
        /// </summary>
        protected override void ResetForLevelStartDerived()
        {
        }
        
        
        // *******************************************
        // LEVEL STATE FUNCTIONS
        // *******************************************

        private void Initial_state()
        {
            // The shared reset runs first so that the background, camera limit and spawns below
            // act on a cleared level.
            LevHelp_ResetManyDifferentAndVariedStatesForNewLevel();

            // proper reset of level starts here, this could have been in GLS_LevelStartReset, but because unique,
            // kept it here

            World.BG.ResetForLevelStart(SCR1);
            
            // Stage start: graveyard music, the cemetery title on the HUD, players placed with
            // full energy, and a camera limit of 0 so the view cannot scroll until the first wave
            // is cleared.
            LevHelp_StartMusicForLevelStart(MusicNames.Graveyard);
            HUDManager.StartDrawingStageStartText(BackgroundName.Cemetery);
            LevHelp_SetPlayerPositionsAndRelenishEnergyForStart();
            SCR_SetCameraNotPastScreen(0);

            // The opening wave is one Leroy from the right carrying a gold bar and one
            // Woman_Yolanda from the left carrying a drunk pill; their IDs are not kept because
            // nothing is chained to their deaths.
            World.LevelEvents.AddCharacterToWorld(
                CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.GoldBar, WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Right, 0.0f, 0.1f);

            World.LevelEvents.AddCharacterToWorld(
                CharacterNames.Woman_Yolanda, CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.DrunkPill, WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Left, 0.5f, 0.5f);

            // This state does its work in a single call and then hands over straight away to the
            // first wait state.
            SetCurrentState(GLSLevelStateIDs.ST_01);
        }



        /// <summary>
        /// Does nothing until every non-bystander is dead, so the camera stays locked at 0 while
        /// the opening wave is alive.
        /// </summary>
        private void GLS_State_01()
        {
            // wait for everyone to die

            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                // Opening the limit to 0.8 screens starts a pattern kept through the level: each
                // wait state raises the limit by 0.8, and the following spawn state fires once the
                // camera is 0.4 short of it (0.8 then 0.4, 1.6 then 1.2, up to 4.8 then 4.4).
                SCR_SetCameraNotPastScreen(0.8f);
                // Only this transition uses GoToNext; the later wait states name their target ID
                // directly.
                SetCurrentState_GoToNext();
            }
        }


        /// <summary>
        /// Fires once the camera has passed 0.4 screens, which is before it reaches the 0.8 limit
        /// set by the previous state, so the wave appears while the players are still walking.
        /// </summary>
        private void GLS_State_02()
        {
            // wait for camera to past half way

            if (SCR_HasCameraPastScreen(0.4f))
            {
                // The returned IDs are kept so that replacements can be queued to appear when
                // these two characters die.
                int lerID01 = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.PowerPill, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 1.0f, 0.5f);

                int lerKickID01 = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy_Kick, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.DeathPill, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 0.0f, 0.5f);

                // Queues a Leroy from the left for when lerID01 dies.
                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate, lerID01,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 0.0f, 0.5f);

                // Two follow-ups share lerKickID01, so killing that Leroy_Kick releases both a
                // Leroy_Kick from the right and a Woman_Yolanda from the left.
                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Leroy_Kick, CharacterWorldIDs.AutoGenerate, lerKickID01,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 1.0f, 0.5f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Woman_Yolanda, CharacterWorldIDs.AutoGenerate, lerKickID01,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 0.0f, 0.5f);

                // Moving on as soon as the spawns are queued keeps this block from queuing the
                // same wave again on a later call.
                SetCurrentState(GLSLevelStateIDs.ST_03);
            }
        }


        /// <summary>
        /// Same wait as GLS_State_01; queued after-death spawns must also appear and die before
        /// this passes.
        /// </summary>
        private void GLS_State_03()
        {
            // wait for everyone to die

            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                // The next state waits for 1.2 screens, so the 1.6 limit leaves it 0.4 of travel
                // before the limit.
                SetCurrentState(GLSLevelStateIDs.ST_04);
                SCR_SetCameraNotPastScreen(1.6f);
            }
        }


        /// <summary>
        /// Second wave: three starting enemies, each with one replacement tied to its own death.
        /// </summary>
        private void GLS_State_04()
        {
            // wait for camera to past half way

            if (SCR_HasCameraPastScreen(1.2f))
            {
                // Leroy_Kick carries a power pill; when it dies, a Leroy follows from the left.
                int leroyKickID02 = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy_Kick, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.PowerPill, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 1.0f, 0.25f);

                int leroyID02 = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 0.0f, 0.5f);

                // Leroy_JumpJick carries a gold bar; when it dies, a Leroy follows from the right.
                int leroyJumpKickID02 = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy_JumpJick, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.GoldBar, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 1.0f, 0.75f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate, leroyKickID02,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 0.0f, 0.15f);

                // The Leroy spawned above without a pickup is replaced on death by a Blocker from
                // the right.
                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Blocker, CharacterWorldIDs.AutoGenerate, leroyID02,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 1.0f, 0.5f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate, leroyJumpKickID02,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 1.0f, 0.65f);

                SetCurrentState(GLSLevelStateIDs.ST_05);
            }
        }


        /// <summary>
        /// Waits for the second wave and its replacements, then opens the camera to 2.4 screens for
        /// the trigger at 2.0.
        /// </summary>
        private void GLS_State_05()
        {
            // wait for everyone to die

            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                SetCurrentState(GLSLevelStateIDs.ST_06);
                SCR_SetCameraNotPastScreen(2.4f);
            }
        }


        /// <summary>
        /// Third wave: four starting enemies, each with one replacement tied to it.
        /// </summary>
        private void GLS_State_06()
        {
            // wait for camera to pass

            if (SCR_HasCameraPastScreen(2.0f))
            {

                int leroyKickID03 = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy_Kick, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.DeathPill, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 1.0f, 0.25f);

                // This Leroy and the last Leroy below use 3.0 for the first float, where the other
                // two starting enemies use 1.0 and 0.0.
                int leroyID03 = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.GoldBar, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 3.0f, 0.5f);

                int leroyJumpKickID03 = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy_JumpJick, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 0.0f, 0.75f);

                int leroyID03b = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 3.0f, 0.25f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate, leroyKickID03,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 0.0f, 0.15f);

                // The Woman_Yolanda queued after leroyID03 carries a power pill, which makes it
                // the only replacement in this wave with a pickup.
                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Woman_Yolanda, CharacterWorldIDs.AutoGenerate, leroyID03,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.PowerPill, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 0.0f, 0.5f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate, leroyJumpKickID03,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 0.0f, 0.65f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate, leroyID03b,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 0.0f, 0.15f);

                // Goes to ST_07, which waits for all of the third wave before moving the camera
                // limit on.
                SetCurrentState(GLSLevelStateIDs.ST_07);
            }
        }


        /// <summary>
        /// Waits for the third wave, then opens the camera to 3.2 screens for the trigger at 2.8.
        /// </summary>
        private void GLS_State_07()
        {
            // wait for everyone to die

            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                SetCurrentState(GLSLevelStateIDs.ST_08);
                SCR_SetCameraNotPastScreen(3.2f);
            }
        }


        /// <summary>
        /// Fourth wave: three starting enemies and five replacements, with leroyID04 and
        /// leroyJumpKickID04 each releasing two.
        /// </summary>
        private void GLS_State_08()
        {
            // wait for camera to pass

            if (SCR_HasCameraPastScreen(2.8f))
            {

                int leroyID04 = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.PowerPill, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 1.0f, 0.5f);

                int leroyKickID04 = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy_Kick, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.DeathPill, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 0.0f, 0.5f);

                int leroyJumpKickID04 = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy_JumpJick, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.PowerPill, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 5.0f, 0.8f);

                // Killing leroyID04 releases both a Barger and a Leroy from the right.
                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Barger, CharacterWorldIDs.AutoGenerate, leroyID04,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 0.0f, 0.15f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate, leroyID04,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 0.0f, 0.5f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate, leroyKickID04,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 0.0f, 0.25f);

                // Killing leroyJumpKickID04 releases a second Leroy_JumpJick from the right and a
                // Leroy from the left.
                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Leroy_JumpJick, CharacterWorldIDs.AutoGenerate, leroyJumpKickID04,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 0.0f, 0.85f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate, leroyJumpKickID04,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 0.0f, 0.15f);

                SetCurrentState(GLSLevelStateIDs.ST_09);
            }
        }



        /// <summary>
        /// Waits for the fourth wave, then opens the camera to 4.0 screens for the trigger at 3.6.
        /// </summary>
        private void GLS_State_09()
        {
            // wait for everyone to die

            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                SetCurrentState(GLSLevelStateIDs.ST_10);
                SCR_SetCameraNotPastScreen(4.0f);
            }
        }


        /// <summary>
        /// Fifth wave: five starting enemies, but only the first two IDs are kept, so only those
        /// two have replacements.
        /// </summary>
        private void GLS_State_10()
        {
            // wait for camera to pass

            if (SCR_HasCameraPastScreen(3.6f))
            {

                int leroyID05 = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.PowerPill, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 1.0f, 0.5f);

                // In this wave Woman_Yolanda is one of the starting enemies, and its ID releases a
                // Leroy on death.
                int womanYolandaID05 = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Woman_Yolanda, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 0.0f, 0.5f);

                // These three spawns have no follow-ups, so their return values are discarded.
                World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy_JumpJick, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 3.0f, 0.8f);

                World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.GoldBar, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 3.0f, 0.8f);

                World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy_JumpJick, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 5.0f, 0.1f);

                // The Leroy that replaces leroyID05 carries a drunk pill.
                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate, leroyID05,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.DrunkPill, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 0.0f, 0.15f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate, womanYolandaID05,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 1.0f, 0.5f);

                SetCurrentState(GLSLevelStateIDs.ST_11);
            }
        }


        /// <summary>
        /// Waits for the fifth wave, then opens the camera to 4.8 screens for the trigger at 4.4.
        /// </summary>
        private void GLS_State_11()
        {
            // wait for everyone to die

            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                SetCurrentState(GLSLevelStateIDs.ST_12);
                SCR_SetCameraNotPastScreen(4.8f);
            }
        }

        /// <summary>
        /// Sixth wave: four starting enemies, with two Leroys both queued on leroyID06.
        /// </summary>
        private void GLS_State_12()
        {
            // wait for camera to pass


            if (SCR_HasCameraPastScreen(4.4f))
            {

                int leroyID06 = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.DrunkPill, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 0.0f, 0.5f);

                // A ScareD joins from the left; its ID is not kept, so nothing follows its death.
                World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.ScareD, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 0.0f, 0.5f);
                
                World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.PowerPill, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 3.0f, 0.8f);

                World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.GoldBar, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 3.0f, 0.8f);

                // Killing leroyID06 releases two Leroys, one from each side.
                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate, leroyID06,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 0.0f, 0.15f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate, leroyID06,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 0.0f, 0.6f);

                SetCurrentState(GLSLevelStateIDs.ST_13);
            }
        }


        /// <summary>
        /// Before the last wave the camera limit is given as a world position through
        /// SCR_SetCameraNotPast_Position instead of as a screen count like the earlier stages.
        /// </summary>
        private void GLS_State_13()
        {
            // wait for everyone to die

            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                // Setting the state before changing the limit does no harm here, because neither
                // call depends on the other inside this method.
                SetCurrentState(GLSLevelStateIDs.ST_14);
                SCR_SetCameraNotPast_Position(66);
            }
        }


        /// <summary>
        /// The trigger at 5.2 screens keeps the 0.8 step from the earlier spawn states (4.4 + 0.8),
        /// even though the limit just set was a position and not 5.6 screens.
        /// </summary>
        private void GLS_State_14()
        {
            // wait for camera to reach destination

            if (SCR_HasCameraPastScreen(5.2f))
            {
                // The last wave before the boss: a Barger from the left and a Woman_Yolanda from
                // the right, each carrying a gold bar, with no follow-ups.
                World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Barger, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.GoldBar, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left, 3.0f, 0.1f);

                World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Woman_Yolanda, CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.GoldBar, WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right, 1.0f, 0.5f);
                
                // The next state checks for deaths itself, so this wave has to be cleared inside
                // GLS_Boss_Arrive and not in a separate wait state.
                SetCurrentState_Boss_Arrive();
            }
        }


        /// <summary>
        /// Both conditions must hold: the final wave is dead and the camera is close to passing
        /// position 65, which is just short of the limit of 66 set in GLS_State_13.
        /// </summary>
        private void GLS_Boss_Arrive()
        {
            // wait for both players to pass boss area
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders() && World.BG.IsCameraCloseToPassingPosition(65f))
            {
                // Setting both the limit and the move target to the same value locks the view on
                // the boss arena.
                World.BG.SetCameraNotPastPosition(SCR_Last_Cemetery);
                World.BG.SetCameraMoveToPosition(SCR_Last_Cemetery);

                // All level music is stopped before the boss track starts, so the graveyard music
                // does not keep playing under it.
                AudioManager.StopAllLevelMusic();
                AudioManager.PlayMusic(MusicNames.BossMusic);

                // The boss uses the fixed ID Lv2_Boss_Zombie rather than AutoGenerate, and it is
                // placed at an exact position with a heading of 4.712389 radians (3π/2) instead of
                // spawning from a side.
                World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Zombie, CharacterWorldIDs.Lv2_Boss_Zombie,
                    GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet,
                    new Microsoft.Xna.Framework.Vector3(74.549995f, 0, 2f), 4.712389f);

                // GoToNext moves on to Boss_Speech, which is registered right after Boss_Arrive.
                SetCurrentState_GoToNext();
            }
        }


        /// <summary>
        /// Everything before the first timed check runs on every call for as long as this state is
        /// current, so the control points, auto control and character pause are set again each time
        /// rather than once.
        /// </summary>
        private void GLS_Boss_Speech()
        {
            // Two points at the boss stand-point X with Z of 1.5 and 3 give the automatic control
            // its targets while players are not in control during the speech.
            Microsoft.Xna.Framework.Vector3 controlPointA01 = new Microsoft.Xna.Framework.Vector3(SCR_StandPoint_CemeteryBoss, 0, 1.5f);
            Microsoft.Xna.Framework.Vector3 controlPointB01 = new Microsoft.Xna.Framework.Vector3(SCR_StandPoint_CemeteryBoss, 0, 3f);
            World.LevelEvents.SetAutoControlPoints(controlPointA01, controlPointB01);
            World.LevelEvents.SetAutoControlState(true);
            World.SetPauseState(PauseState.Pause_Characters);

            // The dialogue alternates between zombie and player portraits at counter times 3, 6, 9
            // and 12; each IsAtTime check is separate, so one line can be retimed without
            // affecting the others.
            if(inStateCounter.IsAtTime(3.0f))
            {
                HUDManager.WriteToTextBar(HUDElementRectangle.ZombieHeadBig, "Eurrrgg.......\nHello", 150);
            }

            if (inStateCounter.IsAtTime(6.0f))
            {
                HUDManager.WriteToTextBar(HUDElementRectangle.IanHeadBig, "What? you want to\neat my brains", 150);
            }

            if (inStateCounter.IsAtTime(9.0f))
            {
                HUDManager.WriteToTextBar(HUDElementRectangle.ZombieHeadBig, "Eurrrgg.......\nNo trouble please\nI am a pacifist", 150);
            }

            if (inStateCounter.IsAtTime(12.0f))
            {
                HUDManager.WriteToTextBar(HUDElementRectangle.IanHeadBig, "And then you want to...", 120);
            }


            // IsPastTime is used for the exit, not IsAtTime, so the state still ends if the
            // counter passes 14 between calls; after the last line at 12 this leaves a gap of 2.
            if (inStateCounter.IsPastTime(14.0f))
            {
                // Auto control and the pause are released before the state changes; otherwise the
                // fight would begin with characters frozen and under automatic control.
                World.LevelEvents.SetAutoControlState(false);
                World.SetPauseState(PauseState.UnPause_Characters);
                SetCurrentState_GoToNext();
            }
        }


        /// <summary>
        /// The level ends only when every non-bystander, the boss included, is dead and the players
        /// are still alive, so a player death during the fight does not lead to the level's ending.
        /// </summary>
        private void GLS_Boss_Fight()
        {
            if (LevHelp_HaveAllDiedExceptTheBystanders_And_PlayersAreAlive())
            {
                // The ending begins with the short delay state; the fade, scoring and move to the
                // next level follow through the end states registered above.
                SetCurrentState_EndStates_BeginEndingShortTimeDelay();
            }
        }



    
    
    }
}
