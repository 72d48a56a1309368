/*
 * Builds the menu for the how-to-play page: one "Page" slider whose two values, "Controls" and
 * "Moves", pick which panel the owning screen draws. The screen reads the choice through
 * IsMovesCurrentlySelected. Each transition in puts the slider back to its first value. Slide
 * positions are set in the content step, not the constructor, because they use the font's line
 * spacing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using SkinningSample.GameWorld;



namespace SkinningSample.FrontEnd
{
    class HowToPlayGUI : GUI
    {
        #region fields

        internal GUIMenu menu;


        #endregion


        #region constructors
        internal HowToPlayGUI(Game game)
            : base(game)
        {
            float menu_start_x = 100;
            float yspacing = 54;
            menu = new GUIMenu(menu_start_x,  yspacing,  23);
            AddItem(menu);

            menu.AddMenuSliderWithStringValues("Page", "How To Play", 500, new string[] { "Controls", "Moves" });

            SetFocus(menu);



            InitialiseReadyForDisplay();
        }
        #endregion





        #region LoadContent
        protected override void LoadContentDerived()
        {
            menu.LoadContent(contentManager);

            // ChangeMenuPosition reads defaultFont.LineSpacing, so it runs here after the menu's
            // content is loaded rather than in the constructor.
            ChangeMenuPosition();
        }


        #endregion



        #region stuff

        internal override void StartTransitionIn(int numFrames)
        {
            GUIMenuSlider slider = menu.GetSlider("Page");

            if (slider != null)
            {
                // Value 0 is "Controls", so every visit opens on the controls page whatever was
                // shown last time.
                slider.Hack_SetSliderCurrentValue(0);
            }

            base.StartTransitionIn(numFrames);
        }

        public bool IsMovesCurrentlySelected()
        {
            GUIMenuSlider slider = menu.GetSlider("Page");

            // Value 1 is "Moves"; if the slider is missing, the result is false, as if "Controls"
            // were selected.
            return (slider != null) && 1 == slider.GetNumericSliderValue();
        }


        #endregion


        #region ChangeScreenermine


        public void ChangeMenuPosition()
        {
            int lineHeight = defaultFont.LineSpacing;

            float xpos = 100;
            // Menu items slide between x = -200, off the left edge, and x = 100, the same start
            // column the constructor uses.
            float offscreen = -200;
            float slideSpeedUp = 0.1f;
            float slideSpeedDown = 0.3f;
            menu.SetTransitions(lineHeight, offscreen, xpos, slideSpeedUp, slideSpeedDown);
        }

        #endregion
    }

} // end namespace
