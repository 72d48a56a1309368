/*
 * Shows the ending picture and scrolling story text for whichever ending the level events
 * recorded, with matching music, then fades in a thank-you message once the text has scrolled
 * away. Entering the screen restarts the story timer and stops the thank-you timer and fader. The
 * update methods tick all three, and DrawScreen reads them to place the text and start the
 * thank-you. Pressing accept outside transitions returns to the title screen. Good and Sleazy have
 * their own picture and text; any other value, Notset included, uses the evil picture and the bad
 * text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SkinningSample.HUD;
using EddsXNAPatternsV2;
using SkinningSample.GameWorld;

namespace SkinningSample.FrontEnd
{
    /// <summary>
    /// Story end Game Screen.
    /// </summary>
    class EndingStoryScreen : Screen
    {
        Texture2D goodEndingPicture;
        Texture2D evilEndingPicture;
        Texture2D sleazyEndingPicture;

        CounterTimer endingStoryTimer;
        CounterTimer ThankyouTimer;
        TextFader ThankyouTextFader;

        GameLevelEventEndingType endingStoryToUse = GameLevelEventEndingType.Notset;

        public EndingStoryScreen()
        {
            goodEndingPicture = contentManager.Load<Texture2D>("EndingPictureGood");
            evilEndingPicture = contentManager.Load<Texture2D>("EndingPictureEvil");
            sleazyEndingPicture = contentManager.Load<Texture2D>("EndingPictureSleazy");

            endingStoryTimer = new CounterTimer(false);
            ThankyouTimer = new CounterTimer(false);
            ThankyouTextFader = new TextFader(30, 240);
        }

        private void BackToTitleScreen()
        {
            ScreenManager.RequestScreenChange(ScreenNames.TitleScreen);
        }

        public override void OnScreenChangeEnterDerived(GameTime gameTime)
        {
            int numInFrames = this.NumberOfTransitionInFrames;

            endingStoryTimer.RestartFromBeginning();
            ThankyouTimer.Stop();
            ThankyouTextFader.Stop();

            this.endingStoryToUse = World.LevelEvents.EndingStoryType;

            AudioManager.StopAnyMusic();
            // Only the three named endings start music; for any other value the screen stays
            // silent after StopAnyMusic.
            if (endingStoryToUse == GameLevelEventEndingType.Good)
            {
                AudioManager.PlayMusic(MusicNames.Ending_CaptainCheeselord);
            }
            else if (endingStoryToUse == GameLevelEventEndingType.Evil)
            {
                AudioManager.PlayMusic(MusicNames.Ending_ArmyofSin);
            }
            else if (endingStoryToUse == GameLevelEventEndingType.Sleazy)
            {
                AudioManager.PlayMusic(MusicNames.Ending_TheSleazyKing);
            }

        }

        public override void OnScreenChangeExitDerived(GameTime gameTime)
        {
            // Stops the ending music so it doesn't carry over to the next screen.
            AudioManager.StopAnyMusic();
        }

        public override void TransitionOutBeginning(GameTime gameTime)
        {
            int numFrames = this.NumberOfTransitionOutFrames;
        }

       public override void UpdateScreen_AllTransitionStates(
            GameTime gameTime,
            ScreenTransitionState transitionState)
        {
            // Ticking here rather than in the non-transition update keeps the scroll and the fade
            // moving during fade-in and fade-out.
            endingStoryTimer.Update();
            ThankyouTimer.Update();
            ThankyouTextFader.Update();
        }

        public override void UpdateScreen_NotIncludingTransitions(
            GameTime gameTime)
        {
            // Accept is checked only outside transitions, so a press during a fade does nothing.
            if (OrganonInput.AnyJoypad.uiInfo.AcceptPressed)
            {
                BackToTitleScreen();
            }
        }
       
        public override void DrawScreen(GameTime gameTime)
        {
            Color pictureDrawCol;
            // The picture fades with the screen transition; with NonPremultiplied blending, the
            // alpha is applied straight and the white colour keeps the picture's own colours.
            pictureDrawCol = new Color(
                1.0f,
                1.0f,
                1.0f,
                TransitionAlpha);

            graphicsDevice.Clear(Color.Black);

            Texture2D pictureToUse;
            if (endingStoryToUse == GameLevelEventEndingType.Good)
            {
                pictureToUse = goodEndingPicture;
            }
            else if (endingStoryToUse == GameLevelEventEndingType.Sleazy)
            {
                pictureToUse = sleazyEndingPicture;
            }
            else
            {
                pictureToUse = evilEndingPicture;
            }

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(pictureToUse, Vector2.Zero, pictureDrawCol);

            spriteBatch.End();


            string storyText = GetEndingStory();
            Vector2 textDims = defaultSpriteFont.MeasureString(storyText);
            float scale = 1.0f;
            float X = 300;
            float Y = 720f;
            Color col = Color.White;
            Color colShadow = Color.Black;

            float standardScrollTimeInSeconds = 25.0f;
            // The text scrolls up at 720 / 25 = 28.8 pixels per second of story timer, starting
            // from Y 720.
            float distanceScrolledSoFar = endingStoryTimer.Time_Seconds * 720f / standardScrollTimeInSeconds;
            Y = 720f - distanceScrolledSoFar;

            // The text is drawn while it has scrolled less than its own height plus 720, that is
            // until its bottom edge passes Y 0. For text 300 high that is 1020 pixels, about 35.4
            // seconds.
            float wholeTextSizeInScreens = textDims.Y + 720f;
            if (distanceScrolledSoFar < wholeTextSizeInScreens)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                // The shadow is drawn first, offset by 2.6 and 1.8 pixels; with Deferred sorting,
                // sprites draw in call order, so the white text lands on top.
                float Xshadow = X + 2.6f;
                float Yshadow = Y + 1.8f;
                spriteBatch.DrawString(defaultSpriteFont, storyText, new Vector2(Xshadow, Yshadow),
                    colShadow, 0, Vector2.Zero, scale, SpriteEffects.None, 0.5f);
                spriteBatch.DrawString(defaultSpriteFont, storyText, new Vector2(X, Y),
                    col, 0, Vector2.Zero, scale, SpriteEffects.None, 0.5f);
                spriteBatch.End();
            }
            else if ((int)distanceScrolledSoFar == (int)(wholeTextSizeInScreens))
            {
                if (!ThankyouTimer.IsCounting)
                {
                    ThankyouTimer.Start();
                }
                ThankyouTextFader.Start();
            }



            // The thank-you text is drawn with the fader's alpha for as long as the fader reports
            // that it is playing.
            if (ThankyouTextFader.IsPlaying)
            {
                HUDManager.Hack_Draw_ThankyouForPlayingText(
                    spriteBatch,
                    ThankyouTextFader.Alpha);
            }
        }

        private string GetEndingStory()
        {
             // Each story is split into lines with \r\n, so MeasureString in DrawScreen returns a
             // height that covers all its lines.
             string badEnd =
             "Bad Ending\r\n" +
             "\r\n" +
             "Ian was elected as the new Mayor.\r\n" +
             "Shortly after taking power he issued a\r\n" +
             "new set of rules to curb public disorder.\r\n" +
             "Now crimes such as Littering are met with\r\n" +
             "on the spot execution.\r\n" +
             "The city is peaceful, but terrified";

             string sleazyEnd =
              "Sleazy Ending\r\n" +
              "\r\n" +
              "Ian was elected as the new Mayor.\r\n" +
              "Shortly after taking power he set\r\n" +
              "up a charitable foundation in his\r\n" + 
              "name for sponsoring beauty pageants\r\n" +
              "and he plans to build more casinos.\r\n" +
              "but otherwise little has changed";

             string goodEnd =
             "Good Ending\r\n" +
             "\r\n" +
             "Ian was elected as the new Mayor.\r\n" +
             "Shortly after taking power he set\r\n" +
             "about reducing gang activity,\r\n" +
             "commissioned a charter for equality\r\n" +
             "and stopped the closure of three\r\n" + 
             "community centres  with the money\r\n" +
             "that had previously been misused";

            // Same selection as the picture: Good and Sleazy map to their own text, and every
            // other value maps to the bad ending.
            if (endingStoryToUse == GameLevelEventEndingType.Good)
            {
                return goodEnd;
            }
            else if (endingStoryToUse == GameLevelEventEndingType.Sleazy)
            {
                return sleazyEnd;
            }
            else
            {
                return badEnd;
            }
        }


    }
}
