/*
 * Screen shown while the game is in trial mode, offering to buy or to return to the title screen.
 * The constructor creates the buy GUI and binds its "Buy" and "Exit" keys to BuyGameNow and
 * BackToTitleScreen. Every update blanks UI input until the screen has arrived and for the first
 * 60 updates after each entry. It then feeds the joypads to the GUI and checks trial mode: once
 * the game is no longer a trial, it requests the play level screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkinningSample.Gamer;

namespace SkinningSample.FrontEnd
{
    class BuySplashScreen : Screen
    {
        SpriteFont hypFont;
        BuyScreenGUI gui;
        int allow_but_after_counter;

        public BuySplashScreen()
        {
            gui = new BuyScreenGUI(Game1.globalGame);
            gui.LoadContent(spriteBatch);   
            HookUpMenuItems();
            hypFont = defaultSpriteFont;
            allow_but_after_counter = 0;
        }

        public override void UpdateScreen_AllTransitionStates(GameTime gameTime, ScreenTransitionState transitionState )
        {
          Screen.Hack_BlankAllUIInput_IfWeHaveNotArrived(transitionState);

          // The counter is reset on every entry, so UI input is blanked for updates 0 to 59 of
          // each visit.
          if( allow_but_after_counter < 60)
          {
            OrganonInput.Hack_BlankAllUIInput_ShouldSortOutControlFocusInstead();
          }

          gui.UpdateFromMultipleJoypads_ThatArePlayingNow_Hack(HasControlFocus);

          // Runs every update, so a purchase finished through the guide sends the player straight
          // back to the level without any menu press.
          CheckForTrialModechange_GoBackToGame();

            allow_but_after_counter++;
        }

        void ToTitleScreen()
        {
            AudioManager.PlayMenuAcceptSound();
            ScreenManager.RequestScreenChange(  ScreenNames.TitleScreen );
        }


#region call-backs

        void HookUpMenuItems()
        {
          gui.menu.HookUpMenuItemAccept("Buy", new MenuItemEventHandler(BuyGameNow));
          gui.menu.HookUpMenuItemAccept("Exit", new MenuItemEventHandler(BackToTitleScreen));
        }

        void BackToTitleScreen(Object o, MenuItemEventArgs ea)
        {
          GoTo_TitleScreen();
        }

        void BuyGameNow(Object o, MenuItemEventArgs ea)
        {
          // The port index of the pressing joypad picks the signed-in gamer for the purchase, so a
          // call without event args does nothing.
          if( ea == null)
          {
            return;
          }
          GuideHelpers.TryToBuy(ea.PortIndex );
        }

        void GoTo_TitleScreen()
        {
          AudioManager.PlayMenuAcceptSound();
          ScreenManager.RequestScreenChange(  ScreenNames.TitleScreen );
        }

        void CheckForTrialModechange_GoBackToGame()
        {
          if( ! GuideHelpers.IsInTrialMode())
          {
            ScreenManager.RequestScreenChange(  ScreenNames.PlayLevelScreen );
          }
        }

#endregion

        public override void OnScreenChangeEnterDerived(GameTime gameTime)
        {
          allow_but_after_counter = 0;

          gui.SetMenuPositionToFirstItem();

          int num_frames = NumberOfTransitionInFrames;
            // A fixed 40 frames replaces the base screen's transition-in count, matching the GUI's
            // own 40-frame handlers.
            num_frames = 40;
          gui.StartTransitionIn(num_frames);
        }
        public override void OnScreenChangeExitDerived(GameTime gameTime)
        {
        }
        public override void TransitionOutBeginning(GameTime gameTime)
        {
          int num_frames = NumberOfTransitionOutFrames;
          gui.StartTransitionOut(num_frames);
        }

        public override void UpdateScreen_NotIncludingTransitions(GameTime gameTime)
        {
        }

        public override void DrawScreen(GameTime gameTime)
        {

            graphicsDevice.Clear(Color.Black);

            DrawScreenInfo_ConfirmAndBack(true, false);

            gui.Draw();
        }
    }
}
