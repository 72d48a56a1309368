using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

using SkinningSample.Gamer;
using SkinningSample.GameWorld;

namespace SkinningSample.FrontEnd
{
    class PlayLevelScreen : Screen
    {
   
        public PlayLevelScreen() : base()
        {
            HookUpMenuItems();
        }
        void HookUpMenuItems()
        {
        }
        void ChangeScreenToOptions()
        {
            ScreenManager.RequestScreenChange(ScreenNames.PlayLevelOptionsScreen);

            ScreenManager.HACK_OptionsScreen_CameFromPlayLevelWindow = true;
        }

        void ChangeScreenToBuySplash()
        {
            World.SetPauseState(PauseState.Pause_WholeGame);
            ScreenManager.RequestScreenChange(ScreenNames.BuySplashScreen);
        }


        public override void OnScreenChangeEnterDerived(GameTime gameTime)
        {
            ScreenManager.HACK_IsDuringAGameplaySession = true;
        }
        public override void OnScreenChangeExitDerived(GameTime gameTime)
        {
        }

        public override void TransitionOutBeginning(GameTime gameTime)
        {
        }

        public override void TransitionInEnded(GameTime gameTime)
        {
            UnPauseGameAndFromGameLevelScreen();
        }
        
        public override void UpdateScreen_AllTransitionStates(GameTime gameTime, ScreenTransitionState transitionState)
        {
            UpdateGame(gameTime, transitionState);
        }

        public override void UpdateScreen_NotIncludingTransitions(GameTime gameTime)
        {
        }

        public override void DrawScreen(GameTime gameTime)
        {
            if( Game1.globalGame != null)
            {
            Game1.globalGame.DrawGameplay(gameTime);
            }
        }

    void UpdateGame(GameTime gameTime, ScreenTransitionState transitionState)
    {
        PlayerIndex pause_request_player = PlayerIndex.One;

        if( transitionState == ScreenTransitionState.Arrived)
        {
        if( GamePlayers.AllowPausingInGameLevel)
        {
          if( GamePlayers.ActivePlayers_CheckForInGameUIPresses_Start(ref pause_request_player))
          {
            PauseGameAndGoToOptionsFromGameLevelScreen(pause_request_player);
          }
        }
        }

        if( Game1.globalGame != null)
        {
        Game1.globalGame.UpdateGameplay(gameTime);
        }

        CheckForAndHandleGameCompletedState();
    }

    public void PressedStartFromTitleScreen(PlayerIndex joypad_port_index)
    {
      if( Game1.globalGame != null)
      {
        Game1.globalGame.StartNewGame(joypad_port_index);
      }
    }
    public void PauseGameAndGoToOptionsFromGameLevelScreen(PlayerIndex pauser)
    {
        ChangeScreenToOptions();
        World.SetPauseState(PauseState.Pause_WholeGame, pauser);
    }
    public void UnPauseGameAndFromGameLevelScreen()
    {
      World.SetPauseState(PauseState.UnPause_WholeGame);
    }

    public void CheckForAndHandleGameCompletedState()
    {
      if( ScreenManager.IsTransitioningBetweenScreensHack)
      {
        return;
      }

        #if WINDOWS
        if( World.LevelEvents.IsRobotBossLowOnEnergy() && GuideHelpers.IsInTrialMode() )
        {
          ChangeScreenToBuySplash();
        }
        #endif


        if( World.LevelEvents.HasGameBeenCompleted())
        {
          ScreenManager.RequestScreenChange(  ScreenNames.EndingStoryScreen );
          return;
        }

        if( World.LevelEvents.NeedToStartNextLevel())
        {
          ScreenManager.RequestScreenChange(  ScreenNames.PrimingScreen1 );
        }

    }

    }
}
