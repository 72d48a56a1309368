/*
 * Runs the two-player session for a level: credits, which controller port belongs to which side,
 * joining mid-game, respawning, and the continue and game over countdowns. Level code starts a
 * game with StartNewGame or StartNextLevel, then calls Update_ForUseWithin_GameLevel once per
 * frame. Each update checks start presses, respawns characters that are off screen, opens the
 * continue or game over sequence when nobody is playing, advances those timers, then updates both
 * players. All state is static and shared by every caller; the static constructor builds both
 * players and timers before any of this runs.
 */
using Microsoft.Xna.Framework;

using SkinningSample.Input;
using SkinningSample.GameWorld;
using SkinningSample.FrontEnd;
using SkinningSample.Gamer;
using System.Diagnostics;
using EddsXNAPatternsV2;


namespace SkinningSample.Gamer
{
    /// <summary>
    /// Joybutton_Start : Which player pressed start and encodes which player the start button was pressed on
    /// PlayerNumber : Is it player1 or player two etc
    /// Joypad Number : Which Controller Port was each player associated with. Uses the xbox360 number in EG  PlayerIndex.One
    /// </summary>
    public static class GamePlayers
    {
        #region Attributes

        /// <summary>
        /// Shared pool of credits for both sides; each successful join spends one through
        /// TryToUseCredit, and it is only refilled by ResetForNewGame.
        /// </summary>
        private static int creditsLeft;
        /// <summary>
        /// Credits given at the start of every new game; StartNewGame spends one of them at once on
        /// player one, leaving 5.
        /// </summary>
        private const int StartCreditsAmount = 6;


        // Variables for the continue and game over sequence
        public static GamePlayer PlayerOne;
        /// <summary>
        /// Both players always exist; whether a side is in the game is read from IsPlayingGame, not
        /// from null checks.
        /// </summary>
        public static GamePlayer PlayerTwo;
        /// <summary>
        /// Both timers are counted in frames and are advanced only inside their own Update sequence
        /// methods, so they stand still while their dialog is inactive.
        /// </summary>
        private static CounterTimer gameOverTimer, continueTimer;

        // Information stored so that player sides remain correct for the time being
        private static GlobalIdentifiers.PlayerSide[] joyIndexAssociatedWithSide;

        /// <summary>
        /// These two flags gate the dialogs so each sequence is started only once, and together
        /// they decide AllowPausingInGameLevel.
        /// </summary>
        private static bool isContinueDialogActive;
        private static bool isGameOverDialogActive;

        /// <summary>
        /// Set from outside; while false, CheckForPressStartToJoinGame ignores all start presses.
        /// </summary>
        private static bool isSuitableTimeToJoinGame;

        #endregion

        #region Properties

        /// <summary>
        /// Counts how many of the four ports have ever been given a side this game. For example,
        /// port One on PlayerOneSide and the rest on NullSide gives 1.
        /// </summary>
        private static int NumberOfDifferentJoystickPortsUsedSoFar
        {
            get
            {
                int numberUsedSoFar = 0;
                // The four checks match the four slots allocated in the static constructor, one
                // per PlayerIndex value.
                if (joyIndexAssociatedWithSide[0] == GlobalIdentifiers.PlayerSide.PlayerOneSide || joyIndexAssociatedWithSide[0] == GlobalIdentifiers.PlayerSide.PlayerTwoSide)
                    numberUsedSoFar++;
                if (joyIndexAssociatedWithSide[1] == GlobalIdentifiers.PlayerSide.PlayerOneSide || joyIndexAssociatedWithSide[1] == GlobalIdentifiers.PlayerSide.PlayerTwoSide)
                    numberUsedSoFar++;
                if (joyIndexAssociatedWithSide[2] == GlobalIdentifiers.PlayerSide.PlayerOneSide || joyIndexAssociatedWithSide[2] == GlobalIdentifiers.PlayerSide.PlayerTwoSide)
                    numberUsedSoFar++;
                if (joyIndexAssociatedWithSide[3] == GlobalIdentifiers.PlayerSide.PlayerOneSide || joyIndexAssociatedWithSide[3] == GlobalIdentifiers.PlayerSide.PlayerTwoSide)
                    numberUsedSoFar++;

                return numberUsedSoFar;
            }
        }

        public static bool IsSuitableTimeToJoinGame
        {
            get { return isSuitableTimeToJoinGame; }
            set { isSuitableTimeToJoinGame = value; }
        }

        public static bool IsAnyonePlaying
        {
            // True while either side is in the game; when this turns false CheckForContinueMessage
            // opens the continue or game over sequence.
            get { return PlayerOne.IsPlayingGame || PlayerTwo.IsPlayingGame; }
        }

        public static bool AreThereCreditsLeft
        {
            // Zero or below counts as no credits; TryToUseCredit keeps the count from going under
            // zero.
            get { return (creditsLeft > 0) ? true : false; }
        }

        public static int NumberOfCreditsLeft
        {
            get { return creditsLeft; }
        }

        public static bool AllowPausingInGameLevel
        {
            get
            {
                // Pausing is refused while the continue or game over dialog is showing.
                return (isContinueDialogActive || isGameOverDialogActive) ? false : true;
            }
        }

  

        #endregion

        /// <summary>
        /// Allocates the port table before ResetForNewGame, which writes into all four slots and
        /// would fail on a null array.
        /// </summary>
        static GamePlayers()
        {
            creditsLeft = StartCreditsAmount;

            PlayerOne = new GamePlayer(GlobalIdentifiers.PlayerSide.PlayerOneSide);
            PlayerTwo = new GamePlayer(GlobalIdentifiers.PlayerSide.PlayerTwoSide);

            // One slot per controller port, indexed by (int)PlayerIndex, holding the side that
            // port last played on.
            joyIndexAssociatedWithSide = new GlobalIdentifiers.PlayerSide[4];

            gameOverTimer = new CounterTimer(false);
            continueTimer = new CounterTimer(false);

            // ResetForNewGame sets the credits again, so the assignment above is repeated; it also
            // clears the port table and stops both timers.
            ResetForNewGame();
        }

        #region CONTINUE Set and Reset functions
        /// <summary>
        /// Full Reset
        /// </summary>
        private static void ResetForNewGame()
        {
            // A full reset refills credits and forgets every port-to-side link, unlike
            // ResetForNewLevel which keeps both.
            creditsLeft = StartCreditsAmount;
            joyIndexAssociatedWithSide[0] = joyIndexAssociatedWithSide[1] = joyIndexAssociatedWithSide[2] =
                joyIndexAssociatedWithSide[3] = GlobalIdentifiers.PlayerSide.NullSide;
            PlayerOne.ResetForNewGame();
            PlayerTwo.ResetForNewGame();                      

            isContinueDialogActive = false;
            isGameOverDialogActive = false;

            isSuitableTimeToJoinGame = false;

            gameOverTimer.Stop();
            continueTimer.Stop();
        }

        /// <summary>
        /// Semi Reset to keep some state
        /// </summary>
        private static void ResetForNewLevel()
        {
            // Keeps credits and the port table so players carry their sides and controllers into
            // the next level.
            PlayerOne.ResetForNewLevel();
            PlayerTwo.ResetForNewLevel();

            isContinueDialogActive = false;
            isGameOverDialogActive = false;

            isSuitableTimeToJoinGame = false;

            gameOverTimer.Stop();
            continueTimer.Stop();
        }
        #endregion

        #region General functions - refactor these
        private static GamePlayer GetPlayer(GlobalIdentifiers.PlayerSide side)
        {
            // Any side other than PlayerOneSide, including NullSide, resolves to PlayerTwo.
            return (side == GlobalIdentifiers.PlayerSide.PlayerOneSide) ? PlayerOne : PlayerTwo;
        }
        #endregion

        #region Adding multple players in valid sequences

        /// <summary>
        /// Gateway to level 
        /// level should call this to start a new games
        /// </summary>
        public static void StartNewGame(PlayerIndex joy_index)
        {
            // Reset must come first: it clears the port table and restores credits that
            // AddNewPlayer then spends.
            ResetForNewGame();
            AddNewPlayer(GlobalIdentifiers.PlayerSide.PlayerOneSide, joy_index);
        }

        /// <summary>
        /// Gateway to level
        /// level should call this to continue existing game
        /// </summary>
        public static void StartNextLevel()
        {
            // Reset clears the dialogs and timers, then players still flagged as playing are put
            // back into the world without spending credits.
            ResetForNewLevel();
            AddExisitingPlayersToLevel();
        }

        /// <summary>
        /// Check for credits, if there are no credits left do nothing. Otherwise allow them to join
        /// Deducts a credit for the joining player
        /// </summary>
        /// <param name="side">Needed so that two players can join on the same side, only very obsure circumstances should this be needed</param>
        /// <returns></returns>
        private static bool AddNewPlayer(GlobalIdentifiers.PlayerSide side,PlayerIndex joy_index)
        {
            // The credit is taken before anything else; with none left the call returns false and
            // changes nothing.
            if (!TryToUseCredit())
            {   
                return false;
            }

            // A join ends any running continue countdown, restoring level music and unpausing
            // characters.
            StopContinueDialogSequence();      

            PlayerInput JoypadWhichControlsPlayer = Joypads.GetJoypad(joy_index);
            
            if (side == GlobalIdentifiers.PlayerSide.PlayerOneSide)
            {
                PlayerOne.StartGameInitialisation(GlobalIdentifiers.PlayerSide.PlayerOneSide, JoypadWhichControlsPlayer);
                AddHumanPlayerToWorld(PlayerOne);

                // Recording the port here lets a later rejoin on this port return to the same
                // side.
                joyIndexAssociatedWithSide[(int)joy_index] = GlobalIdentifiers.PlayerSide.PlayerOneSide;
            }
            else if (side == GlobalIdentifiers.PlayerSide.PlayerTwoSide)
            {            
                PlayerTwo.StartGameInitialisation(GlobalIdentifiers.PlayerSide.PlayerTwoSide, JoypadWhichControlsPlayer);
                AddHumanPlayerToWorld(PlayerTwo);

                joyIndexAssociatedWithSide[(int)joy_index] = GlobalIdentifiers.PlayerSide.PlayerTwoSide;
            }
            return true;
        }


        /// <summary>
        /// When next level starts add players that already exist in this game to the world
        /// </summary>
        private static void AddExisitingPlayersToLevel()
        {
            // Only players with IsPlayingGame set are added; lives and credits are not touched
            // here.
            AddHumanPlayerToWorldIfTheyArePlaying(PlayerOne);
            AddHumanPlayerToWorldIfTheyArePlaying(PlayerTwo); 
        }

        private static bool TryToUseCredit()
        {
            // Never spends below zero, so a failed attempt leaves creditsLeft as it was.
            if (creditsLeft <= 0)
                return false;
            
            creditsLeft--;
            
            return true;
        }
        #endregion

        #region Update Joining and cotinue sequence
        public static void Update_ForUseWithin_GameLevel()
        {
            // Joins are checked before the continue check, so a start press this frame can make
            // someone playing before CheckForContinueMessage looks.
            CheckForPressStartToJoinGame();

            CheckForRespawnForNextLife(PlayerOne);
            CheckForRespawnForNextLife(PlayerTwo);

            // Runs after respawns so a player who just came back is counted as playing.
            CheckForContinueMessage();

            // Both sequence updates return at once unless their dialog flag is set.
            UpdateContinueDialogSequence();
            UpdateGameOverSequence();

            PlayerOne.Update();
            PlayerTwo.Update();
        }
        #endregion

        #region Continue Dialog Sequence & Game Over Sequence
        private static void StartContinueDialogSequence()
        {
            // The flag is set and the timer started here, but drawing the text and switching music
            // wait for the first update.
            isContinueDialogActive = true;

            continueTimer.Start();
            // Characters are paused while the countdown shows; StopContinueDialogSequence unpauses
            // them.
            World.SetPauseState(PauseState.Pause_Characters);
        }
        private static void StartGameOverSequence()
        {
            // Also started from the continue countdown when it runs out, not only when credits are
            // gone.
            AudioManager.PlaySound(SoundNames.Gameover);

            isGameOverDialogActive = true;

            gameOverTimer.Start();
            World.SetPauseState(PauseState.Pause_Characters);
        }

        private static void StopContinueDialogSequence()
        {
            // Undoes the music swap made in UpdateContinueDialogSequence and hides the countdown
            // text.
            AudioManager.ContinueMusicHack_LevelMusic_On_ContinueMusic_Off();
            AudioManager.StopContinueMusic();
            isContinueDialogActive = false;
            continueTimer.Stop();
            HUD.HUDManager.StopDrawingContinueText();

            World.SetPauseState(PauseState.UnPause_Characters);
        }
        private static void StopGameOverSequence()
        {
            isGameOverDialogActive = false;
            gameOverTimer.Stop();

            ScreenManager.RequestScreenChange(ScreenNames.TitleScreen);
        }

        /// <summary>
        /// Continue Sequencet
        /// </summary>
        private static void UpdateContinueDialogSequence()
        {
            // Nothing is advanced unless StartContinueDialogSequence has set the flag.
            if (!isContinueDialogActive) return;

            // Some work is purposefully left till next frame, to overcome slow responiveness of the HUD navigation code
            if (continueTimer.IsAtBeginning())
            {
                HUD.HUDManager.StartDrawingContinueText();
                AudioManager.ContinueMusicHack_LevelMusic_Off_ContinueMusic_On();
            }
                
    
            // The countdown length in timer frames, counted at 60 frames to each displayed second.
            int TEN_SECONDS = 10 * 60;

            if (continueTimer.IsBeforeFrame(TEN_SECONDS))
            {
                // Integer division turns frames into a falling digit: frames 0 to 59 show 9,
                // frames 60 to 119 show 8, and frame 540 shows 0.
                int countdown = (9 - (continueTimer.Frame / 60));
                HUD.HUDManager.SetContinueCountdownText(countdown);
            }
            else
            {
                CheckForInGameUIPresses_Start_Or_Button_A();
            }
            
            // Reaching the limit hands over to the game over sequence; a join before then stops
            // this timer through AddNewPlayer instead.
            if (continueTimer.IsAtFrame(TEN_SECONDS))
            {
                StartGameOverSequence();
            }
            // The timer is advanced last so every check above sees this frame's count.
            continueTimer.Update();
           
        }

        private static void UpdateGameOverSequence()
        {
            if (!isGameOverDialogActive) return;

            // On the first frame the level music stops and the game over graphic starts.
            if (gameOverTimer.IsAtBeginning())
            {
                AudioManager.StopAllLevelMusic();
                HUD.HUDManager.StartDrawingGameOver();
            }
                  
            // The fade amount is mapped from the timer's frame count against a 0 to 30 range and
            // passed to the HUD each frame.
            float blackAmount = GeneralMathsHelpers.MapToBetween0And1(0.0f, 30.0f, gameOverTimer.Frame);
            HUD.HUDManager.FadeToBlack(blackAmount);

            // After the timed wait the title screen is requested; the game over flag is not
            // cleared here.
            if (gameOverTimer.IsPastTime(4.0f))
            {
                ScreenManager.RequestScreenChange(ScreenNames.TitleScreen);
            }

            gameOverTimer.Update();
           
        }
        #endregion
 
        #region Joining the world private functions

        /// <summary>
        /// Handles a player who is still in the game but whose character is not on screen, such as
        /// after a death.
        /// </summary>
        private static void CheckForRespawnForNextLife(GamePlayer gamePlayer)
        {
            if (gamePlayer.IsPlayingGame && !(gamePlayer.IsCharacterOnScreen))
            {
                // No life is spent here or in AddHumanPlayerToWorld: it was taken on death, and
                // TryToUseLife only brings the character back while lives remain.
                gamePlayer.TryToUseLife();
                // The joypad is looked up again inside AddHumanPlayerToWorld, so this local value
                // is not passed on.
                PlayerInput JoypadWhichControlsPlayer = Joypads.GetJoypad(gamePlayer.JoyIndex);
                AddHumanPlayerToWorld(gamePlayer);
            }
        }

        private static void CheckForContinueMessage()
        {
            // Only when neither side is playing: with credits the continue sequence runs, without
            // them the game over sequence runs.
            if (!IsAnyonePlaying)
            {
                if (AreThereCreditsLeft)
                {
                    if (!isContinueDialogActive)
                    {
                        StartContinueDialogSequence();
                        MessageSystem.Message_StartContinueSequence();
                    }
                }
                else
                {
                    if (!isGameOverDialogActive)
                    {
                        StartGameOverSequence();
                        MessageSystem.Message_StartGameOverSequence();
                    }
                }
            }
        }

        private static void AddHumanPlayerToWorld(GamePlayer game_player)
        {
            bool suceed = false;

            // The character is only added to the world if the player's TryToUseLife succeeds.
            suceed = game_player.TryToUseLife();
                       

            if (suceed)
            {
                // Fudgey hack as its quick and easy the energy bar goes too fast and it would take longer to add a game cycle but still need to know when a character is spawning when they 
                //are when they are already on screen
                HUD.HUDManager.SetHumanEnergyBarToFull(game_player.PlayersSide);

                PlayerInput JoypadWhichControlsPlayer = Joypads.GetJoypad(game_player.JoyIndex);
                // The player's stored JoyIndex picks the controller, so the character keeps the
                // port it joined on.
                World.AddHumanCharacterToWorld(game_player.PlayersSide, game_player.PlayersCharacterID, JoypadWhichControlsPlayer,false);
            }
        }

        private static void AddHumanPlayerToWorldIfTheyArePlaying(GamePlayer game_player)
        {
            // At this point lives and credits should already be dispensed so just add them in
            if (game_player.IsPlayingGame)
            {
                // Fudgey hack as its quick and easy the energy bar goes too fast and it would take longer to add a game cycle but still need to know when a character is spawning when they 
                //are when they are already on screen
                HUD.HUDManager.SetHumanEnergyBarToFull(game_player.PlayersSide);
                
                PlayerInput JoypadWhichControlsPlayer = Joypads.GetJoypad(game_player.JoyIndex);
                World.AddHumanCharacterToWorld(game_player.PlayersSide, game_player.PlayersCharacterID, JoypadWhichControlsPlayer,false);
            }
        }
        #endregion

        #region Join into start or continue sequences
        private static void CheckForPressStartToJoinGame()
        {
            // Joining is blocked until the level allows it and is never possible once game over
            // has begun.
            if (!IsSuitableTimeToJoinGame) return;

            if (isGameOverDialogActive) return;

            bool joy1_start = Joypads.HACK_PressingStart(PlayerIndex.One);
            bool joy2_start = Joypads.HACK_PressingStart(PlayerIndex.Two);
            bool joy3_start = Joypads.HACK_PressingStart(PlayerIndex.Three);
            bool joy4_start = Joypads.HACK_PressingStart(PlayerIndex.Four);

            // If several ports press start in one frame, the lowest port wins because of the
            // if-else order below.
            bool pressed_some_start = (joy1_start || joy2_start || joy3_start || joy4_start) ? true : false;
            PlayerIndex joyIndex = PlayerIndex.One;

            // Determine which numerical player index (joystick port)
            if (joy1_start)      joyIndex = PlayerIndex.One;
            else if (joy2_start) joyIndex = PlayerIndex.Two;
            else if (joy3_start) joyIndex = PlayerIndex.Three;
            else if (joy4_start) joyIndex = PlayerIndex.Four;

            bool thisPlayerIsActive = PlayerOne.IsPlayingGame;
            bool thatPlayerIsActive = PlayerTwo.IsPlayingGame;

            // With both sides playing no one else can join, so the method returns before any
            // credit is spent.
            if (thisPlayerIsActive)
            {  
                // Both Players already playing no more players required    
                if (thatPlayerIsActive) return; 
            }

            // Exactly one side free: the joiner always takes the free side, whatever side their
            // port used before.
            if (thisPlayerIsActive && !thatPlayerIsActive)
            {
                // A port already controlling a playing side cannot join a second time.
                if (pressed_some_start && !ThisPlayerPortIsAlreadyPlaying(joyIndex))
                {
                    bool playerAdded = AddNewPlayer(GlobalIdentifiers.PlayerSide.PlayerTwoSide, joyIndex);
                    if (playerAdded)
                    {
                        AudioManager.PlaySound(SoundNames.PlayerContinueYeah);
                    }
                }
                return;
            }

            if (!thisPlayerIsActive && thatPlayerIsActive)
            {
                if (pressed_some_start && !ThisPlayerPortIsAlreadyPlaying(joyIndex))
                {
                    bool playerAdded = AddNewPlayer(GlobalIdentifiers.PlayerSide.PlayerOneSide, joyIndex);
                    if (playerAdded)
                    {
                        AudioManager.PlaySound(SoundNames.PlayerContinueYeah);
                    }
                }
                return;
            }
            
            // If neither Player One nor Player Two Exist
            if (pressed_some_start && !ThisPlayerPortIsAlreadyPlaying(joyIndex))
            {
                // Neither side playing: a port that has played before returns to its old side; a
                // new port goes to side two if any port has been used this game, otherwise side
                // one. For example, after a continue, port Three that was on PlayerTwoSide rejoins
                // there.
                GlobalIdentifiers.PlayerSide sideToPutThemOn = GlobalIdentifiers.PlayerSide.PlayerOneSide; // Doesn't matter - will only be initialised to this when used

                // Put them into the right slot
                if (joyIndexAssociatedWithSide[(int)joyIndex] == GlobalIdentifiers.PlayerSide.PlayerOneSide)
                {
                    sideToPutThemOn = GlobalIdentifiers.PlayerSide.PlayerOneSide;
                }
                else if (joyIndexAssociatedWithSide[(int)joyIndex] == GlobalIdentifiers.PlayerSide.PlayerTwoSide)
                {
                    sideToPutThemOn = GlobalIdentifiers.PlayerSide.PlayerTwoSide;
                }
                else if (NumberOfDifferentJoystickPortsUsedSoFar >= 1)
                {
                    sideToPutThemOn = GlobalIdentifiers.PlayerSide.PlayerTwoSide;
                }
                
                // May still fail when credits run out, in which case no sound plays and nobody
                // joins.
                bool playerCanBeAdded = AddNewPlayer(sideToPutThemOn, joyIndex);
                if (playerCanBeAdded)
                {
                    AudioManager.PlaySound(SoundNames.PlayerContinueYeah);
                }
                return;
            }
        }

        /// <summary>
        /// Player one is checked first, so it returns true as soon as either playing side's
        /// controller presses start or A.
        /// </summary>
        public static bool CheckForInGameUIPresses_Start_Or_Button_A()
        {
            if (PlayerOne.IsPlayingGame && Joypads.HACK_Pressing_Start_Or_Button_A(PlayerOne.JoyIndex))
            {
                return true;
            }
            if (PlayerTwo.IsPlayingGame && Joypads.HACK_Pressing_Start_Or_Button_A(PlayerTwo.JoyIndex))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches the port against both sides, but only while that side is in the game.
        /// </summary>
        private static bool ThisPlayerPortIsAlreadyPlaying(PlayerIndex i)
        {
            if (PlayerOne.IsPlayingGame && PlayerOne.JoyIndex == i)
                return true;
            if (PlayerTwo.IsPlayingGame && PlayerTwo.JoyIndex == i)
                return true;
            return false;
        }
        #endregion

        #region Score & Lives Functions

        /// <summary>
        /// The side is resolved through GetPlayer, so any side other than PlayerOneSide scores for
        /// player two.
        /// </summary>
        public static void IncreaseScore(GlobalIdentifiers.PlayerSide side, int amount)
        {
            GamePlayer player = GetPlayer(side);
            player.IncreaseScore(amount);
        }
        public static int GetScore(GlobalIdentifiers.PlayerSide side)
        {
            GamePlayer player = GetPlayer(side);
            return player.Score;
        }
        public static int GetNumerOfLives(GlobalIdentifiers.PlayerSide side)
        {
            GamePlayer player = GetPlayer(side);
            return player.Lives;
        }
        public static int GetNumerOfCredits()
        {
            return creditsLeft;
        }

        #endregion

        #region Cooridination Function with World
        /// <summary>
        /// Call when a player's character has died
        /// </summary>
        /// <param name="playerSide"></param>
        internal static void ReceiveMessage_PlayerHasDied(GlobalIdentifiers.PlayerSide playerSide)
        {
            // NullSide or any other value is ignored here, unlike GetPlayer which sends it to
            // player two.
            if (playerSide == GlobalIdentifiers.PlayerSide.PlayerOneSide)
                PlayerOne.ReceiveMessage_PlayerDied();
            else if (playerSide == GlobalIdentifiers.PlayerSide.PlayerTwoSide)
                PlayerTwo.ReceiveMessage_PlayerDied();
        }

        internal static void StopFromJoining()
        {
        }

        internal static void AllowJoining()
        {
        }

        #endregion

        #region Input helpers to Pause Screen 

        /// <summary>
        /// Start only counts once the player's character has been on screen for more than a frame;
        /// player one wins if both press, and their port is written to pausersPlayerIndex.
        /// </summary>
        public static bool ActivePlayers_CheckForInGameUIPresses_Start(ref PlayerIndex pausersPlayerIndex)
        {
            if (PlayerOne.IsPlayingGame && Joypads.HACK_PressingStart(PlayerOne.JoyIndex) && PlayerOne.HasBeenOnScreenForMoreThanAFrame)
            {
                pausersPlayerIndex = PlayerOne.JoyIndex;
                return true;
            }
            if (PlayerTwo.IsPlayingGame && Joypads.HACK_PressingStart(PlayerTwo.JoyIndex) && PlayerTwo.HasBeenOnScreenForMoreThanAFrame)
            {
                pausersPlayerIndex = PlayerTwo.JoyIndex;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same as above but without the on-screen frame condition, and A is accepted as well as
        /// start.
        /// </summary>
        public static bool ActivePlayers_CheckForInGameUIPresses_Start_Or_Button_A(ref PlayerIndex pausersPlayerIndex)
        {
            if (PlayerOne.IsPlayingGame && Joypads.HACK_Pressing_Start_Or_Button_A(PlayerOne.JoyIndex))
            {
                pausersPlayerIndex = PlayerOne.JoyIndex;
                return true;
            }
            if (PlayerTwo.IsPlayingGame && Joypads.HACK_Pressing_Start_Or_Button_A(PlayerTwo.JoyIndex))
            {
                pausersPlayerIndex = PlayerTwo.JoyIndex;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports the first playing side whose port presses cancel; pausersPlayerIndex is left
        /// unchanged when false is returned.
        /// </summary>
        public static bool ActivePlayers_CheckForInGameUIPresses_Cancel(ref PlayerIndex pausersPlayerIndex)
        {
            if (PlayerOne.IsPlayingGame && Joypads.HACK_Pressing_Cancel(PlayerOne.JoyIndex))
            {
                pausersPlayerIndex = PlayerOne.JoyIndex;
                return true;
            }
            if (PlayerTwo.IsPlayingGame && Joypads.HACK_Pressing_Cancel(PlayerTwo.JoyIndex))
            {
                pausersPlayerIndex = PlayerTwo.JoyIndex;
                return true;
            }
            return false;
        }


        #endregion

        #region Debug Functions

        /// <summary>
        /// Counts sides in the game, not characters on screen, despite the local name.
        /// </summary>
        public static int Debug_NumberOfActivePlayers()
        {
            int numOnScreen=0;
            if (PlayerOne.IsPlayingGame)
                numOnScreen++;
            if (PlayerTwo.IsPlayingGame)
                numOnScreen++;
            return numOnScreen;
        }

        public static string Debug_GetActivePlayersInfo()
        {
            // The result is the count followed by the playing sides, for example "2 P1 P2" or "1
            // P2".
            string info = Debug_NumberOfActivePlayers().ToString();
            if (PlayerOne.IsPlayingGame)
                info += " P1";
            if (PlayerTwo.IsPlayingGame) info += " P2";
            return info;
        }


        #endregion

        #region JoystickPerversion functions

        /// <summary>
        /// Determines which Xbox360 Controller, 0,1,2, or 3 which player paused the game
        /// Allows them to continue with same controller play style
        /// </summary>
        /// <returns></returns>
        internal static int GetJoypadIndexForOrganonJoypad()
        {
            // test which joypad initiated the pause, or just use Joypad 1 for players and neutral
            if (World.pauserOfGame == PlayerIndex.One) return 0;
            else if (World.pauserOfGame == PlayerIndex.Two) return 1;
            else if (World.pauserOfGame == PlayerIndex.Three) return 2;
            else
            {
                // Any pauser value other than ports One to Three maps to index 3.
                return 3;
            }
        }

        #endregion
    }
}
