/*
 * Shows a static credits page and goes back to the options screen when cancel is pressed on any
 * joypad. The non-transition update checks for cancel, plays the menu cancel sound and requests
 * the screen change. The draw clears to black and renders two multi-line strings on top of each
 * other at the viewport centre. One uses the selected colour and the other the not-selected
 * colour, and the screen's confirm-and-back info is drawn after them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkinningSample.FrontEnd
{
    class CreditsScreen : Screen
    {
        SpriteFont hypFont;





        #region Constructors

        public CreditsScreen()
            : base()
        {
            // Takes the base Screen's default font, which MeasureString and DrawString below
            // depend on.
            hypFont = defaultSpriteFont;
        }

        #endregion Constructors


        #region Interface

        public override void UpdateScreen_AllTransitionStates(GameTime gameTime, ScreenTransitionState transitionState)
        {

        }

        #endregion


        #region Logic
        private void BackTo_OptionsInMainMenu_Screen()
        {
            ScreenManager.RequestScreenChange(ScreenNames.OptionsScreen);
        }
        #endregion Logic



        #region Overrides
        public override void OnScreenChangeEnterDerived(GameTime gameTime)
        {
            int time = NumberOfTransitionInFrames;

            float radians = MathHelper.ToRadians(20.0f);
            float t = radians / 60.0f;

            float initialTransitionAngRotSpeed = (float)(0.0);


        }
        public override void OnScreenChangeExitDerived(GameTime gameTime)
        {

        }


        public override void TransitionOutBeginning(GameTime gameTime)
        {
            int time = NumberOfTransitionOutFrames;

        }




        #endregion Overrides


        #region Updates
        public override void UpdateScreen_NotIncludingTransitions(GameTime gameTime)
        {
            if (OrganonInput.AnyJoypad.uiInfo.CancelPressed)
            {
                // The cancel sound plays before the screen change is requested.
                AudioManager.PlayMenuCancelSound();
                BackTo_OptionsInMainMenu_Screen();
            }

        }
        #endregion Updates


        #region Draws
        public override void DrawScreen(GameTime gameTime)
        {
            ClearScreen_ToBlack();


            // Credits

            Viewport viewport = graphicsDevice.Viewport;
            float centreX = viewport.Width * 0.5f;
            float centreY = viewport.Height * 0.5f;



            // Entries and headings are split across two strings drawn at the same spot. Each
            // non-blank line of text2 falls on a blank line of text1, directly above the entries
            // it introduces, so both strings must keep the same line layout when edited.
            const string text1 = "\r\n" +
        "\r\n" +
        "Alan Brook\r\n" +
        "Mark Brook\r\n" +
        "Neil Brook\r\n" +
        "\r\n" +
        "\r\n" +
        "\r\n" +
        "Voices - Clara Vance\r\n" +
        "Font - Owen Hale\r\n" +
        "Support - Paul Brook\r\n" +
        "\r\n" +
        "\r\n" +
        "XNA Framework";



            const string text2 = "Main Developers\r\n" +
        "\r\n" +
        "\r\n" +
        "\r\n" +
        "\r\n" +
        "\r\n" +
        "Additional Help\r\n" +
        "\r\n" +
        "\r\n" +
        " \r\n" +
        "\r\n" +
        "\r\n" +
        "Developed Using the\r\n ";



            // Both strings use the origin measured from text1, so text2 is placed relative to
            // text1's block and not centred on its own size.
            Vector2 textMidPoint_Origin = hypFont.MeasureString(text1) * 0.5f;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);


            float textScale = 0.74f;
            float placex = 0.0f;
            placex += 000.0f;
            float placey = 0.0f;
            placey += 0.0f;

            // And work out all the points
            // (0,0) is top left for placing graphic.
            float screenPosX = centreX + placex;
            // With both offsets at zero, the centre of the text block lands on the viewport
            // centre.
            float screenPosY = centreY + placey;






            // Draw the text.
            spriteBatch.DrawString(hypFont, text1,
                new Vector2(screenPosX, screenPosY), GUITextColour.Selected(), 0.0f, textMidPoint_Origin, textScale, SpriteEffects.None, 0.5f);
            // Same position, origin, scale and layer depth as text1, so the two strings overlay
            // line for line.
            spriteBatch.DrawString(hypFont, text2, new Vector2(screenPosX, screenPosY),
                GUITextColour.NotSelected(), 0.0f, textMidPoint_Origin, textScale, SpriteEffects.None, 0.5f);



            spriteBatch.End();

            // Called after End, outside this sprite batch.
            DrawScreenInfo_ConfirmAndBack(false, true);



        }
        #endregion Draws
    }
}
