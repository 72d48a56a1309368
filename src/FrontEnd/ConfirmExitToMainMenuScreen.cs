/*
 * Yes/no prompt for leaving a level. The GUI is built and its accept and cancel handlers are
 * hooked to the "AreYouSure" item in the constructor. Choosing yes stops the level music, clears
 * the came-from-play-level flag and requests the title screen. Choosing no, or cancelling, sets
 * that flag and returns to the play-level options screen. UI input is blanked until the screen has
 * fully arrived.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SkinningSample.FrontEnd
{
    class ConfirmExitToMainMenuScreen : Screen
    {

        ConfirmScreenGUI gui;
        public ConfirmExitToMainMenuScreen()
        {
            // The constructor uses Screen.spriteBatch, so Screen.InitialiseGlobals must already
            // have run.
            gui = new ConfirmScreenGUI(Game1.globalGame);
            gui.LoadContent(Screen.spriteBatch);
            HookUpMenuItems();
        }

        public override void UpdateScreen_AllTransitionStates(GameTime gameTime, ScreenTransitionState transitionState)
        {
            // Until the screen has arrived, all UI input is blanked before the GUI reads it, so
            // presses during the transition are ignored.
            Hack_BlankAllUIInput_IfWeHaveNotArrived(transitionState);
            gui.UpdateFromActiveProfileJoypad(HasControlFocus);
        }

        private void HookUpMenuItems()
        {
            // Accept and cancel both act on the single "AreYouSure" item. Accept then checks which
            // option is highlighted.
            gui.menu.HookUpMenuItemAccept("AreYouSure", new MenuItemEventHandler(this.HaveChosen_Yes));
            gui.menu.HookUpMenuItemCancel("AreYouSure", new MenuItemEventHandler(this.HaveChosen_No));
        }
        private void HaveChosen_Yes(object o, EventArgs ea)
        {
            if (gui.IsYesCurrentlySelected())
            {
                AudioManager.PlayMenuAcceptSound();
                // Leaving for the title screen sets this flag false. Both paths back to the
                // options screen set it true.
                ScreenManager.HACK_OptionsScreen_CameFromPlayLevelWindow = false;
                AudioManager.StopAllLevelMusic();

                ScreenManager.RequestScreenChange(ScreenNames.TitleScreen);
            }
            else
            {
                AudioManager.PlayMenuCancelSound();
                ScreenManager.HACK_OptionsScreen_CameFromPlayLevelWindow = true;
                ScreenManager.RequestScreenChange(ScreenNames.PlayLevelOptionsScreen);
            }
        }
        private void HaveChosen_No(object o, EventArgs ea)
        {
            AudioManager.PlayMenuCancelSound();
            ScreenManager.HACK_OptionsScreen_CameFromPlayLevelWindow = true;
            ScreenManager.RequestScreenChange(ScreenNames.PlayLevelOptionsScreen);
        }

        public override void OnScreenChangeEnterDerived(GameTime gameTime)
        {
            // Sets the active input profile state to inactive on entry, before the GUI starts its
            // transition.
            OrganonInput.SetActiveProfileIndexStateToInactive();
            int transFA = this.NumberOfTransitionInFrames;
            // The GUI transition lengths come from the screen's own frame counts.
            gui.StartTransitionIn(transFA);
        }
        public override void OnScreenChangeExitDerived(GameTime gameTime)
        {
        }

        public override void TransitionOutBeginning(GameTime gameTime)
        {
            int transFB = this.NumberOfTransitionOutFrames;
            gui.StartTransitionOut(transFB);
        }
        public override void DrawScreen(GameTime gameTime)
        {
            Screen.graphicsDevice.Clear(Color.Black);
            // Draws the Confirm and Back prompts. The silver-bar argument is true, but
            // DrawScreenInfo_Multi overwrites it.
            DrawScreenInfo_ConfirmAndBack(true, true);
            gui.Draw();


        }
    }
}
