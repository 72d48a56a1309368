/*
 * Shows one character profile per visit. The picture is a 512-pixel cell cut from a 4-column
 * sprite sheet, and a hand-wrapped description sits beside it. Entering the screen restarts a
 * timer. Accept, cancel, or the timer passing 16 sends the player back to the title screen. Each
 * exit advances the profile id by one and wraps 14 to 0, so the next visit shows the next
 * character.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EddsXNAPatternsV2;

namespace SkinningSample.FrontEnd
{
    class CharacterProfileScreen : Screen
    {

        Texture2D howToPlayPanel;
        /// <summary>
        /// Restarted on each entry and checked against 16 every update.
        /// </summary>
        CounterTimer blackIntroAndOutro;
        /// <summary>
        /// Selects both the sheet cell and the description. It is kept in the range 0 to 14.
        /// </summary>
        int characterProfileNumberID;
        public  CharacterProfileScreen()
        {
            howToPlayPanel = Screen.contentManager.Load<Texture2D>("CharacterProfileSheet");
            blackIntroAndOutro = new CounterTimer(false);
            characterProfileNumberID = 0;
        }

        /// <summary>
        /// Any out-of-range value resets to 0 from either side. This makes 15 wrap to 0, and it
        /// also maps negatives to 0 rather than to 14.
        /// </summary>
        private void ValidateCharacterProfileNumberID()
        {
            if (characterProfileNumberID < 0)
            {
                characterProfileNumberID = 0;
            }
            else if (characterProfileNumberID > 14)
            {
                characterProfileNumberID = 0;
            }
        }

        public override void OnScreenChangeEnterDerived(GameTime gameTime)
        {
            int transFA = this.NumberOfTransitionInFrames;
            blackIntroAndOutro.RestartFromBeginning();
        }
        /// <summary>
        /// Advancing on exit rather than on entry means the first visit shows id 0. For example, 14
        /// becomes 15 here and is then reset to 0.
        /// </summary>
        public override void OnScreenChangeExitDerived(GameTime gameTime)
        {
            characterProfileNumberID++;
            ValidateCharacterProfileNumberID();
        }
        public override void TransitionOutBeginning(GameTime gameTime)
        {
            int transFB = this.NumberOfTransitionOutFrames;
        }

        private void BackToTitleScreen()
        {
            ScreenManager.RequestScreenChange(ScreenNames.TitleScreen);
        }

        /// <summary>
        /// This runs in every transition state, not only once the screen has arrived. A press
        /// during the fade-in therefore also leaves the screen. The timer is checked first and
        /// advanced after the check.
        /// </summary>
        public override void UpdateScreen_AllTransitionStates(GameTime gameTime, ScreenTransitionState transitionState)
        {
            if(OrganonInput.AnyJoypad.uiInfo.CancelPressed|| OrganonInput.AnyJoypad.uiInfo.AcceptPressed || blackIntroAndOutro.IsPastTime(16f))
            {
              BackToTitleScreen();
            }
            blackIntroAndOutro.Update();

        }
        public override void DrawScreen(GameTime gameTime)
        {
            // TransitionAlpha fades the picture with the screen transition, despite the variable's
            // name.
            Color textColour = new Color(1.0f, 1.0f, 1.0f, TransitionAlpha);
            Screen.graphicsDevice.Clear(Color.Black);
    
            Screen.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            int topOfImage = 104;
            // The picture is drawn at 512×512 at (96, 104), with its source cell chosen by the
            // profile id.
            Screen.spriteBatch.Draw(howToPlayPanel, new Rectangle(96, topOfImage, 512, 512), GetCharacterProfileRectangle(characterProfileNumberID), textColour);
            
            Screen.spriteBatch.End();

            Screen.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // The same id is cast to CharacterProfileNumber, so the text matches the picture
            // shown.
            string description = GetCharacterProfileDecriptionString((CharacterProfileNumber)characterProfileNumberID);
            float fontsize = 0.77f;
            // The text takes its colour from GUITextColour.NotSelected(); TransitionAlpha is not
            // applied to it.
            Color tTxt = GUITextColour.NotSelected();
            // The text starts at x 620, just right of the picture (96 + 512 = 608), at the
            // picture's top. It is drawn at 0.77 scale.
            Screen.spriteBatch.DrawString(Screen.defaultSpriteFont, description, new Vector2(620,topOfImage), tTxt, 0.0f /*rotation*/,
            Vector2.Zero /*origin */, fontsize /*scale*/, SpriteEffects.None, 0.5f);
            Screen.spriteBatch.End();

            
        }

        /// <summary>
        /// The column is i % 4 and the row is i / 4, with each cell 512 pixels square. For example,
        /// i = 6 gives column 2, row 1, so the source is (1024, 512, 512, 512). Ids 0 to 14 fill
        /// four rows, and the last row holds three cells.
        /// </summary>
        Rectangle GetCharacterProfileRectangle(int i)
        {
            int widesi = (i % 4);
            int highti = (i / 4);

            int wide     = widesi * 512;
            int hight    = highti * 512;
            Rectangle r = new Rectangle(wide, hight, 512, 512);
            return r;
        }

        /// <summary>
        /// Every call builds all the description strings, then returns the one matching the enum
        /// value. The lines use \r\n breaks and are wrapped by hand to fit the text column at 0.77
        /// scale.
        /// </summary>
        string GetCharacterProfileDecriptionString(CharacterProfileNumber cpi)
        {
            string Ian    =
            "Name: Ian\r\n\r\n" +
            "Through the diligent practise of\r\n" +
            "martial arts, meditation and extreme\r\n" +
            "origami, Ian has mastered the ability\r\n" +
            "to focus Chi energy and surround his\r\n" +
            "body with fire. He fights for his\r\n" +
            "principles of commitment, justice\r\n" +
            "and honour.";
            string Mayor  =
            "Name: Mayor Johnson\r\n\r\n" +
            "Fraudulently elected, Corrupt, with\r\n" +
            "shady links to underworld and the\r\n"+
            "technology company Eviltech.";
            string Dregs  =
            "Name: Dregs\r\n\r\n" +
            "Raised on the street by 'The Mental\r\n"+
            "Crew', his life revolves around low\r\n"+
            "level crime.";
            string Drapes =
            "Name: Drapes\r\n\r\n" +
            "Drapes Regards 'The mental Crew' as\r\n"+
            "his family. He likes to punch and\r\n"+
            "kick people in the face.";
            string Weaks =
            "Name: Weaks\r\n\r\n" +
            "A mid level member of 'The Mental\r\n" +
            "Crew', he has some fighting skills\r\n" +
            "and also some street knowledge.";
            string Goose =
            "Name: Goose\r\n\r\n"+
            "A member of an elite special ops\r\n"+
            "Marine unit, he excels at hand to hand\r\n"+
            "combat and survival. Little is known\r\n"+
            "about why he has infiltrated the\r\n"+
            "street gang known as 'the Mental\r\n"+
            "Crew'.";
            string Chuck =
            "Name: Chuck\r\n\r\n" +
            "Given a dishonourable discharge from\r\n"+
            "the army for organising and taking\r\n"+
            "part in big money man hunts.\r\n"+
            "'The Mental Crew' found his skills\r\n"+
            "useful and took him in.";
            string Yelena =
            "Name: Yelena\r\n\r\n" +
            "Yelena used to perform as a gangsta\r\n" +
            "rapper but she lacked credibility\r\n"+
            "due to her privileged upbringing and\r\n"+
            "upper class accent. In a desperate\r\n"+
            "attempt to garner respect and stack\r\n"+
            "her benjamins, she joined up with\r\n"+
            "'The Mental Crew'";
            string Yolanda =
            "Name: Yolanda\r\n\r\n" +
            "Yolanda was an award winning\r\n" +
            "fashion designer with a prosperous\r\n"+
            "career, but she decided to leave that\r\n"+
            "all behind, to join 'the mental crew'\r\n"+
            "street gang and witness their\r\n"+
            "incredible style and fashion sense\r\n"+
            "first hand.";
            string ScareD =
            "Name: Scare-D\r\n\r\n" +
            "Scare-D always wanted to be like the\r\n"+
            "comic book characters he idolised, So\r\n"+
            "when he was old enough, he set\r\n"+
            "about learning all the kung fu he\r\n"+
            "could, mainly from online videos and\r\n"+
            "made his own super villain suit.";
            string Rush =
            "Name: Rush\r\n\r\n" +
            "Rush has devoted his life to building\r\n" +
            "muscle and watching daytime tv, As a\r\n"+
            "result his brain no longer functions\r\n"+
            "properly. 'The Mental Crew' use him\r\n"+
            "as an enforcer.";
            string Robots =
            "Name: Eviltech Robots\r\n\r\n" +
            "These were developed by Eviltech for\r\n" +
            "Military use. Mysteriously though,\r\n"+
            "they seem to have been repurposed\r\n"+
            "for Civilian patrol.";
            string ZombieGary =
            "Name: Gary the Zombie\r\n\r\n" +
            "Gary started out normal enough, but\r\n" +
            "his love of chicken and especially\r\n" +
            "pavement chicken led him to a life\r\n"+
            "of despair and dependency.\r\n"+
            "He hangs out in the Cemetery with\r\n"+
            "other addicts.";
            string FireAndIce =
            "Name: Experiment 13\r\n\r\n" +
            "Little is known about Experiment 13,\r\n"+
            "except that it was conducted by the\r\n"+
            "shady technology company Eviltech.";
            string Zak =
            "Name: Zak\r\n\r\n"+
            "An ex-boxer and master of the\r\n"+
            "burning fist technique, he has a\r\n" +
            "righteous spirit and despises those\r\n"+
            "who would use intimidation to get\r\n"+
            "what they want.";

            switch (cpi)
            {
                case CharacterProfileNumber.Ian: { return Ian; }
                case CharacterProfileNumber.Mayor: { return Mayor; }
                case CharacterProfileNumber.Dregs: { return Dregs; }
                case CharacterProfileNumber.Drapes: { return Drapes; }
                case CharacterProfileNumber.Weaks: { return Weaks; }
                case CharacterProfileNumber.Goose: { return Goose; }
                case CharacterProfileNumber.Chuck: { return Chuck; }
                case CharacterProfileNumber.Yelena: { return Yelena; }
                case CharacterProfileNumber.Yolanda: { return Yolanda; }
                case CharacterProfileNumber.ScareD: { return ScareD; }
                case CharacterProfileNumber.Rush: { return Rush; }
                case CharacterProfileNumber.Robots: { return Robots; }
                case CharacterProfileNumber.ZombieGary: { return ZombieGary; }
                case CharacterProfileNumber.FireAndIce: { return FireAndIce; }
                case CharacterProfileNumber.Zak: { return Zak; }

                // An unmatched value returns a single space rather than null, so DrawString always
                // receives text.
                default:
                    return " ";
            }
        }
    }
}
