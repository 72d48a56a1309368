/*
 * Main menu screen. It wraps MainMenuGUI and binds each named menu item's accept and cancel events
 * to handlers that mostly play a sound and request a screen change. Accepting "Play" also tells
 * PrimingScreen which pad started the game and to prime level 1. Each update first checks whether
 * the game has left trial mode and, if so, removes the Buy item once. On entry it clears
 * ScreenManager.HACK_IsDuringAGameplaySession, which the how-to-play screen reads to choose its
 * input and its back target.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;



using EddsXNAPatternsV2;

using SkinningSample.Input;
using SkinningSample.GameWorld;
using SkinningSample.Gamer;
using SkinningSample.Particles;


namespace SkinningSample.FrontEnd
{
    class MenuScreen : Screen
    {
        MainMenuGUI gui;

        /// <summary>
        /// Guards RemoveBuyOption so gui.RemoveBuyOption runs at most once per screen instance,
        /// even though the trial check repeats every frame.
        /// </summary>
        bool haveRemovedBuOptionAlready;

         /// <summary>
         /// Counts updates since the screen was last entered; it is reset to 0 on entry.
         /// </summary>
         int frameCounterMenuScreen;

        #region constructors

        public MenuScreen( ) 
            : base() 
        {

            gui = new MainMenuGUI(Game1.globalGame);
            gui.LoadContent(spriteBatch);

            // Must follow the GUI's construction, since the handlers attach to items in gui.menu
            // by name.
            HookUpMenuItems();


            haveRemovedBuOptionAlready = false;
            frameCounterMenuScreen = 0;
        }
        #endregion

        public void RemoveBuyOption()
        {
            if (!haveRemovedBuOptionAlready)
            {
                haveRemovedBuOptionAlready = true;

                gui.RemoveBuyOption();
            }
        }


        public override void UpdateScreen_AllTransitionStates(GameTime gameTime, ScreenTransitionState transitionState)
        {
            // Runs every frame, so if Guide.IsTrialMode turns false while this screen is up, the
            // Buy item goes away without re-entering the screen.
            CheckForLateSignInAndRemoveBuyOption();

            // Done before the GUI update, so the menu does not act on input this call blanks.
            Screen.Hack_BlankAllUIInput_IfWeHaveNotArrived(transitionState);

            gui.UpdateFromMultipleJoypads(HasControlFocus);

            frameCounterMenuScreen++;
        }





        private void HookUpMenuItems()
        {
            gui.menu.HookUpMenuItemAccept("Options", new MenuItemEventHandler(HaveChosenOptions));
            gui.menu.HookUpMenuItemAccept("HowToPlay", new MenuItemEventHandler(HaveChosenHowToPlayScreen));

            gui.menu.HookUpMenuItemAccept("Play", new MenuItemEventHandler(HaveChosenPlay));
            gui.menu.HookUpMenuItemAccept("Exit", new MenuItemEventHandler(HaveChosenToEndGame));
            gui.menu.HookUpMenuItemAccept("Buy", new MenuItemEventHandler(HaveChosenToBuy));

            // Cancel goes back to the title screen whichever item is highlighted, and unlike the
            // accept handlers it plays no sound.
            gui.menu.HookUpMenuItemCancel("Options", new MenuItemEventHandler(HaveChosenTitleScreen));

            gui.menu.HookUpMenuItemCancel("HowToPlay", new MenuItemEventHandler(HaveChosenTitleScreen));
            gui.menu.HookUpMenuItemCancel("Play", new MenuItemEventHandler(HaveChosenTitleScreen));
            gui.menu.HookUpMenuItemCancel("Exit", new MenuItemEventHandler(HaveChosenTitleScreen));
            gui.menu.HookUpMenuItemCancel("Buy", new MenuItemEventHandler(HaveChosenTitleScreen));

        }


        #region Menu has chosen stuff

       

        private void HaveChosenHowToPlayScreen(object o, System.EventArgs ea)
        {
            AudioManager.PlayMenuAcceptSound();
            ScreenManager.RequestScreenChange(ScreenNames.HowToPlayScreen);
        }

        /// <summary>
        /// The event args are needed for the pad index; with null args nothing happens, not even
        /// the accept sound.
        /// </summary>
        private void HaveChosenPlay(object o, MenuItemEventArgs ea)
        {
            if (ea != null)
            {
                AudioManager.PlayMenuAcceptSound();
                ScreenManager.RequestScreenChange(ScreenNames.PrimingScreen1);
                PrimingScreen.SetGameStarterJoIndex(ea.PortIndex);
                

                // Level 1 makes PrimingScreen call ScreenManager.StartGame instead of starting the
                // next level.
                PrimingScreen.SetLevelToPrimeAndLoad(1);
            }
        }


        private void HaveChosenOptions(object o, System.EventArgs ea)
        {
            AudioManager.PlayMenuAcceptSound();
            ScreenManager.RequestScreenChange(ScreenNames.OptionsScreen);
        }

        
        private void HaveChosenCreditsScreen( object o, System.EventArgs ea )
        {
            ScreenManager.RequestScreenChange(ScreenNames.EndCreditsScreen);
        }

       
        private void HaveChosenToEndGame(object o, System.EventArgs ea)
        {
            AudioManager.PlayMenuAcceptSound();
            ScreenManager.RequestScreenChange(ScreenNames.ConfirmScreen);
        }



        private void HaveChosenTitleScreen(object o, System.EventArgs ea)
        {
            ScreenManager.RequestScreenChange(ScreenNames.TitleScreen);
        }



        /// <summary>
        /// Passes the buying pad's index to GuideHelpers; null args do nothing.
        /// </summary>
        private void HaveChosenToBuy(object o, MenuItemEventArgs ea)
        {
            if (ea != null)
            {
                GuideHelpers.TryToBuy(ea.PortIndex);
            }
        }

        /// <summary>
        /// Opens the marketplace only in trial mode, only when the guide is not already showing,
        /// and only for a profile that may purchase content and is signed in to Live; any failed
        /// check returns without feedback.
        /// </summary>
        private void BuyNow(PlayerIndex player_index)
        {
            // Check if in Trial Mode
            if (Guide.IsTrialMode == true)
            {
                // Check if the marketplace is already visible
                if (Guide.IsVisible == true)
                    return;

                // Check if gamer is signed in
                // this one checks if the profile's allowed to use the market place
                SignedInGamer mm = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[player_index];
                if( mm != null )
                {
                    bool can_allow_market_place = mm.Privileges.AllowPurchaseContent;
                    bool allowOnline = mm.IsSignedInToLive;

                    if (can_allow_market_place == true && allowOnline != false)
                    {
                        if (Guide.IsVisible == false)
                        Guide.ShowMarketplace(player_index);
                    }
                }
            }
        }
        #endregion



        /// <summary>
        /// Once out of trial mode, RemoveBuyOption is called every frame; its flag keeps the actual
        /// removal to one call.
        /// </summary>
        private void CheckForLateSignInAndRemoveBuyOption()
        {
            if (Guide.IsTrialMode == false)
            {
                RemoveBuyOption();
            }
        }



        #region ChangingScreens Functions
        public override void OnScreenChangeEnterDerived(Microsoft.Xna.Framework.GameTime gameTime)
        {

            OrganonInput.SetActiveProfileIndexStateToInactive();
            int frameCounter = NumberOfTransitionInFrames;
            gui.StartTransitionIn(frameCounter);

            frameCounterMenuScreen = 0;




            // Marks that no game is running; HowToPlayScreen reads this to poll multiple joypads
            // and send cancel back to the main menu.
            ScreenManager.HACK_IsDuringAGameplaySession = false;
        }

        public override void OnScreenChangeExitDerived(GameTime gameTime)
        {
        }

        #endregion


        public override void TransitionOutBeginning(GameTime gameTime)
        {
            int frameCounter = NumberOfTransitionOutFrames;
            gui.StartTransitionOut(frameCounter);
        }


        public override void DrawScreen(GameTime gameTime)
        {
            ClearScreen_ToBlack();

            Viewport screensize = Screen.graphicsDevice.Viewport;

            int screenwidth = screensize.Width;
            int screenheight = Screen.graphicsDevice.Viewport.Height;




            // Drawn before the GUI, so the menu items overlay this info.
            DrawScreenInfo_ConfirmAndBack(true, true);


            gui.Draw();
        }



        /// <summary>
        /// Does nothing if the GUI or its menu has not been built.
        /// </summary>
        internal void SetMenuToFirstItemIfPossible()
        {
            if (gui != null)
            {
                if (gui.menu != null)
                {
                    gui.menu.SetMenuPositionToFirst();
                }
            }
        }
    } // end class
} // end namespace
