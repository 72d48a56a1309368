/*
 * Builds the main menu as a single GUIMenu with five text items, each given an ID and a display
 * label. Only Options has a handler, and that handler starts the GUI's outward transition. The
 * constructor adds, focuses and prepares the menu. Its transition layout reads the default font's
 * line spacing and is set after content loads. Other methods let callers append a late item with
 * its own handler, or remove the Buy item and move the selection back to the first item.
 */
using System;
using Microsoft.Xna.Framework;

namespace SkinningSample.FrontEnd
{
    /// <summary>
    /// Main menu screen.
    /// </summary>
    class MainMenuGUI : GUI
    {
        internal GUIMenu menu;

        #region Constructors
        
        internal MainMenuGUI(Game game)
            : base(game)
        {
            menu = new GUIMenu(100.0f, 220.0f, 23.0f);
            AddItem(menu);

            // The first string is the ID that RemoveMenuTextItem uses and the second is the label.
            // A null handler means nothing is attached to that item here.
            menu.AddMenuTextItem("Play", "Play", null);
            menu.AddMenuTextItem("Options", "Options", ActivateTransitOut );
            menu.AddMenuTextItem("HowToPlay", "Controls + Moves", null );
            menu.AddMenuTextItem("Exit", "Exit Game", null);

            menu.AddMenuTextItem("Buy", "Unlock Game", null);


            SetFocus(menu);

            InitialiseReadyForDisplay();
        }

        #endregion Constructors




        #region Initialize and Load Content 
        protected override void LoadContentDerived()
        {
            menu.LoadContent(contentManager);

            int height = defaultFont.LineSpacing;


            // Run after the menu's content has loaded; it reads defaultFont's line spacing.
            ChangeMenuPosition();
        }

        public void ChangeMenuPosition()
        {
            int height = defaultFont.LineSpacing;
            // The font's line spacing is passed as the first value, so the transition layout
            // follows the font.
            menu.SetTransitions(height, -400.0f, 100.0f, 0.10f, 0.30f);

        }
        #endregion Initialize and Load Content 




        #region ScreenSpecific Draw
        protected override void DrawDerived()
        {
        }
        #endregion ScreenSpecific Draw






        #region Menu Options

        private void ActivateTransitIn(object sender, EventArgs arg)
        {
            StartTransitionIn(40);
            
            return;
        }

        private void ActivateTransitOut(object sender, EventArgs arg)
        {
            // Handler for the Options item; it passes 40 to the GUI's outward transition.
            StartTransitionOut(40);
            return;

        }
        #endregion Menu Options




        #region HACK - Back or Entering Main Menu - Initial Loading Environment


        public void Hack_ChangeMenuPosition()
        {
            int height = defaultFont.LineSpacing;
            menu.ResizeAndPosition(height, 1.5f, new Vector2());
        }


        internal void Hack_HookUpAmenuWithASound(MenuItemEventHandler eventHandler)
        {
            menu.AddMenuTextItem("LateEntry", eventHandler);
        }

        internal void RemoveBuyOption()
        {
            // After the item is removed, the menu position is reset to the first item.
            menu.RemoveMenuTextItem("Buy");
            menu.SetMenuPositionToFirst();
        }
        #endregion 
    }
}
