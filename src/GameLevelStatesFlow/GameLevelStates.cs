using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using EddsXNAPatternsV2;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.GameWorld;
using SkinningSample.HUD;
using SkinningSample.Gamer;
using SkinningSample.FrontEnd;


namespace SkinningSample.GameLevelStatesFlow
{
    public abstract class GameLevelStates
    {      
        #region HELP Fields (to reduce work each level)

        /// <summary>
        /// Indices outside 0 to 4 throw in auxCounters; unlike the aux bools, there is no range
        /// guard.
        /// </summary>
        private const int NumberOfAuxCounters = 5;
        /// <summary>
        /// GetAuxBool and SetAuxBool ignore indices outside 0 to 9. This value is also reused as
        /// the growth step of the state array.
        /// </summary>
        private const int NumberOfAuxBools = 10;

        // screen positions
        // the first screen is from 0 to 10.5.
        //
        protected const float SCR1 = 3.15f; // camera position for screen 1
        /// <summary>
        /// Screens are 10.5 units apart, starting from SCR1. For example, 3.15 + 1 * 10.5 = 13.65,
        /// which matches SCR_GetCamPosForScreen.
        /// </summary>
        protected const float SCR2 = 13.65f;
        protected const float SCR3 = 24.15f;
        protected const float SCR4 = 34.65f;
        protected const float SCR5 = 45.15f;

        /// <summary>
        /// Not on the 10.5 grid: 45.15 + 6 = 51.15.
        /// </summary>
        protected const float SCR_Last = 51.15f; // last screen, and global values

        // THe buildings should slow on the last screen, but not be stopped too early as you need to do all level events on a screen
        // Explicitly position the camera at the end of the buildings for a boss
        //
        protected const float SCR_Last_Cemetery = 72.2f;
        protected const float SCR_Last_Lab = 138.84f;
        protected const float SCR_Last_Mansion = 47.25f;
        
        // you need this to be larger otherwise you get rapid oscillation over repeated screens
        // you need the events to finish before the final screen comes into play
        //
        private const float SCR_PreviouScreenTrigger = 6f; 

        // Boss should come on screen after the events have finished on the last screen
        // 

        // Determines trigger for switch to Boss music and graphic
        // probably need to add a bit, to make sure all the minions are on the screen before the boss comes on
        //
        protected const float SCR_Trigger_CemeteryBoss = SCR_Last_Cemetery - SCR_PreviouScreenTrigger; //  66.2f;
        protected const float SCR_Trigger_LabBoss = SCR_Last_Lab - SCR_PreviouScreenTrigger; // 132.84f;
        protected const float SCR_Trigger_MansionBoss = SCR_Last_Mansion - SCR_PreviouScreenTrigger; // 41.25f;

        // The boss stand point is 3.15 units before the last screen position
        private const float SCR_StandPointRelLastScreen = 3.15f;
        protected const float SCR_StandPoint_CemeteryBoss = SCR_Last_Cemetery - SCR_StandPointRelLastScreen; //  69.049995f;
        protected const float SCR_StandPoint_LabBoss = SCR_Last_Lab - SCR_StandPointRelLastScreen; // 135.69f;
        protected const float SCR_StandPoint_MansionBoss = SCR_Last_Mansion - SCR_StandPointRelLastScreen; // 44.1f;






        // old positions
        protected const float SCR1_5 = 8.4f;
        protected const float SCR2_5 = 18.9f;
        protected const float SCR3_5 = 29.4f;
        protected const float SCR4_5 = 39.9f;
        /// <summary>
        /// Only 3 past SCR5, not 5.25.
        /// </summary>
        protected const float SCR5_5 = 48.15f;



        // need to be careful here if you do this
        // the last screen is still going
        //
        protected const float SCR_LastScreenNearLeftEdge = 48f; // to ensure writing is still within screen
        protected const float SCR_LastScreenCharacterStandPoint = SCR_LastScreenNearLeftEdge + 0.5f; 

        #endregion


        #region Data
        // level flow variables
        //
        private int currentStepState;
        private bool haveChangedState;

        // Notifications which are sent to GameLevelManager, which handles what to do
        //
        public bool startNextLevelNotification;
        public bool gameFinishedGotoGameStoryScreenNotification;

        // state machine
        //
        GameLevelStateDelegates[] levelStates;

        // Timers etc
        //
        protected CounterTimer frameCounter;
        protected CounterTimer inStateCounter; // counter is stopped on entering state, used for level AI and not game running
        protected CounterTimer[] auxCounters;
        private bool[] auxBools;
        #endregion

        #region abstract methods
        protected abstract void BuildLevelStates();
        protected abstract void ResetForLevelStartDerived();
        #endregion


        #region Derived Helpers For States

        protected float TimeInLevel_Seconds
        {
            get
            {
                return this.frameCounter.Time_Seconds;
            }
        }
        protected float TimeInState_Seconds
        {
            get
            {
                return this.inStateCounter.Time_Seconds;
            }
        }

        #endregion


        #region Construction & Helpers

        public GameLevelStates()
        {
            // level flow variables
            //
            levelStates = new GameLevelStateDelegates[ 20];
            currentStepState = 0;
            haveChangedState = false;
            startNextLevelNotification = false;
            gameFinishedGotoGameStoryScreenNotification = false;

            // timers
            //
            this.frameCounter = new CounterTimer(false);
            this.inStateCounter = new CounterTimer(false);

            this.auxCounters = new CounterTimer[ NumberOfAuxCounters];
            for (int i = 0; i < this.auxCounters.Length; i++)
            {
                this.auxCounters[i] = new CounterTimer(false);
            }

            auxBools = new bool[ NumberOfAuxBools];

            // This is a virtual call from the base constructor, so derived field initializers have
            // already run, but derived constructor bodies have not.
            this.BuildLevelStates();

            // ResetForNewLevel also calls ResetForLevelStartDerived, so the derived reset runs
            // before the derived constructor body.
            this.ResetForNewLevel(); // call in base constructor, so all dervived stuff is final set
        }


        protected void AddState(int i, GameLevelStateDelegates state)
        {
            this.ValidateListIncreaseIfNecessary( i);

            this.levelStates[ i] = state;
        }
        protected void AddState( GLSLevelStateIDs stateIDs,  GameLevelStateDelegates state)
        {
            AddState((int)stateIDs, state);
        }

        private void ValidateListIncreaseIfNecessary( int i)
        {
            if (i >= this.levelStates.Length)
            {
                // Grows by NumberOfAuxBools (10) slots, not by the needed amount. An index more
                // than 10 past the current length still throws in AddState. For example, with
                // length 20 and index 35, the array grows only to 30.
                int n = this.levelStates.Length + NumberOfAuxBools;
                GameLevelStateDelegates[] arr = new GameLevelStateDelegates[n];
                this.levelStates.CopyTo( arr, 0);
                this.levelStates = arr;
            }
        }

        protected void SetCurrentState(int newState)
        {
            this.haveChangedState = true;
            this.currentStepState = newState;
        }
        protected void SetCurrentState(GLSLevelStateIDs stateIDs)
        {
            SetCurrentState((int)stateIDs);
        }
        protected void SetCurrentState_GoToNext()
        {
            this.SetCurrentState(this.currentStepState + 1);
        }
        // not sure if will be used
        public void ResetForLevelStart()
        {
            this.currentStepState = 0;
            this.ResetForLevelStartDerived();
        }
        protected void ResetAuxBools()
        {
            for (int i = 0; i < this.auxBools.Length; i++)
            {
                this.auxBools[i] = false;
            }
        }
        protected void ResetAuxCounters()
        {
            for (int i = 0; i < this.auxCounters.Length; i++)
            {
                this.auxCounters[i].Stop();
            }
        }
        private void ResetForNewState()
        {
            this.ResetAuxBools();
            this.inStateCounter.RestartFromBeginning();
        }
        public void ResetForNewLevel()
        {
            // Unlike ResetForLevelStart, this also clears the pending state change, the
            // notifications and all timers.
            this.currentStepState = 0;
            this.haveChangedState = false;

            this.startNextLevelNotification = false;
            this.gameFinishedGotoGameStoryScreenNotification = false;

            this.frameCounter.RestartFromBeginning();
            // The in-state counter is stopped here, and ResetForNewState below restarts it from
            // the beginning.
            this.inStateCounter.Stop();
           
            ResetForNewState();

            this.ResetForLevelStartDerived();
        }
        protected bool GetAuxBool( int i)
        {
            if (i < 0 || i >= NumberOfAuxBools)
            {
                // evil default
                return false;
            }
            else
            {
                return this.auxBools[i];
            }
        }
        protected void SetAuxBool( int i, bool true_or_false)
        {
            if (i < 0 || i >= NumberOfAuxBools)
            {
                // evil default
                return;
            }
            else
            {
                this.auxBools[ i] = true_or_false;
            }
        }
        #endregion


        #region Update & Level helpers called every frame
        public void Update()
        {
            // wait for any reset input, sort out at the end after allowing previous level to end
            // better to do here globally like this
            //
            GamePlayers.IsSuitableTimeToJoinGame = true;

            // A state change made during the previous frame is applied before the new state runs,
            // so the new state sees cleared aux bools and an in-state counter restarted from its
            // beginning. Its IsAtBeginning checks therefore fire on its first frame.
            if (this.haveChangedState)
            {
                this.ResetForNewState();
                this.haveChangedState = false;
            }

            // No bounds check here: a state ID that is past the array or never passed to AddState
            // makes this throw or call a null delegate. Every state reached through
            // SetCurrentState_GoToNext needs a delegate at the next index.
            GameLevelStateDelegates state = this.levelStates[ this.currentStepState];
            state();

            // Counters advance after the state has run, so a state's first call sees its counter
            // at the beginning, and the timed checks trigger one frame after the counter reaches
            // them.
            UpdateCounters();
        }
        private void UpdateCounters()
        {
            this.frameCounter.Update();
            this.inStateCounter.Update();
            foreach (CounterTimer aux in this.auxCounters)
            {
                aux.Update();
            }
        }

        #endregion



        #region Level Helpers
        public void Debug_DrawTimeAndCameraPosition()
        {
            float pos = World.BG.GetCamera().CameraTrackPosition;
            
            HUDManager.Debug_DrawCamPosAndTime( pos, this.TimeInLevel_Seconds);
        }
        //
        private int AddCharacterToWorld(CharacterNames characterName, CharacterWorldIDs id, float amount_left_or_right, float playarea_depth_0_1, PickupItemType itemCarrying, WorldCharacterSpecialProperty special)
        {
            // Returns 0 without adding anything to the world.
            int characterID = 0;
            return characterID;
        }
        private int AddCharacterToWorld(CharacterNames characterName, CharacterWorldIDs id, SideSpawnedFrom appearsFromThisSide, GameLevelEventSpecialProperty prop, int SpawnedOnDeathOfCharacterID)
        {
            int characterID = 0;
            return characterID;
        }

        protected void LevHelp_DisallowJoiningThisFrame()
        {
            GamePlayers.IsSuitableTimeToJoinGame = false;
        }


        
        protected void LevHelp_ResetManyDifferentAndVariedStatesForNewLevel()
        {
            // set world to be playable now
            //
            World.SetPauseState(PauseState.UnPause_Characters_and_WholeGame);

            // make sure characters can join
            //
            GamePlayers.AllowJoining();

            // just in case still drawing stuff
            //
            HUDManager.StopDrawingStageCompleteRoundupInfoText();

            // t is computed but never read.
            float t = GeneralMathsHelpers.MapTo(0, 60, 0, 0.8f, this.inStateCounter.Frame);

            HUDManager.FadeToBlack(0f);
        }

        protected void LevHelp_SetPlayerPositionsAndRelenishEnergyForStart()
        {
            World.SetHumanPlayerPosition(PlayerNumber.PlayerOne, new Vector3(1, 0, 1.5f));
            World.SetHumanPlayerPosition(PlayerNumber.PlayerTwo, new Vector3(1, 0, 3));
            World.Energy_ResetEnergyToFullLife(PlayerNumber.PlayerOne);
            World.Energy_ResetEnergyToFullLife(PlayerNumber.PlayerTwo);
        }


        protected void LevHelp_StartMusicForLevelStart(MusicNames levMusic)
        {
            AudioManager.StopAllLevelMusic();
            AudioManager.PlayMusic( levMusic);
        }
        protected void LevHelp_FinishedLevel_DifferentAndVariedStates()
        {
            // set pause state for everyone except bystanders
            //
            World.SetPauseState(PauseState.Pause_Characters);

            
            // stop anyone joining next level which starts immeiately while people are dying
            //
            GamePlayers.StopFromJoining();

            // start drawing info boxes
            //
            HUDManager.StartDrawingStageCompleteRoundupInfoText();
        }

        /// <summary>
        /// Returns true only when every non-bystander has died and at least one player is still
        /// playing.
        /// </summary>
        protected bool LevHelp_HaveAllDiedExceptTheBystanders_And_PlayersAreAlive()
        {
            bool playersAlive = false;

            bool firstCondition = World.LevelEvents.HaveAllDiedExceptTheBystanders();

            if (firstCondition)
            {
                playersAlive = GamePlayers.IsAnyonePlaying;
            }

            return playersAlive;
        }
        
        protected void SetCurrentState_DummyEnd()
        {
            this.SetCurrentState( GLSLevelStateIDs.DummyEnd);
        }
        protected void SetCurrentState_Boss_Arrive()
        {
            this.SetCurrentState( GLSLevelStateIDs.Boss_Arrive);
        }
        protected void SetCurrentState_EndStates_BeginEndingShortTimeDelay()
        {
            // EndStates_BeginEndingShortTimeDelay
            //
            this.SetCurrentState( GLSLevelStateIDs.EndLevelState_Begin);
        }
        protected void SetCurrentState_EndStates_FadeOutAndScoring()
        {
            // EndStates_FadeOutAndScoring
            //
            this.SetCurrentState( GLSLevelStateIDs.EndLevelState_FadeAndScoring);
        }
        protected void SetCurrentState_EndStates_FinisedScoring_OnToNextLevel()
        {
            // EndStates_FinisedScoring_OnToNextLevel
            //
            this.SetCurrentState( GLSLevelStateIDs.EndLevelState_FinisedScoring_OnToNextLevel);
        }

        #endregion

        #region Other HELPER Methods

        // Base class helpers
        //
        protected void GLS_DummyEnd()
        {
            // Do nothing
            //
        }
        protected void GLS_EndLevelStates_ShortTimeDelay()
        {
            // prevent any more spawned characters when character dies
            //
            World.LevelEvents.EventProcess_DoNotAllowDeathAndRemoval();

            if (inStateCounter.IsAtBeginning())
            {
                // don't want pause in middle of these events
                // - leave that until level is completed (so that all enemies have died first, or are off screen
            }

            // The stage clear appears 2 seconds in, and the state moves on after 5 seconds.
            if (this.inStateCounter.IsAtTime(2f))
            {
                HUDManager.StartDrawingStageClear();
                AudioManager.StopAllLevelMusic();
                AudioManager.PlaySound(SoundNames.StageClear);
            }

            // Strictly greater than 5, so the switch happens on the first update after the 5
            // second mark.
            if (this.inStateCounter.Time_Seconds > 5.0f)
            {
                LevHelp_DisallowJoiningThisFrame();
                this.SetCurrentState_EndStates_FadeOutAndScoring();
            }
        }
        protected void GLS_EndLevelStates_FadeOutAndScoring()
        {
            LevHelp_DisallowJoiningThisFrame();

            if (this.inStateCounter.IsAtBeginning())
            {
                LevHelp_FinishedLevel_DifferentAndVariedStates();
            }

            //  Press Button During Roundup Stage
            //
            if (this.inStateCounter.IsPastTime( 4) && GamePlayers.CheckForInGameUIPresses_Start_Or_Button_A())
            {
                // if it's counter then it would be on screen at least 3 seconds
                // however its stop/start/pausable
               HUDManager.Hack_UnpauseDrawingStageCompleteRoundupInfoText();
            }


            float maxOpacity = 1f;
            // Fades from clear to fully black over the first 30 frames of the state, then holds at
            // 1 if MapTo clamps.
            float opacity = GeneralMathsHelpers.MapTo(0f, 30f, 0f, maxOpacity, this.inStateCounter.Frame);
            HUDManager.FadeToBlack(opacity);

                // The state only moves on once the roundup text has finished, however long the
                // fade has been complete.
                if (HUDManager.HasEndedDrawingStageCompleteRoundupInfoText())
                {
                    // the next state waits until the screen is fully black before restarting next level
                    // and sends the notification.
                    //

                    this.SetCurrentState_EndStates_FinisedScoring_OnToNextLevel();
                }
              
            
        }
        protected void GLS_EndLevelStates_FinisedScoring_OnToNextLevel()
        {

            LevHelp_DisallowJoiningThisFrame(); // may be more than one frame delay


            // Schedule level change to happen after end game stuff has finished

            // Fancy way of entering finsh full black
            //
            HUDManager.FadeToBlack(1);

            // Fires once, on frame 30 of this state, after the screen has been held black.
            if (this.inStateCounter.IsAtFrame(30))
            {
                GLS_FinishUpLevel_MarkForReplacement();
            }

        }

        private void GLS_FinishUpLevel_MarkForReplacement()
        {
            // Just done a level. If this is the last "level" of the game then exit back to
            // Game Story Screen which will start the game off again
            // (The last "level" is the last backdrop so manager will check for last backdrop or not)
            //
            if (World.LevelEvents.CurrentLevel_IsLastLevel())
            {
                gameFinishedGotoGameStoryScreenNotification = true;
            }
            else
            {
                // Prime Next Level, but don't change game level state until ContentLoadingScreen has finished loading next level
                //
                World.LevelEvents.CurrentLevel_Increment();
                PrimingScreen.SetLevelToPrimeAndLoad(World.LevelEvents.CurrentLevel); 
                
                this.startNextLevelNotification = true;
            }
        }

        #region Screen Position Helpers

        protected float SCR_GetCamPosForScreen(int i)
        {
            // Negative screen numbers clamp to screen 0 (3.15). There is no upper clamp.
            if (i < 0)
            {
                i = 0;
            }

            // For example, screen 2 gives 3.15 + 21 = 24.15, which is SCR3.
            float pos = SCR1 + i * 10.5f;
            return pos;
        }
        protected float SCR_GetCamPosForScreen( float f)
        {
            if (f < 0)
            {
                f = 0;
            }
            // Fractional screens interpolate. For example, 1.5 gives 3.15 + 15.75 = 18.9, which is
            // SCR2_5.
            float pos = SCR1 + f * 10.5f;
            return pos;
        }
        protected float SCR_GetPosWithinScreen( int i, float percentwithinScreen_0_to_1)
        {
            if (i < 0)
            {
                i = 0;
            }
            if (percentwithinScreen_0_to_1 < 0f)
            {
                percentwithinScreen_0_to_1 = 0;
            }
            else if (percentwithinScreen_0_to_1 > 1f)
            {
                percentwithinScreen_0_to_1 = 1;
            }

            // camera of screen I
            float cam = SCR1 + i * 10.5f;

            // relative position within screen i in world space units
            float rel = -3.05f + (percentwithinScreen_0_to_1 * 6.1f);

            return cam + rel;
        }

        protected bool SCR_HasCameraPastScreen(float fScreen)
        {
            float camPos = this.SCR_GetCamPosForScreen( fScreen     );
            return World.BG.HasCameraPastPosition( camPos);
        }
        protected void SCR_SetCameraNotPastScreen( int i)
        {
            World.BG.SetCameraNotPastPosition( SCR_GetCamPosForScreen( i));
        }
        protected void SCR_SetCameraNotPastScreen(float fScreen)
        {
            World.BG.SetCameraNotPastPosition( SCR_GetCamPosForScreen( fScreen));
        }
        protected void SCR_SetCameraNotPast_Position(float positionMetres)
        {
            World.BG.SetCameraNotPastPosition( positionMetres);
        }

        #endregion

        #endregion
    }
}
