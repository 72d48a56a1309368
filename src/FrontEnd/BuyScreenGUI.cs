/*
 * Builds the two-item menu for the buy screen and sets up how it slides on and off. The
 * constructor adds a "Buy" and an "Exit" item with no handlers attached; the owning screen later
 * hooks handlers to them by those keys. Item spacing depends on the font, so ChangeMenuPosition
 * runs from LoadContentDerived after the menu content is loaded.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace SkinningSample.FrontEnd
{
    /// <summary>
    /// The GUI of the buy screen.
    /// </summary>
    class BuyScreenGUI : GUI
    {
        internal GUIMenu menu;

        // constructor.
        internal BuyScreenGUI(Game game) : base(game)
        {
            // Places the menu at x 100, y 220; the same x of 100 is reused as the on-screen target
            // in ChangeMenuPosition.
            menu = new GUIMenu(20+80, 200 +20, 23);
            AddItem(menu);
            menu.AddMenuTextItem("Buy", "Buy Now", null);
            menu.AddMenuTextItem("Exit", "Return To Title Screen", null);

            SetFocus(menu);

            InitialiseReadyForDisplay();
        }

        protected override void LoadContentDerived()
        {
          menu.LoadContent(contentManager);

          int yline = defaultFont.LineSpacing; 

          ChangeMenuPosition();
        }

    #region public menu stuff
        
        public void ChangeMenuPosition()
        {
            int item_distance_y = defaultFont.LineSpacing;
            float X = 20+80;
            float offscreen_X = -400;

            float timeToTransitionSideWays = 0.1f;
            float timeToTransitionStopping = 0.3f;

            // Items slide in from x -400 to x 100, spaced one font line apart, with sideways and
            // stopping phase times of 0.1 and 0.3.
            menu.SetTransitions( item_distance_y, 
                                 offscreen_X, X, timeToTransitionSideWays, timeToTransitionStopping);
        }
        /// <summary>
        /// Decrease height.
        /// </summary>
        public void Hack_ChangeMenuPosition()
        {
            int item_distance_y = defaultFont.LineSpacing;
            // Respaces the items at one font line apart with a factor of 1.5 and a zero position
            // vector.
            menu.ResizeAndPosition(item_distance_y, 1.5f, new Vector2() );
        }

        public void SetMenuPositionToFirstItem()
        {
          menu.SetMenuPositionToFirst();
        }


        #endregion





        protected override void DrawDerived()
        {
        }



    #region targeting-event-handler
        void ActivateTransitIn(object sender, EventArgs arg)
        {
            StartTransitionIn(40);
        }
        void ActivateTransitOut(object sender, EventArgs arg)
        {
            StartTransitionOut(40);
        }
    #endregion


    }
}
