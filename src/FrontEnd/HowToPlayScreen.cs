/*
 * Shows one of two full-screen panels, chosen by the how-to-play GUI's page slider, with the GUI
 * drawn on top. Each update copies the slider state into screenPictureIndex, which DrawScreen
 * reads. The input path depends on ScreenManager.HACK_IsDuringAGameplaySession, which the main
 * menu clears on entry. From the menu, multiple joypads drive the page and cancel returns to the
 * main menu. During a game, only the active profile's joypad counts and cancel returns to the
 * level options screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;



using EddsXNAPatternsV2;
using SkinningSample.GameWorld;
using SkinningSample.Input;


namespace SkinningSample.FrontEnd
{
    class HowToPlayScreen : Screen
    {
        #region fields

        Texture2D howToPlayPanel;

        Texture2D controlPadSetupPanel;


        HowToPlayGUI gui;

        /// <summary>
        /// 0 draws controlPadSetupPanel (slider on "Controls"), 1 draws howToPlayPanel (slider on
        /// "Moves").
        /// </summary>
        int screenPictureIndex;



        #endregion

        #region constructors
        public HowToPlayScreen()
            : base()
        {
            howToPlayPanel = contentManager.Load<Texture2D>("HowToPlay");

            controlPadSetupPanel = contentManager.Load<Texture2D>("ControlPadSetup");


            gui = new HowToPlayGUI(Game1.globalGame);
            gui.LoadContent(spriteBatch);
            screenPictureIndex = 0;
        }
        #endregion

        #region publicEvents


        void BackToMainMenu()
        {
            ScreenManager.RequestScreenChange(ScreenNames.MenuScreen);
        }

        void BackToGameLevelOptions()
        {
            ScreenManager.RequestScreenChange(ScreenNames.PlayLevelOptionsScreen);
        }
        #endregion







        #region ChangingScreens Functions
        public override void OnScreenChangeEnterDerived(GameTime gameTime)
        {
            int frameCounter = NumberOfTransitionInFrames;
            // Resetting this along with the GUI's slider reset means the first frame after entry
            // draws the controls panel.
            gui.StartTransitionIn(frameCounter); screenPictureIndex = 0;
        }

        public override void OnScreenChangeExitDerived(GameTime gameTime)
        {
        }

        public override void TransitionOutBeginning(GameTime gameTime)
        {
            int frameCounter = NumberOfTransitionOutFrames;
            gui.StartTransitionOut(frameCounter);
        }

        #endregion


        #region update Screen


        public override void UpdateScreen_AllTransitionStates(GameTime gameTime, ScreenTransitionState transitionState)
        {
            // Called before the GUI reads the joypads, so any input it blanks is not seen by this
            // frame's menu update.
            Screen.Hack_BlankAllUIInput_IfWeHaveNotArrived(transitionState);

            #region normalstuff
            if (ScreenManager.HACK_IsDuringAGameplaySession == false)
            {
                gui.UpdateFromMultipleJoypads(HasControlFocus);


                if (gui.IsMovesCurrentlySelected())
                {
                    screenPictureIndex = 1;
                }
                else
                {
                    screenPictureIndex = 0;
                }

                // Cancel is read from any joypad here, matching the multi-pad menu update above.
                if (OrganonInput.AnyJoypad.uiInfo.CancelPressed)
                {
                    AudioManager.PlayMenuCancelSound();
                    BackToMainMenu();
                }
            }
            else // is a game level
            {
                // in game on controller disabled so the other controller cant change the stuff
                // i tried having this, but to avoid complication i made it go back to the game on back
                gui.UpdateFromActiveProfileJoypad(HasControlFocus);


                // Same mapping as the menu branch, so the panel follows the slider in both cases.
                if (gui.IsMovesCurrentlySelected())
                {
                    screenPictureIndex = 1;
                }
                else
                {
                    screenPictureIndex = 0;
                }

                // Only the active profile's pad can back out during a game.
                if (OrganonInput.ActiveProfileJoypad_Bodged.uiInfo.CancelPressed)
                {
                    AudioManager.PlayMenuCancelSound();
                    BackToGameLevelOptions();
                }
            }
            #endregion

        }
        #endregion


        #region drawScreen
        public override void DrawScreen(GameTime gameTime)
        {
            // White tinted by TransitionAlpha, so the panel fades in and out with the screen
            // transition; NonPremultiplied blending below treats this alpha as straight alpha.
            Color draw_screen_alpha = new Color(1.0f, 1.0f, 1.0f, TransitionAlpha);

            ClearScreen_ToBlack();

            float trans_percent = -1.0f;
            if (IsTransitioning)
            {
                trans_percent = TransitionPercentage;
            }



            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);



            // Any value other than 1 falls back to the controls panel.
            if (screenPictureIndex == 1)
            {
                spriteBatch.Draw(howToPlayPanel, Vector2.Zero, draw_screen_alpha);
            }
            else
            {
                spriteBatch.Draw(controlPadSetupPanel, Vector2.Zero, draw_screen_alpha);
            }




            spriteBatch.End();



            DrawScreenInfo_ConfirmAndBack(false, true,false);

            // Drawn last, so the slider sits over the panel and the on-screen info.
            gui.Draw();
        }
        #endregion


    }
}
