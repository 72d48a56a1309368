/*
 * Shows a yes/no confirmation screen. Its GUI is built and given menu handlers at construction,
 * updated from the joypads each frame, and animated in and out over the screen's transition frame
 * counts. Accepting with Yes highlighted ends the game through ScreenManager. Accepting on any
 * other item, or cancelling, plays the cancel sound and asks for the menu screen.
 */
using System;
using Microsoft.Xna.Framework;

namespace SkinningSample.FrontEnd
{
    class ConfirmScreen : Screen
    {
        ConfirmScreenGUI gui;

        public ConfirmScreen()
        {

            gui = new ConfirmScreenGUI(Game1.globalGame);
            gui.LoadContent(Screen.spriteBatch);

            HookUpMenuItems();
        }
 
        public override void UpdateScreen_AllTransitionStates(GameTime gameTime, ScreenTransitionState transitionState)
        {
            // Runs before the GUI update, so any blanking applies to this frame's input.
            Screen.Hack_BlankAllUIInput_IfWeHaveNotArrived(transitionState);
            
            gui.UpdateFromMultipleJoypads(HasControlFocus);

        }


        void HookUpMenuItems()
        {
            gui.menu.HookUpMenuItemAccept("AreYouSure", HaveChosen_Yes);
            gui.menu.HookUpMenuItemCancel("AreYouSure", HaveChosen_No);
        }

        void HaveChosen_Yes(Object o, EventArgs ea)
        {
            // The accept event fires whichever item is highlighted, so the handler checks the
            // selection itself and treats any other item like No.
            if (gui.IsYesCurrentlySelected()) ScreenManager.EndGame();
            else
            {
                AudioManager.PlayMenuCancelSound();
                ScreenManager.RequestScreenChange(ScreenNames.MenuScreen);
            }
        }


        void HaveChosen_No(Object o, EventArgs ea)
        {
            AudioManager.PlayMenuCancelSound();
            ScreenManager.RequestScreenChange(ScreenNames.MenuScreen);
        }

        public override void OnScreenChangeEnterDerived(GameTime gameTime)
        {
            OrganonInput.SetActiveProfileIndexStateToInactive();
            int ft = this.NumberOfTransitionInFrames;
            // Passes the screen's own frame count so the GUI animation lasts exactly as long as
            // the screen transition.
            gui.StartTransitionIn(ft);
        }

        public override void OnScreenChangeExitDerived(GameTime gameTime)
        {
        }

        public override void TransitionOutBeginning(GameTime gameTime)
        {
            int ft = this.NumberOfTransitionOutFrames;
            gui.StartTransitionOut(ft);
        }

        public override void DrawScreen(GameTime gameTime)
        {
            ClearScreen_ToBlack();
            DrawScreenInfo_ConfirmAndBack(true, true);
            gui.Draw();

        }
    }
}
