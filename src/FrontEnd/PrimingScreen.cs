/*
 * Loading screen shown between the menu and gameplay. It shows the story picture and text for the
 * level being primed, does that level's loading on one fixed update, and only then lets an active
 * player move on. Callers set two static fields, the starting pad and the level, and the level is
 * clamped to 1–4. At update count 30 it loads level-specific character assets once per instance,
 * primes the world once per instance, then starts a new game for level 1 or the next level
 * otherwise. After count 35, a Start or A press requests the play screen, and the draw step swaps
 * the loading notice for a play prompt at that same point.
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
using SkinningSample.GameWorld;
using SkinningSample.Input;
using SkinningSample.Gamer;


namespace SkinningSample.FrontEnd
{
    class PrimingScreen : Screen
    {
        #region Loading Screen State vars
        /// <summary>
        /// Update count after which input is accepted and the play prompt is drawn; the loading
        /// work at count 30 always comes first.
        /// </summary>
        const int CanGoToNextScreen = 35;
        const float CanGoToNextScreenTime = 4.0f;
        #endregion

        #region fields
        int cur_frame_counter;

        /// <summary>
        /// Set on the first accepted press, so the screen change is requested only once even if the
        /// button stays held on later frames.
        /// </summary>
        bool leaving;

        // initialised at start
        public static PlayerIndex gameStarter = PlayerIndex.One; // 0 == player one, 1 == player 2 etc


        // initialised at start
        public static int levelToPrimeAndLoad = 1;

        SpriteFont hypFont;

        /// <summary>
        /// These flags persist across visits; only cur_frame_counter and leaving reset on entry. So
        /// one instance loads each level's assets and primes the world once, while the game start
        /// at count 30 repeats on every visit.
        /// </summary>
        bool have_Primed;

        bool have_LoadedAssets_Lev1;
        bool have_LoadedAssets_Lev2;
        bool have_LoadedAssets_Lev3;
        bool have_LoadedAssets_Lev4;

        Texture2D levelStoryPictures;
        #endregion




        #region constructors
        public PrimingScreen()
            : base()
        {
            hypFont = defaultSpriteFont;

            cur_frame_counter = 0;
            leaving = false;



            // The static is reset whenever a PrimingScreen is constructed, so a value from
            // SetGameStarterJoIndex holds only if set after construction.
            gameStarter = PlayerIndex.One;
            have_Primed = false;

            have_LoadedAssets_Lev1 = false;
            have_LoadedAssets_Lev2 = false;
            have_LoadedAssets_Lev3 = false;
            have_LoadedAssets_Lev4 = false;


            levelStoryPictures = contentManager.Load<Texture2D>("LevelStoryPanel");

        }
        #endregion



        public static void SetGameStarterJoIndex( PlayerIndex pi )
        {
            gameStarter = pi;
        }

        public static void SetLevelToPrimeAndLoad(int i)
        {
            // For example, 0 becomes 1 and 7 becomes 4, so the picture and text lookups always
            // land on one of the four levels.
            if( i <1 ){i=1;}
            else if( i > 4) {i=4;}
            levelToPrimeAndLoad = i;
        }




        public override void UpdateScreen_AllTransitionStates(GameTime gameTime, ScreenTransitionState transitionState)
        {
            // The counter only rises, so this block runs exactly once per entry, on the 31st
            // update.
            if (cur_frame_counter == 30)
            {
                // Level 1 only sets its flag here, levels 2 and 3 load their character assets, and
                // level 4 has no branch in this block.
                if (levelToPrimeAndLoad == 1 && !have_LoadedAssets_Lev1)
                {
                    have_LoadedAssets_Lev1 = true;
                }

                if (levelToPrimeAndLoad == 2 && !have_LoadedAssets_Lev2)
                {
                    World.LoadAndPrimeCharacterModelAssets_Lev2();
                    have_LoadedAssets_Lev2 = true;
                }

                if (levelToPrimeAndLoad == 3 && !have_LoadedAssets_Lev3)
                {
                    World.LoadAndPrimeCharacterModelAssets_Lev3();
                    have_LoadedAssets_Lev3 = true;
                }




                if (!have_Primed)
                {
                    World.PrimeWorld();
                    have_Primed = true;
                }

                // Reached on every pass through this block, including re-entries where loading and
                // priming are skipped.
                if (levelToPrimeAndLoad == 1)
                {
                    ScreenManager.StartGame(gameStarter);

                }
                else
                {
                    Game1.globalGame.StartNextLevel();
                }
            }

            // First true on the 37th update (counter 36), well after the loading block has run.
            if (cur_frame_counter > CanGoToNextScreen)
            {
                // Receives the pressing player's index through ref; the value is not read
                // afterwards.
                PlayerIndex dummy = PlayerIndex.One;

                if (GamePlayers.ActivePlayers_CheckForInGameUIPresses_Start_Or_Button_A( ref dummy ) && !leaving)
                {
                    

                    ScreenManager.RequestScreenChange(ScreenNames.PlayLevelScreen);
                    leaving = true;
                }
            }


            // Incremented last, so the first update after entry sees 0.
            cur_frame_counter++;
        }




        #region ChangingScreens Functions
        public override void OnScreenChangeEnterDerived(GameTime gameTime)
        {
            cur_frame_counter = 0;
            leaving = false;
        }

        public override void OnScreenChangeExitDerived(GameTime gameTime)
        {
        }

        #endregion


        public override void TransitionOutBeginning(GameTime gameTime)
        {
        }


        public override void DrawScreen(GameTime gameTime)
		{
            graphicsDevice.Clear(Color.Black);



            // Reads the static level, already clamped to 1–4 by SetLevelToPrimeAndLoad.
            int level = PrimingScreen.levelToPrimeAndLoad;
            Viewport screensize = Screen.graphicsDevice.Viewport;

            int screenwidth = screensize.Width;
            int screenheight = Screen.graphicsDevice.Viewport.Height;


            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // Picture, then bar, then text, all in one deferred sprite batch, so the text sits on
            // the bar over the picture.
            DrawlevelStoryPicture(level);

            DrawBlackBarForText();
            DrawlevelStoryText(level);

            

            spriteBatch.End();

            // Uses the same threshold as the input check, so the play prompt appears exactly when
            // a press would be accepted.
            if (cur_frame_counter > CanGoToNextScreen)
            {
                DrawScreenInfo_Play(false);
            }
            else
            {
                DrawScreenInfo_NowLoading();
            }
		}

        private void DrawBlackBarForText()
        {
            // An 8×8 source region is stretched to a 1280×117 strip from y = 504 down to 621,
            // drawn at 70% opacity.
            Rectangle source = new Rectangle(105, 15, 8, 8);
            int height = 117;
            int x = 0;
            int y = 504;
            float alpha = 0.7f;
            Rectangle dest = new Rectangle(x, y, 1280, height);
            spriteBatch.Draw(buttonsAndWidgetsTexture, dest, source, new Color(1.0f, 1.0f, 1.0f, alpha));
        }

        private void DrawlevelStoryPicture( int ilevel)
        {
            int width = 1280;
            int height = 720;
            // The texture holds four 1280×720 panels in a 2×2 grid: level 1 top-left, 2 top-right,
            // 3 bottom-left, 4 bottom-right. Any other level falls back to the level 1 panel.
            Rectangle source1 = new Rectangle(0, 0, width, height);
            Rectangle source2 = new Rectangle(width, 0, width, height);

            Rectangle source3 = new Rectangle(0, height, width, height);
            Rectangle source4 = new Rectangle(width, height, width, height);

            Rectangle source = source1;
            if( ilevel == 1 )
            {
                source = source1;
            }
            else
            if (ilevel == 2)
            {
                source = source2;
            }else
            if (ilevel == 3)
            {
                source = source3;
            }else
            if (ilevel == 4)
            {
                source = source4;
            }

            

            float scale = 1.0f;
            scale = 1.0f;
            // With scale 1, the x offset is (1280 − 1280) × 0.5 = 0, so the panel fills a 1280×720
            // frame; a smaller scale would centre it horizontally.
            Rectangle dest = new Rectangle( (int)((1280- width *scale)*0.5f) ,0, (int)( width * scale),(int)( height *scale));
            spriteBatch.Draw(levelStoryPictures, dest, source, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.5f);
        }

        private void DrawlevelStoryText(int ilevel)
        {
            string s1 = "Corruption and organised crime has thrown the city into a state of turmoil, Law\r\nand order has broken down and the streets are overrun with criminals.\r\nThe Mayor is seemingly unwilling to help and with despair and fear gripping the\r\nhearts of those around him, Max decides to take matters into his own hands.";
   string s2 = "Max's next concern is the city's notoriously dangerous hang out and source of\r\nmuch of the street gang's income, the cemetery. All manner of scum and villainy\r\nhang around here, including a man so dangerous, some call him the hand of death\r\n,his real name is bob though. max must venture forth...";

   string s3 = "interrogating bob had proven useless and with leads running cold, Max decides\r\nto re-investigate the debris of the r2000 mech he had destroyed. on one of the\r\ncomponents max is able to decipher crucial details including the location of the\r\nmanufacturer. he sets out to discover why the r2000 was attacking civilians.";


   string s4 = "Before destroying the eviltech laboratory, Max retrieved vital intel from the\r\ncompany's central computer detailing the mayor's intentions to create a giant\r\nclone army and take over the country.\r\nIt is time to confront the Mayor and put an end to his evil plans.";





   string s = s1;
   // Levels outside 1–4 keep the level 1 text.
   if( ilevel ==1 )
   {
       s = s1;
   }else
   if (ilevel == 2)
   {
       s = s2;
   }
   else
   if (ilevel == 3)
   {
       s = s3;
   }
   else
   if (ilevel == 4)
   {
       s = s4;
   }

            float scale = 1.0f;
            scale = 0.7f;

            int lin_spac = 66;
            // Text starts at (96, 500), just above the bar's top edge at y = 504, and is drawn at
            // 0.7 scale so the four lines fit the bar.
            Vector2 p = new Vector2(1280 * 0.075f, 566 - lin_spac);
            
            spriteBatch.DrawString(defaultSpriteFont, s, p, Color.White, 0.0f, Vector2.Zero, scale, SpriteEffects.None, 0.5f);
        }

        
    } // end of class

} // end of namespace
