using Microsoft.Xna.Framework;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.Gamer
{
    /// <summary>
    /// A player as a superclass for the Xbox360 gamer "live services"
    /// since no live services are allowed on Windows 7.  However, this
    /// could be used to store joypad information like assignment as well.
    /// </summary>
    public class GamePlayer
    {
        /// <summary>
        /// Null until a joypad is handed over by StartGameInitialisation or
        /// ContinueGameInitialisation; the joypad properties fall back to player one or slot 3
        /// while it is null.
        /// </summary>
        PlayerInput playerInput;

        bool isPlayingGame;
        bool isCharacterOnScreen;
        
        int framesPlayingThisLife;

        /// <summary>
        /// Which side the player is on.
        /// </summary>
        PlayerSide playerside;

        int score;
        int scoreThisLevel;
        int lives;
        int continuesUsedSoFar;
        int livesLostThisLevel;
        bool HasNotPlayedInThisGameYet;
        /// <summary>
        /// Cap for the per-life frame counter: 60 * 60 * 60 = 216000 frames, one hour at 60 frames
        /// a second, so the int cannot overflow however long a life lasts.
        /// </summary>
        const int MaxCharacterOnScreenFrames = 60 * 60 * 60;

        /// <summary>
        /// How many points the player has, reset each game.
        /// </summary>
        public int Score
        {
            get { return score; }
        }

        public int ScoreThisLevel
        {
            get { return scoreThisLevel; }
        }
        

        public int Lives
        {
            get { return lives; }
        }
        
        public int LivesLost
        {
            get { return livesLostThisLevel; }
        }
        
        public bool IsCharacterOnScreen
        {
            get { return isCharacterOnScreen; }
        }

        public PlayerIndex JoyIndex
        {
            get 
            {
                if ( playerInput == null )
                {
                    return PlayerIndex.One;
                }
                return playerInput.GetPlayerIndex(); 
            }
        }

        public int JoyIndexAsNumberFrom_0_to_3
        {
            get 
            {
                if ( playerInput == null )
                {
                    // With no joypad assigned this reports slot 3, while JoyIndex reports
                    // PlayerIndex.One, so the two properties disagree for an unassigned player.
                    return 3;
                }
                PlayerIndex index = playerInput.GetPlayerIndex();
                if ( index == PlayerIndex.One )
                {
                    return 0;
                }
                else if ( index == PlayerIndex.Two )
                {
                    return 1;
                }
                else if ( index == PlayerIndex.Three )
                {
                    return 2;
                }
                else if ( index == PlayerIndex.Four )
                {
                    return 3;
                }
                else
                {
                    return 3;
                }

            }
        }

        public PlayerSide PlayersSide
        {
            get { return playerside; }
        }

        public CharacterWorldIDs PlayersCharacterID
        {
            get
            {
                if (playerside == PlayerSide.PlayerOneSide)
                {
                    return CharacterWorldIDs.PlayerOneSide;
                }
                if (playerside == PlayerSide.PlayerTwoSide)
                {
                    return CharacterWorldIDs.PlayerTwoSide;
                }
                // no idea, yet
                return CharacterWorldIDs.PlayerOneSide;
            }
        }

        /// <summary>
        /// Has this player been on the screen playing the game for more
        /// than this amout of frames.  Used because when an action causes
        /// all null players to join a game, which some match "new player"
        /// instructions but should then actually be nothing but a waste of time
        /// or conflict with steady state levels like game over code where
        /// only new people can join.
        /// </summary>
        public bool HasBeenOnScreenForMoreThanAFrame
        {
            get {
                // Needs at least two Update calls since the counter was last zeroed; a player who
                // has just joined or respawned reads false on the first frame.
                if ( this.framesPlayingThisLife > 1 )
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        public GamePlayer(PlayerSide side)
        {
            playerside = side;
            // The side is set before the reset because ResetForNewGame leaves playerside
            // untouched; every other field starts from the reset values.
            ResetForNewGame();
        }

        /// <summary>
        /// To be called at the start of ANY new game (including 0 credit scenario frames)
        /// </summary>
        internal void ResetForNewGame()
        {
            this.playerInput = null;
            this.isPlayingGame = false;
            this.isCharacterOnScreen = true;
            this.framesPlayingThisLife = 0;
            this.score = 0;
            this.scoreThisLevel = 0;
            // Lives restart at 3 here and on every continue; score is only cleared here, so it
            // carries across continues.
            this.lives = 3;
            this.livesLostThisLevel = 0;
            this.continuesUsedSoFar = 0;
            HasNotPlayedInThisGameYet = true;
        }
        /// <summary>
        /// To be called at the start of ANY new level
        /// </summary>
        internal void ResetForNewLevel()
        {
            this.scoreThisLevel = 0;
            this.livesLostThisLevel = 0;
        }

        /// <summary>
        /// To be called at the start of any game
        /// </summary>
        /// <param name="side"></param>
        /// <param name="joypad"></param>
        public void StartGameInitialisation(PlayerSide side,  PlayerInput joypad)
        {
            // Starting and continuing share one path, so the first start also counts as a
            // continue: continuesUsedSoFar is 1 after starting a fresh game.
            ContinueGameInitialisation(side, joypad);
        }

        /// <summary>
        /// When a player difes but they've got USECONTINUE 
        /// credits remaining or if they RE_STARTED_GAME by
        /// pressing a joypad button when they're Inactive + FindingGame
        /// 
        /// All values that were set by Start Game Initialisation()
        /// are kept, and all other stuff is set again again fresh
        /// (if no ResetForNewGame() is called)
        /// </summary>
        /// <param name="side"></param>
        /// <param name="joypad"></param>
        public void ContinueGameInitialisation(PlayerSide side, PlayerInput joypad)
        {
            this.playerInput = joypad;
            this.isPlayingGame = true;
            this.playerside = side;
            this.lives = 3;
            this.continuesUsedSoFar++;
            this.isCharacterOnScreen = true;
            HasNotPlayedInThisGameYet = false;
            this.framesPlayingThisLife = 0;
        }

        public bool IsPlayingGame
        {
            get { return isPlayingGame; }
        }

        public bool HasNotPlayedAtAllYet
        {
            get { return HasNotPlayedInThisGameYet; }
        }
        public void IncreaseScore(int amount)
        {
            score += amount;
            scoreThisLevel += amount;
        }


        public void ReceiveMessage_PlayerDied()
        {
            isCharacterOnScreen = false;
            // Lives can go below zero if deaths keep arriving after the last one, because nothing
            // clamps the count; the checks here and in TryToUseLife use <= 0 for that reason.
            lives--;
           livesLostThisLevel++;

            if (lives <= 0)
            {
                this.isPlayingGame = false;
                // With no lives left the player drops out of play and the on-screen frame count
                // starts again from zero for any later rejoin.
                this.framesPlayingThisLife = 0;
            }
    }

        /// <returns>
        /// true - player can still use a life
        /// false - player can never re-use a life again this game.
        /// </returns>
        public bool TryToUseLife()
        {
            // A life is not taken here; it was already subtracted on death, so this only brings
            // the character back on screen if the count stayed above zero.
            if (lives <= 0)
            {
                return false;
            }
            else
            {
                isCharacterOnScreen = true;
                this.framesPlayingThisLife = 0;
                return true;    
            }
        }

        public void Update()
        {
            // Stops counting at the cap instead of wrapping, so HasBeenOnScreenForMoreThanAFrame
            // stays true for a very long life.
            if ( this.framesPlayingThisLife 
                < GamePlayer.MaxCharacterOnScreenFrames )
            {
            this.framesPlayingThisLife++;
            }
        }

    }
}
