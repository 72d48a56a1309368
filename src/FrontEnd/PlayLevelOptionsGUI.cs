/*
 * Builds the in-game options menu: two text items, music and effects volume sliders with graphical
 * segments, an On/Off rumble slider and an exit item, with focus given to the menu. Loading
 * content then sets the menu's transition from the font's line spacing. The other public methods
 * let callers reposition the menu or move its selection back to the first item.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkinningSample.FrontEnd
{
    class PlayLevelOptionsGUI : GUI
    {
        internal GUIMenu menu;

        internal PlayLevelOptionsGUI(Game game)
            : base(game)
        {
            menu = new GUIMenu(100, 220f, 23);
            AddItem(menu);

            menu.AddMenuTextItem("ReturnToGame", "Return To Game", null);
            menu.AddMenuTextItem("Controls", "Controls + Moves", null);

            menu.AddMenuSliderWithGraphicalSegments("Volume", "Music Volume", 10, 10, 450);
            menu.AddMenuSliderWithGraphicalSegments("SoundEffects", "FX Volume", 10, 10, 450);
            menu.AddMenuSliderWithStringValues("Rumble", "Rumble", 500, "On", "Off");

            menu.AddMenuTextItem("ReturnToMainMenu", "Exit to main menu", null);


            SetFocus(menu);
            InitialiseReadyForDisplay();
        }


        protected override void LoadContentDerived()
        {
            menu.LoadContent(contentManager);
            int lineheight = defaultFont.LineSpacing;
            // Positioning reads the font's line spacing, so it is done here rather than in the
            // constructor.
            ChangeMenuPosition();
        }

        public void ChangeMenuPosition()
        {
            int lineheight = defaultFont.LineSpacing;
            
            float yStart = 100f;
            float xStart = -400f;

            float framesFwdPercent = 0.1f;
            float framesBackPercent = 0.3f;

            menu.SetTransitions(lineheight, xStart, yStart, framesFwdPercent, framesBackPercent );
        }

        public void Hack_ChangeMenuPosition()
        {
            int lineheight = defaultFont.LineSpacing;
            // Unlike ChangeMenuPosition, which only sets transitions, this resizes from the line
            // height with a factor of 1.5 at the origin.
            menu.ResizeAndPosition(lineheight, 1.5f, Vector2.Zero);
        }

        public void SetMenuPositionToFirstItem()
        {
            menu.SetMenuPositionToFirst();
        }



        protected override void DrawDerived()
        {

        }

        /// <summary>
        /// Both transition handlers use a fixed 40 frames, one in and one out.
        /// </summary>
        private void ActivateTransitIn(object sender, EventArgs arg)
        {
            int nFrames = 40;
            StartTransitionIn(nFrames);
        }
        private void ActivateTransitOut(object sender, EventArgs arg)
        {
            int nFrames = 40;
            StartTransitionOut(nFrames);
        }
    }


}
