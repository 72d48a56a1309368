/*
 * Holds the game's on-screen overlay as static state: one large and one small energy bar for each
 * player side, a text bar, pooled speech bubbles, a flashing Go sign and a fade to black. The
 * static constructor builds the table of source rectangles in the HUD texture atlas and resets the
 * level state. InitialiseForContentLoading must run before any draw, because it creates the
 * SpriteBatch and loads the texture and font that every draw uses. Each frame, Update advances the
 * timers and pulls scores and lives from GamePlayers, and drawing is split into a pass beneath the
 * characters and a pass above them. Gameplay code feeds in data through the energy-bar,
 * speech-bubble and text-bar methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SkinningSample.GlobalIdentifiers;
using SkinningSample.GameWorld;
using SkinningSample.HUD;
using SkinningSample.Gamer;
using SkinningSample.Background;

using EddsXNAPatternsV2;



namespace SkinningSample.HUD
{
    #region Fancy HUD Manager 

    public static class HUDManager
    {
        /// <summary>
        /// Horizontal inset. DrawGoSign subtracts it from a 1280-pixel layout width to place the
        /// sign in from the right edge.
        /// </summary>
        public const int BorderX = 96;
        /// <summary>
        /// Vertical inset. DrawGoSign adds it to the sign's top offset.
        /// </summary>
        public const int BorderY = 54;

        static ContentManager contentManager;
        static GraphicsDevice graphicsDevice;
        /// <summary>
        /// Null until InitialiseForContentLoading creates it. Every Draw method here uses it, so
        /// drawing before that call fails.
        /// </summary>
        public static SpriteBatch spriteBatch;

        /// <summary>
        /// The full back buffer, set in DefineScreenRectangles. DrawFades stretches the black pixel
        /// over it.
        /// </summary>
        static Rectangle screenRect;
        static Rectangle screenSafeAreaRect;

        /// <summary>
        /// The single atlas that every rectangle in hudTextureElementRectangles is a source
        /// rectangle of.
        /// </summary>
        public static Texture2D hudElemetsTexture;

        public static SpriteFont debugSpriteFont;

        /// <summary>
        /// Supplies the Go sign's alpha. DrawGoSignCycle starts and stops it, and UpdateGoSign
        /// advances it once per frame.
        /// </summary>
        private static TextFader drawGoSignFlashCycle = new TextFader(30,30); 

        /// <summary>
        /// Large bars show each side's own energy, lives and score. UpdatePlayerEnergyBar,
        /// SetHumanEnergyBarToFull and UpdateScoresAndLives feed them.
        /// </summary>
        private static HUDLargeEnergyBarRenderer playerOneSide_LargeEnergyBar = new HUDLargeEnergyBarRenderer(PlayerSide.PlayerOneSide);
        private static HUDLargeEnergyBarRenderer playerTwoSide_LargeEnergyBar = new HUDLargeEnergyBarRenderer(PlayerSide.PlayerTwoSide);

        /// <summary>
        /// Small bars show the energy of the last enemy hit by that side, fed from
        /// AddEnemyEnergyBar.
        /// </summary>
        private static HUDEnergyBarSmall playerOneSide_SmallEnergyBar = new HUDEnergyBarSmall(PlayerSide.PlayerOneSide);
        private static HUDEnergyBarSmall playerTwoSide_SmallEnergyBar = new HUDEnergyBarSmall(PlayerSide.PlayerTwoSide);

        private static HUDTextBar textBar = new HUDTextBar();



        // speechbubbles
        private static LinkedList<HUDSpeechBubble> speechBubbles = new LinkedList<HUDSpeechBubble>();

        /// <summary>
        /// Alpha of the full-screen black overlay, kept within 0 to 1 by FadeToBlack and set back
        /// to 0 by ResetForNewLevel.
        /// </summary>
        private static float fadeToBlack = 0;


        #region Texture Rectangle Definitions

        /// <summary>
        /// Indexed by a HUDElementRectangle value cast to int. It is filled once by
        /// InitialiseAndDefineHUDTextureElementRectangles.
        /// </summary>
        private static Rectangle[] hudTextureElementRectangles;

        #endregion


        /// <summary>
        /// Write-only switch, so it can be set every frame. True starts the flash, and false stops
        /// it.
        /// </summary>
        public static bool DrawGoSignCycle
        {
            set
            {
                if (value) // if true
                {
                    // The start only happens when the fader is not already playing, so setting
                    // true on each frame does not restart the flash and freeze it at its first
                    // frame.
                    if (!drawGoSignFlashCycle.IsPlaying) drawGoSignFlashCycle.Start();
                }
                else
                {
                    drawGoSignFlashCycle.Stop();

                }
            }
        }

        #region Intialiser

        /// <summary>
        /// Static field initialisers run before this body, so the bars, text bar and bubble list
        /// already exist when ResetForNewLevel touches them.
        /// </summary>
        static HUDManager()
        {
            InitialiseAndDefineHUDTextureElementRectangles();

            ResetForNewLevel();
        }

        #endregion



        /// <summary>
        /// Must be called once before any drawing. The back-buffer size is read here only, so
        /// screenRect keeps the size it had at this call.
        /// </summary>
        public static void InitialiseForContentLoading(ContentManager content, GraphicsDevice graphics)
        {
            contentManager = content;
            graphicsDevice = graphics;
            spriteBatch = new SpriteBatch(graphics);

            // Content names are resolved by the ContentManager. A missing asset throws here,
            // during loading, rather than later during drawing.
            debugSpriteFont = content.Load<SpriteFont>("DebugFont");

            hudElemetsTexture = contentManager.Load<Texture2D>("HUDElements");

            DefineScreenRectangles(graphics);

            // The text bar loads its own assets from the same ContentManager.
            textBar.InitialiseForContentLoading(content);
        }


        /// <summary>
        /// Stops the Go sign, resets the small bars and the text bar, returns every speech bubble
        /// to its pool and clears the fade. The large bars are left as they are.
        /// </summary>
        public static void ResetForNewLevel()
        {
            drawGoSignFlashCycle.Stop();

            playerOneSide_SmallEnergyBar.ResetForNewLevel();
            playerTwoSide_SmallEnergyBar.ResetForNewLevel();

            textBar.ResetForNewLevel();

            ClearAllSpeechBubbles();
            fadeToBlack = 0f;
        }


        /// <summary>
        /// Both rectangles come from the back-buffer width and height at the time of the call.
        /// </summary>
        private static void DefineScreenRectangles(GraphicsDevice graphics)
        {
            int w = graphics.PresentationParameters.BackBufferWidth;
            int h = graphics.PresentationParameters.BackBufferHeight;

            screenRect = new Rectangle(0, 0, w, h);

            screenSafeAreaRect = GraphicsHelpers.CreateSafeAreaRectangle(w, h, 85);

        }



        /// <summary>
        /// Returns true only when the content manager, graphics device and sprite batch are all
        /// set, which is only after InitialiseForContentLoading.
        /// </summary>
        private static bool HasBeenIntialisedForLoading()
        {
            if (contentManager == null) return false;

            if (graphicsDevice == null) return false;

            if (spriteBatch == null) return false;

            return true;
        }

        // at this point, hud is loaded
        public static void LoadHUDGraphics()
        {
            HasBeenIntialisedForLoading();
        }

        /// <summary>
        /// Builds the atlas lookup. Each line ties one HUDElementRectangle value to a source region
        /// of hudElemetsTexture.
        /// </summary>
        public static void InitialiseAndDefineHUDTextureElementRectangles()
        {
            // The size covers every HUDElementRectangle value used as an index, up to NotSet (the
            // last); slots never assigned stay empty rectangles.
            hudTextureElementRectangles = new Rectangle[(int)HUDElementRectangle.NotSet + 1];// each gets mapped from enum HUDTextureElementRectangles

            // A small solid patch that DrawFades stretches across the whole screen.
            hudTextureElementRectangles[(int)HUDElementRectangle.BlackPixel] = new Rectangle(20,20, 4,4); 

            hudTextureElementRectangles[(int)HUDElementRectangle.IanHeadSmall] = new Rectangle(0,0,128,128);
            hudTextureElementRectangles[(int)HUDElementRectangle.ZackHeadSmall] = new Rectangle(128, 0, 128, 128);

            hudTextureElementRectangles[(int)HUDElementRectangle.EnergyBarSurround] = 
                new Rectangle(0,150,532,36);
            hudTextureElementRectangles[(int)HUDElementRectangle.EnergyBarActual] =
                new Rectangle(0, 200, 503, 18);
            hudTextureElementRectangles[(int)HUDElementRectangle.EnergyBarActualGrey] =
                new Rectangle(535, 200, 18, 18);

            hudTextureElementRectangles[(int)HUDElementRectangle.SmallEnergyBarFrame] =
                new Rectangle(257, 0, 290, 128);


            // The small heads sit in one row at y 230, each 64 pixels wide. The head at multiple n
            // starts at x = 64 * n; for example, multiple 5 gives x 320.
            int head_w_and_gap = 64;

            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_LeroyPurple] = 
                new Rectangle(0, 230, 64, 64);

            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_LeroyJumpKick] =
                new Rectangle(head_w_and_gap, 230, 64, 64);

            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_LeroyGreasy] =
                new Rectangle(head_w_and_gap * 2, 230, 64, 64);


            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Goose] =
                new Rectangle(head_w_and_gap * 3, 230, 64, 64);

            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Clem] =
                new Rectangle(head_w_and_gap * 4, 230, 64, 64);

            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Rush] =
                new Rectangle(head_w_and_gap * 5, 230, 64, 64);

            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Scare_D] =
              new Rectangle(head_w_and_gap * 6, 230, 64, 64);

            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Yolanda] =
              new Rectangle(head_w_and_gap * 7, 230, 64, 64);

            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Yelena] =
              new Rectangle(head_w_and_gap * 8, 230, 64, 64);

            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Robot_Micro] =
              new Rectangle(head_w_and_gap * 9, 230, 64, 64);

            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Robot_Mini] =
              new Rectangle(head_w_and_gap * 10, 230, 64, 64);

            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Robot_Boss] =
              new Rectangle(head_w_and_gap * 11, 230, 64, 64);

            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Zombie] =
              new Rectangle(head_w_and_gap * 12, 230, 64, 64);

            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Mayor] =
              new Rectangle(head_w_and_gap * 13, 230, 64, 64);

            // Multiple 15 gives x 960. The next entry uses multiple 14, which gives x 896.
            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Fire] =
              new Rectangle(head_w_and_gap * 15, 230, 64, 64);

            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Ice] =
              new Rectangle(head_w_and_gap * 14, 230, 64, 64);


            hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Geoffrey] =
              new Rectangle(head_w_and_gap * 16, 230, 64, 64);


            // Source rectangles for single-frame elements. DrawGoSign scales the GoSign region
            // into its own destination size.
            hudTextureElementRectangles[(int)HUDElementRectangle.SpeechBubble] =
                new Rectangle(555, 0, 512, 152);

            hudTextureElementRectangles[(int)HUDElementRectangle.GoSign] =
                new Rectangle(1080, 0, 200, 200);

            // SPECIAL TEXTURES
            hudTextureElementRectangles[(int)HUDElementRectangle.ScoreBoardSideSlice] = new Rectangle(1, 312, 5, 200);
            // The text window panels sit side by side at y 312, 200 pixels apart, starting from x
            // 10.
            hudTextureElementRectangles[(int)HUDElementRectangle.TextWindow] = new Rectangle(10, 312, 200, 200);
            hudTextureElementRectangles[(int)HUDElementRectangle.TextWindow_Goes_Edge] = new Rectangle(210, 312, 200, 200);
            hudTextureElementRectangles[(int)HUDElementRectangle.TextWindow_Goes] = new Rectangle(410, 312, 200, 200);
            hudTextureElementRectangles[(int)HUDElementRectangle.TextWindow_NewLife] = new Rectangle(610, 312, 200, 200);
            hudTextureElementRectangles[(int)HUDElementRectangle.TextWindow_Continue] = new Rectangle(810, 312, 200, 200);
            hudTextureElementRectangles[(int)HUDElementRectangle.TextWindow_GameOver] = new Rectangle(1010, 312, 200, 200);

            hudTextureElementRectangles[(int)HUDElementRectangle.TextBarBlack] = new Rectangle(1, 400, 2, 2);
        }





        /// <summary>
        /// Maps a character name to its small-head region through an explicit case for each name. A
        /// name without a case falls through to an empty rectangle, so a new character needs its
        /// own case here.
        /// </summary>
        public static Rectangle GetSmallHeadRectangleFrom(GlobalIdentifiers.CharacterNames name)
        {
            switch(name)
            {
                case CharacterNames.Leroy:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_LeroyPurple];
                case CharacterNames.Leroy_Kick:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_LeroyGreasy];

                case CharacterNames.Leroy_JumpJick:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_LeroyJumpKick];

                case CharacterNames.Geoffrey:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Geoffrey];

                case CharacterNames.RobotLev1:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Robot_Boss];

                case CharacterNames.RobotMayor:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Mayor];

                case CharacterNames.Woman_Yelena:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Yelena];
                case CharacterNames.Woman_Yolanda:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Yolanda];
                    
                case CharacterNames.Barger:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Rush];
                case CharacterNames.ScareD:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Scare_D];

                case CharacterNames.Thrower:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Clem];
                case CharacterNames.Blocker:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Goose];
                case CharacterNames.Zombie:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Zombie];
                    
                case CharacterNames.FireAndIce_Fire:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Fire];
                case CharacterNames.FireAndIce_Ice:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Ice];

                case CharacterNames.RobotSmallExploder:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Robot_Mini];
                case CharacterNames.RobotTinyRunner:
                    return hudTextureElementRectangles[(int)HUDElementRectangle.SmallHead_Robot_Micro];
            }

            // Reached for any name not listed in the switch above.
            return new Rectangle();
        }


        #region simple get rect and pos

        /// <summary>
        /// Any enum value up to NotSet is within the array. A value that was never assigned returns
        /// an empty rectangle.
        /// </summary>
        public static Rectangle GetHUDTextureElementRect(HUDElementRectangle elementName)
        {
            return hudTextureElementRectangles[(int)elementName];
        }

        #endregion








        #region SPEECH BUBBLE 


 
        /// <summary>
        /// Projects the world position to screen coordinates once, at creation. The bubble stores
        /// both the screen position and the world position.
        /// </summary>
        public static void AddSpeechBubble(string text, Vector3 world_pos, int frames_to_be_drawn)
        {
            // project point
            Vector2 screenCoords = GameWorld.World.BG.UnProjectPositionIntoScreenSpace(ref world_pos);

            AddSpeechBubble(text, screenCoords.X, screenCoords.Y, frames_to_be_drawn, world_pos);
        }

        private static void AddSpeechBubble(string text, // word that will appear on the text bubble
            float screenCoords_x, float screenCoords_y, // where the bubble will sit in the middle of its tail pointer
            int frames_to_be_drawn,Vector3 world_pos)
        {

            // Bubbles come from a pool. Every path that removes one from speechBubbles hands it
            // back with ReturnItemToDispenser.
            HUDSpeechBubble spb = HUDSpeechBubble.GetClearedItemFromDispenser();
            spb.SetText(text);
            spb.SetTimer(frames_to_be_drawn);
            spb.SetPositionOfTopLeftCorner(screenCoords_x, screenCoords_y);
            spb.SetWorldPosition(world_pos);

            // Appending means bubbles are drawn in creation order, so a newer bubble is drawn over
            // an older one.
            AddSpeechBubbleToListAtEnd(spb);

        }



        /// <summary>
        /// This method and the ones below pass straight through to the single text bar instance.
        /// </summary>
        public static void WriteToTextBar(HUDElementRectangle character_pic, string text, int duration_frames)
        {
            textBar.SetText(character_pic,text,duration_frames);
        }

        public static void StartDrawingGameOver()
        {
            textBar.StartDrawingGameOverText();
        }

        public static void StartDrawingStageClear()
        {
            textBar.StartDrawingStageClearText();
        }

        public static void StartDrawingStageCompleteRoundupInfoText()
        {
            textBar.StartDrawingStageCompleteRoundupInfoText();
        }

        // sometimes we need it to keep being drawn during just this cycle
        public static void Hack_UnpauseDrawingStageCompleteRoundupInfoText()
        {
            textBar.Hack_UnpauseDrawingStageCompleteRoundupInfoText();
        }

        public static bool HasEndedDrawingStageCompleteRoundupInfoText()
        {
            return textBar.HasEndedDrawingStageCompleteRoundupInfoText();
        }

        public static void StopDrawingStageCompleteRoundupInfoText()
        {
            textBar.StopDrawingStageCompleteRoundupInfoText();
        }

        /// <summary>
        /// The text bar chooses the start text from the stage name.
        /// </summary>
        public static void StartDrawingStageStartText(BackgroundName stage_name)
        {
            textBar.StartDrawingStageStartText(stage_name);
        }

        public static void StartDrawingContinueText()
        {
            textBar.StartDrawingContinueText();
        }

        public static void StopDrawingContinueText()
        {
            textBar.StopDrawingContinueText();    
        }

        /// <summary>
        /// Forwards the countdown number for the continue prompt, whose display
        /// StartDrawingContinueText and StopDrawingContinueText switch on and off.
        /// </summary>
        public static void SetContinueCountdownText(int countdown)
        {
            textBar.SetContinueCountdownText(countdown);
        }

        #endregion

        #region DRAW HUD AND SPEECH BUBBLES


        /// <summary>
        /// Draws the bars for each side that is playing and decides which prompt the text bar shows
        /// for a side that is not. For example, if player one is not playing, credits remain and
        /// that player has played before, Continue is shown on the left; if it is not a suitable
        /// time to join, that flag is cleared again.
        /// </summary>
        public static void DrawHUD_ElementsThatGoUnderCharacters()
        {
            CollectPlayerInfo();

            // All six prompt flags are cleared first, so each frame rebuilds them from scratch and
            // no prompt lingers from the previous frame.
            textBar.RenderContinueLeftSide = false;
            textBar.RenderPressStartLeftSide = false;
            textBar.RenderGameOverLeftSide = false;
            textBar.RenderContinueRightSide = false;
            textBar.RenderPressStartRightSide = false;
            textBar.RenderGameOverRightSide = false;

            if (GamePlayers.PlayerOne.IsPlayingGame)
            {
                playerOneSide_LargeEnergyBar.Draw();
                playerOneSide_SmallEnergyBar.Draw();
                textBar.RenderContinueLeftSide = false;
                textBar.RenderPressStartLeftSide = false;
                textBar.RenderGameOverLeftSide = false;
            }
            else
            {
                // With no credits left, a side that is not playing always gets the Game Over
                // prompt, whatever its play history.
                if (GamePlayers.AreThereCreditsLeft)
                {
                    if (GamePlayers.PlayerOne.HasNotPlayedAtAllYet)
                    {

                        textBar.RenderPressStartLeftSide = true;
                    }
                    else
                    {

                        textBar.RenderContinueLeftSide = true;


                    }
                }
                else
                {
                    textBar.RenderGameOverLeftSide = true;
                }

            }


            if (GamePlayers.PlayerTwo.IsPlayingGame)
            {
                playerTwoSide_LargeEnergyBar.Draw();
                playerTwoSide_SmallEnergyBar.Draw();

                textBar.RenderContinueRightSide = false;
                textBar.RenderPressStartRightSide = false;
                textBar.RenderGameOverRightSide = false;
            }
            else
            {
                if (GamePlayers.AreThereCreditsLeft)
                {
                    if (GamePlayers.PlayerTwo.HasNotPlayedAtAllYet)
                    {

                        textBar.RenderPressStartRightSide = true;
                    }
                    else
                    {
                        textBar.RenderContinueRightSide = true;
                        



                    }
                }
                else
                {
                    textBar.RenderGameOverRightSide = true;
                }

            }

            // Outside join time, only the join prompts are suppressed. The Game Over flags keep
            // whatever the branches above set.
            if (!GamePlayers.IsSuitableTimeToJoinGame)
            {
                textBar.RenderContinueLeftSide = false;
                textBar.RenderPressStartLeftSide = false;

                textBar.RenderContinueRightSide = false;
                textBar.RenderPressStartRightSide = false;
            }

            // Drawn after the energy bars in this pass, so the text bar appears above them.
            textBar.Draw_UnderCharacters();

        }


        /// <summary>
        /// Order matters here. The fade is drawn after the bubbles and the Go sign, so it darkens
        /// them. The text bar is drawn after the fade, so it stays visible over the black.
        /// </summary>
        public static void DrawHUD_ElementsThatGoOverCharacters()
        {
            DrawSpeechBubbles();
            DrawGoSign();
            DrawFades();

            textBar.Draw_OverCharacters();
        }

        #endregion

        #region Method Drawing speechbubbles





        private static void CollectPlayerInfo()
        {
        }


        /// <summary>
        /// The bubble list is only read here. Removal happens in UpdateSpeechBubbles, so bubbles
        /// marked for deletion are still drawn until the next update.
        /// </summary>
        private static void DrawSpeechBubbles()
        {
            foreach (HUDSpeechBubble spb in speechBubbles)
            {
                spb.Draw();
            }
        }


        private static void DrawGoSign()
        {
            // Skips all drawing, including the Begin and End calls, while the flash is stopped.
            if (!drawGoSignFlashCycle.IsPlaying)
            {
                return; // not playing, don't bother
            }

            // The height keeps a 128:290 proportion of the 220 width: (int)(220 * 0.4414) gives
            // 97.
            int gowidth = 220, goheight = (int)(gowidth * ((float)128 / 290) );

            // Each element opens its own batch with SaveState, so device state is restored after
            // End for whatever draws next.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            // The destination x is 1280 - 96 - 220 = 964 and the y is 70 + 54 + 10 = 134. The
            // white tint leaves the texture colours as they are and applies only the fader's
            // alpha.
            spriteBatch.Draw(hudElemetsTexture,
                new Rectangle(1280 - HUDManager.BorderX - gowidth, 70 + HUDManager.BorderY + 10, gowidth, goheight),
                GetHUDTextureElementRect(HUDElementRectangle.GoSign),
                new Color(new Vector4(1f, 1f, 1f, drawGoSignFlashCycle.Alpha)));
            spriteBatch.End();

        }

        #endregion


        /// <summary>
        /// Records a hit on an enemy. The energies are turned into fractions of the full gauge, the
        /// attacker's side picks which small bar shows the victim, and the attacker's score rises
        /// by the energy removed. For example, 80 to 50 out of 100 gives before 0.8, after 0.5 and
        /// a score increase of 30.
        /// </summary>
        public static void AddEnemyEnergyBar(
                            int victimID, 
                            int attackerID, 
                            int energyBeforeAttack, 
                            int energyAfterAttack,
                            int fullLifeGaugeAmount)
        {
            // The cast to float makes this a float division. A fullLifeGaugeAmount of zero gives
            // infinity or NaN rather than an exception.
            float after = (float)energyAfterAttack / fullLifeGaugeAmount;
            float before = (float)energyBeforeAttack / fullLifeGaugeAmount;

            // A side that is neither PlayerOneSide nor PlayerTwoSide updates no bar, but the score
            // call below still runs.
            PlayerSide side = CharacterIDHelpers.GetPlayersSideFromID(attackerID);

            // score with attacker id, and subtract energy diff

            if (side == PlayerSide.PlayerOneSide)
            {
                // add and set
                playerOneSide_SmallEnergyBar.SetEnergyLevel(after, before, fullLifeGaugeAmount, victimID);
            }
            else if (side == PlayerSide.PlayerTwoSide)
            {
                // add and set
                playerTwoSide_SmallEnergyBar.SetEnergyLevel(after, before, fullLifeGaugeAmount, victimID);


            }

            // increase score
            MessageSystem.HitConnectionIncreaseScore(attackerID, energyBeforeAttack - energyAfterAttack);
        }



        #region Assemble into energy message


        // add health and score information to a std struct message, broadcast it to Hud Manager
        // subtarct at that time which will be set on setting the attenuated system
        public static void UpdatePlayerEnergyBar(
            PlayerSide screenSide,
                                                int energyBeforeAttack,
                                                 int energyAfterAttack,
                                                 int fullLifeGaugeAmount)
        {
            // Same fraction conversion as AddEnemyEnergyBar. For example, 30 of 120 gives 0.25.
            float after = (float)energyAfterAttack / fullLifeGaugeAmount;
            float before = (float)energyBeforeAttack / fullLifeGaugeAmount;

            

            // if player one sie,
            if (screenSide == PlayerSide.PlayerOneSide)
            {
                // add and set
                playerOneSide_LargeEnergyBar.SetEnergyLevel(after, before);
            }
            else if (screenSide == PlayerSide.PlayerTwoSide)
            {
                // add and set
                playerTwoSide_LargeEnergyBar.SetEnergyLevel(after, before);
            }
        }

        #endregion





        // do it here otherwise we don't know if we're at pause game screen
        internal static void Update()
        {
            // Runs the Go sign fader, the bubble timers and then the scores, lives and bars. It
            // needs calling once per frame for the timers to run at their intended speed.
            UpdateGoSign();

          UpdateSpeechBubbles();

            // scores and such
            UpdateScoresAndLives();

        }

        private static void UpdateGoSign()
        {
            drawGoSignFlashCycle.Update();
        }

        #region Method to update speech bubble timers and killing speech bubbles when neccessay
        /// <summary>
        /// Advances every bubble's timer. A bubble that marks itself for deletion goes back to the
        /// pool and is unlinked in the same pass.
        /// </summary>
        public static void UpdateSpeechBubbles()
        {
            if (speechBubbles.Count <= 0) return;

            LinkedListNode<HUDSpeechBubble> item = speechBubbles.First;
            LinkedListNode<HUDSpeechBubble> temp_item = null;
            HUDSpeechBubble temp_spch_bubble = null;

            // The next node is saved before the current one can be removed, so removing a node
            // does not break the walk along the list.
            while (item != null)
            {
                temp_spch_bubble = item.Value;
                temp_item = item;

                // iterate
                item = item.Next;

                // run the update
                temp_spch_bubble.Update();

                // check for deletion
                if (temp_spch_bubble.MarkedForDeletion)
                {
                   
                    // return to dispenser
                    HUDSpeechBubble.ReturnItemToDispenser(temp_item.Value);

                    // remove from main list
                    speechBubbles.Remove(temp_item); 
                }



            }
        }
        #endregion
        /// <summary>
        /// Empties the list with the same save-next walk, returning each bubble to the pool so none
        /// is lost from it.
        /// </summary>
        private static void ClearAllSpeechBubbles()
        {
            if (speechBubbles.Count <= 0) return;

            LinkedListNode<HUDSpeechBubble> item = speechBubbles.First;
            LinkedListNode<HUDSpeechBubble> temp_item = null;

            while (item != null)
            {
                temp_item = item;

                // iterate
                item = item.Next;

                // return to dispenser
                HUDSpeechBubble.ReturnItemToDispenser(temp_item.Value);

                // remove from main list
                speechBubbles.Remove(temp_item); 

            }
        }

        


        /// <summary>
        /// The only place bubbles join the list. It is reached through the private AddSpeechBubble.
        /// </summary>
        private static void AddSpeechBubbleToListAtEnd(HUDSpeechBubble sb)
        {
            speechBubbles.AddLast(sb);
        }

        /// <summary>
        /// Copies each side's current score and lives from GamePlayers into its large bar every
        /// frame, then advances the bar and text bar animations.
        /// </summary>
        public static void UpdateScoresAndLives()
        {
            int current_score = GamePlayers.GetScore(PlayerSide.PlayerOneSide);
            int lives = GamePlayers.GetNumerOfLives(PlayerSide.PlayerOneSide);
            playerOneSide_LargeEnergyBar.SetLives(lives);
           playerOneSide_LargeEnergyBar.SetScore(current_score);


            current_score = GamePlayers.GetScore(PlayerSide.PlayerTwoSide);
            lives = GamePlayers.GetNumerOfLives(PlayerSide.PlayerTwoSide);
            playerTwoSide_LargeEnergyBar.SetLives(lives);
            playerTwoSide_LargeEnergyBar.SetScore(current_score);

            // The bars are updated after the new lives and scores are set, so each update works on
            // this frame's values.
            playerOneSide_LargeEnergyBar.Update();
            playerTwoSide_LargeEnergyBar.Update();

            playerOneSide_SmallEnergyBar.Update();
            playerTwoSide_SmallEnergyBar.Update();

            textBar.Update();

        }

        #region Methods for intialising player info: score and lifes


        public static void InitalisePlayerOneHUD(int headdesign, int score, int lives, int energylevel_full)
        {
        }

        public static void UpdatePlayerOneHUDSettings(int headdesign, int score, int lives, 
            int energylevel_full)
        {
        }

        #endregion

        // we may want a way of going back to default
        public static void SetHumanEnergyBarToFull(PlayerSide side)
        {
            // Passing after 1 and before 0 sets the large bar of the chosen side to full. Any
            // other side value changes nothing.
            if (side == PlayerSide.PlayerOneSide)
            {

                // add and set
                playerOneSide_LargeEnergyBar.SetEnergyLevel(1, 0);
            }
            else if (side == PlayerSide.PlayerTwoSide)
            {
                playerTwoSide_LargeEnergyBar.SetEnergyLevel(1, 0);
            }
        }

        /// <summary>
        /// Clamps the input into 0 to 1; for example, 1.3 becomes 1 and -0.2 becomes 0.
        /// </summary>
        internal static void FadeToBlack(float p)
        {
            if (p < 0) p = 0;
            if (p > 1f) p = 1f;
            

            fadeToBlack = p;
        }

        internal static void DrawFades()
        {
            // Values below 0.05 skip the draw, so a fade of 0.03 leaves the screen unchanged.
            if (fadeToBlack < 0.05f ) return; // if fade is zero, don't bother

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            // The black pixel is stretched over the whole back buffer. The white tint keeps it
            // black, and fadeToBlack sets how opaque it is.
            spriteBatch.Draw(hudElemetsTexture,
                screenRect,
                GetHUDTextureElementRect(HUDElementRectangle.BlackPixel),
                new Color(new Vector4(1f, 1f, 1f, fadeToBlack))
                );
            spriteBatch.End();
        }





        /// <summary>
        /// Draws with the caller's SpriteBatch rather than the HUD's own.
        /// </summary>
        public static void Hack_Draw_ThankyouForPlayingText(SpriteBatch sprite, float aplha_tfp)
        {
            textBar.Hack_Draw_ThankyouForPlayingText(sprite, aplha_tfp);
        }


        public static void Debug_DrawCamPosAndTime(float cam_pos, float gl_time)
        {
        }
    }






    /// <summary>
    /// Colour helpers for HUD drawing. The float components run from 0 to 1.
    /// </summary>
    public static class HUDColours
    {
        public static Color White(float alpha)
        {
            // White with the given alpha, for tinting textures while fading them.
            return new Color(1f, 1f, 1f, alpha);
        }
        public static Color Black(float alpha)
        {
            // Black with the given alpha.
            return new Color(0f, 0f, 0f, alpha);
        }

        public static Color ScoreTextColour
        {
            get { return Color.White; }
        }
    }


    #endregion
}
