/*
 * Draws the game's HUD text: a timed dialog bar with a sliding character head, flashing join,
 * continue and game-over prompts that alternate with a credits count, and large centred banners
 * for game over, the continue countdown, stage clear, stage start and an end-of-stage score
 * round-up. Callers trigger displays through SetText and the StartDrawing and Stop methods, which
 * reset state or swap in a fresh TextFader. Each Update call then advances the bar timer, every
 * fader, the round-up counting and the flash cycle. Draw_UnderCharacters and Draw_OverCharacters
 * only read that state and draw through HUDManager's shared SpriteBatch. The big banners are cut
 * from one texture using a static rectangle table indexed by BigTextElementRectangle, and
 * InitialiseForContentLoading must run before any banner is drawn because that texture starts out
 * null.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using SkinningSample.Gamer;
using SkinningSample.FrontEnd;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.Background;

using EddsXNAPatternsV2.GarbageFree;
using EddsXNAPatternsV2;

namespace SkinningSample.HUD
{
    /// <summary>
    /// All timing is counted in Update calls rather than elapsed time, so every duration here
    /// assumes Update is called once per frame and before the draw methods.
    /// </summary>
    internal class HUDTextBar
    {
        #region Fields

        /// <summary>
        /// SetText adds both transition lengths to the requested duration, and Update_Bar adds
        /// transitionInFrames again when it places the fade-out. The fade-in interpolation uses a
        /// literal 10 instead of this constant, so changing the constant moves the phase boundaries
        /// but not the fade-in input range.
        /// </summary>
        const int transitionInFrames = 10;
        const int transitionOutFrames = 10;

        /// <summary>
        /// Counts Update calls since the last SetText; it drives both the bar phases and the
        /// fraction returned by GetPercentageThroughTime.
        /// </summary>
        int frameCounter;
        /// <summary>
        /// True from SetText until the fade-out completes; while it is false Update_Bar does
        /// nothing and Draw_Bar draws nothing.
        /// </summary>
        bool drawingTextBar;

        /// <summary>
        /// slide and alpha both run from 0 to 1; slide positions the head through
        /// GetBigHeadPosition_X, while alpha sets the opacity of the bar, the head and the dialog
        /// text.
        /// </summary>
        float slide;
        float alpha;
        string textToWrite;
        /// <summary>
        /// Captured when SetText is called, so a new message fades in from wherever the previous
        /// one had reached instead of snapping back to zero.
        /// </summary>
        float transitionFromThisAlphaValue;
        float transitionFromThisSlideValue;
        /// <summary>
        /// Which head is currently shown; it returns to NotSet when the bar finishes, and SetText
        /// compares against it to decide whether the head keeps its slide position.
        /// </summary>
        HUDElementRectangle currentCharacterPictureDisplayed;

        /// <summary>
        /// Holds the requested frames plus both transition lengths, exactly as SetText stores it.
        /// </summary>
        int durationToDisplayCurrentText;

        /// <summary>
        /// textFlashCounter runs from 0 to 7 in steps of 0.1 per Update, and flashAlpha is the
        /// opacity derived from it for the small prompt strings.
        /// </summary>
        float textFlashCounter;
        float flashAlpha;

        string stageStartText;
        /// <summary>
        /// Chooses which stage-name banner Draw_StageStartText shows; any background without a
        /// mapping there shows the EmptySpace cell instead.
        /// </summary>
        Background.BackgroundName stageStartTextToDraw;

        StringBuilder continueText;
        /// <summary>
        /// The digit drawn after the Continue banner, kept within 0 to 9 by
        /// SetContinueCountdownText.
        /// </summary>
        int countdownNumberToDisplay;

        /// <summary>
        /// Each fader times the fade and visibility of one banner. The StartDrawing methods replace
        /// the instance with new timing values rather than reusing it, and the draw methods read
        /// IsPlaying and Alpha from it.
        /// </summary>
        TextFader gameOverTextFader;
        TextFader continueTextFader;
        TextFader stageClearTextFader;
        TextFader stageStartTextFader;
        TextFader stageCompleteRoundupInfoTextFader;



        /// <summary>
        /// Callers set these to show a prompt at the left (x 96) or right (x 726) score position.
        /// Draw_Text draws every flag that is true, so two flags set for one side draw their
        /// strings over each other.
        /// </summary>
        bool renderPressStartLeftSide;
        bool renderContinueLeftSide;
        bool renderPressStartRightSide;
        bool renderContinueRightSide;
        bool renderGameOverLeftSide;
        bool renderGameOverRightSide;

        /// <summary>
        /// Toggled between 0 and 1 at the end of each flash cycle; while it is 1, Draw_Text swaps
        /// every prompt for the credits count.
        /// </summary>
        int alternateMessage;


        // StageRoundUp
        bool sru_IsDoingStageRoundup;
        /// <summary>
        /// Counts Update calls since the round-up began and is capped at 100000. The other round-up
        /// fields hold the counted-up figures being displayed, not the players' real totals.
        /// </summary>
        int sru_FramesStageRoundup;
        int sru_ScoreP1;
        int sru_ScoreP2;
        bool sru_P1_IsDone;
        bool sru_P2_IsDone;
        /// <summary>
        /// Stores the round-up frame just before both players first finished counting their score.
        /// Zero means not yet captured, and the lives tick is timed from this value.
        /// </summary>
        int sru_bothDoneCounterValue;
        int sru_LivesUsedP1;
        int sru_LivesUsedP2;
        int sru_ScorePerLifeP1;
        int sru_ScorePerLifeP2;




        /// <summary>
        /// The banner texture, which stays null until InitialiseForContentLoading loads it.
        /// </summary>
        Texture2D bigTextElementGraphics;
        /// <summary>
        /// Shared by all instances and rebuilt by every constructor call. It is indexed by the
        /// integer value of BigTextElementRectangle, so every enum value used must be below 20;
        /// slots that are never assigned hold an empty rectangle.
        /// </summary>
        static Rectangle[] bigTextElementGraphicsRectangles;

        public bool RenderPressStartLeftSide
        {
            get { return renderPressStartLeftSide; }
            set { renderPressStartLeftSide = value; }
        }

        public bool RenderContinueLeftSide
        {
            get { return renderContinueLeftSide; }
            set { renderContinueLeftSide = value; }
        }

        public bool RenderPressStartRightSide
        {
            get { return renderPressStartRightSide; }
            set { renderPressStartRightSide = value; }
        }

        public bool RenderContinueRightSide
        {
            get { return renderContinueRightSide; }
            set { renderContinueRightSide = value; }
        }

        public bool RenderGameOverLeftSide
        {
            get { return renderGameOverLeftSide; }
            set { renderGameOverLeftSide = value; }
        }

        public bool RenderGameOverRightSide
        {
            get { return renderGameOverRightSide; }
            set { renderGameOverRightSide = value; }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Puts every field into its idle state; the banner texture stays null until content
        /// loading runs.
        /// </summary>
        public HUDTextBar()
        {
            frameCounter = 0;
            drawingTextBar = false;

            slide = 0.0f;
            alpha = 0.0f;
            textToWrite = " ";
            transitionFromThisAlphaValue = 0.0f;
            transitionFromThisSlideValue = 0.0f;
            currentCharacterPictureDisplayed = HUDElementRectangle.NotSet;
            durationToDisplayCurrentText = 0;
            textFlashCounter = 0.0f;
            flashAlpha = 0.0f;

            stageStartText = " ";
            stageStartTextToDraw = Background.BackgroundName.NotSet;
            countdownNumberToDisplay = 0;

            continueText = new StringBuilder("Continue 9?");
            // These faders are created but not started; each StartDrawing method later swaps in a
            // new one and calls Start on it.
            gameOverTextFader = new TextFader(5, 20);
            stageClearTextFader = new TextFader(5, 20);
            continueTextFader = new TextFader(5, 20);
            stageStartTextFader = new TextFader(5, 20);
            stageCompleteRoundupInfoTextFader = new TextFader(5, 20);

            renderPressStartLeftSide = false;
            renderContinueLeftSide = false;
            renderPressStartRightSide = false;
            renderContinueRightSide = false;
            renderGameOverLeftSide = false;
            renderGameOverRightSide = false;

            alternateMessage = 0;

            this.bigTextElementGraphics = null;
            // Rebuilds the shared static rectangle table, which affects every instance.
            InitialiseAndDefineBigTextElementGraphicsRectangles();

            StageRoundUpVariablesClear();
        }

        /// <summary>
        /// Returns the display state to idle between levels, much like the constructor, but keeps
        /// the loaded texture and the rectangle table. The countdown goes through
        /// SetContinueCountdownText, which leaves it at 9.
        /// </summary>
        public void ResetForNewLevel()
        {
            frameCounter = 0;
            drawingTextBar = false;

            slide = 0.0f;
            alpha = 0.0f;
            textToWrite = " ";
            transitionFromThisAlphaValue = 0.0f;
            transitionFromThisSlideValue = 0.0f;
            currentCharacterPictureDisplayed = HUDElementRectangle.NotSet;
            durationToDisplayCurrentText = 0;
            textFlashCounter = 0.0f;
            flashAlpha = 0.0f;

            stageStartText = " ";
            stageStartTextToDraw = Background.BackgroundName.NotSet;
            SetContinueCountdownText(9);

            gameOverTextFader = new TextFader(5, 20);
            stageClearTextFader = new TextFader(5, 20);
            continueTextFader = new TextFader(5, 20);
            stageStartTextFader = new TextFader(5, 20);
            stageCompleteRoundupInfoTextFader = new TextFader(5, 20);

            renderPressStartLeftSide = false;
            renderContinueLeftSide = false;
            renderPressStartRightSide = false;
            renderContinueRightSide = false;
            renderGameOverLeftSide = false;
            renderGameOverRightSide = false;

            alternateMessage = 0;

            StageRoundUpVariablesClear();
        }

        /// <summary>
        /// Zeroes the round-up state and clears the active flag, so StageRoundUp_Update returns at
        /// once until StageRoundUp_Start runs.
        /// </summary>
        void StageRoundUpVariablesClear()
        {
            sru_IsDoingStageRoundup = false;
            sru_FramesStageRoundup = 0;
            sru_ScoreP1 = 0;
            sru_ScoreP2 = 0;
            sru_P1_IsDone = false;
            sru_P2_IsDone = false;
            sru_bothDoneCounterValue = 0;
            sru_LivesUsedP1 = 0;
            sru_LivesUsedP2 = 0;
            sru_ScorePerLifeP1 = 0;
            sru_ScorePerLifeP2 = 0;
        }

        #endregion


        #region Logic Updating Methods

        /// <summary>
        /// Starts a new dialog message. For example, durationFrames 60 gives a total of 80;
        /// Update_Bar then fades in over frames 1 to 9, holds from 10 to 89, fades out from 90 to
        /// 99 and clears the bar at frame 100.
        /// </summary>
        public void SetText(HUDElementRectangle characterPicture, 
                            string text, int durationFrames)
        {
            // A zero or negative duration becomes one frame, so the hold phase always has some
            // length.
            if (durationFrames < 1)
            { durationFrames = 1; }

            frameCounter = 0;
            durationToDisplayCurrentText = durationFrames + transitionInFrames + transitionOutFrames;

            textToWrite = text;
            drawingTextBar = true;

            // Starting from the current alpha means that replacing a message that is still visible
            // does not blink the bar off.
            transitionFromThisAlphaValue = alpha;
            // The same head continues from its current position; a different head starts from 0,
            // so it slides in from off-screen.
            if (currentCharacterPictureDisplayed == characterPicture)
            {
                transitionFromThisSlideValue = slide;
            }
            else
            {
                transitionFromThisSlideValue = 0.0f;
            }

            currentCharacterPictureDisplayed = characterPicture;
        }

        /// <summary>
        /// Runs the bar first, then the faders, the round-up counting and the flash cycle.
        /// </summary>
        public void Update()
        {
            Update_Bar();
            Update_Text();
        }

        /// <summary>
        /// Moves through one of four phases per call, chosen by frameCounter, and does nothing once
        /// drawingTextBar is false.
        /// </summary>
        void Update_Bar()
        {
            if (drawingTextBar == true)
            {
                frameCounter += 1;
                if (frameCounter < transitionInFrames)
                {

                    // The last fade-in frame is 9, so the step to exactly 1 happens when the hold
                    // phase begins.
                    alpha = GeneralMathsHelpers.MapTo(0.0f, 10.0f, transitionFromThisAlphaValue, 1.0f, 
                                    frameCounter);
                    slide = GeneralMathsHelpers.MapTo(0.0f, 10.0f, transitionFromThisSlideValue, 1.0f, 
                                    frameCounter);
                }
                else if (frameCounter < (durationToDisplayCurrentText + transitionInFrames))
                {
                    alpha = 1.0f;
                    slide = 1.0f;
                }
                else if (frameCounter < (durationToDisplayCurrentText + transitionInFrames + transitionOutFrames))
                {
                    // The fade-out spans transitionOutFrames frames after the hold phase. slide
                    // follows alpha, so the head moves back out as it fades.
                    alpha = 1.0f - GeneralMathsHelpers.MapToBetween0And1(durationToDisplayCurrentText + transitionInFrames, durationToDisplayCurrentText + transitionInFrames + transitionOutFrames, frameCounter);
                    slide = alpha;
                }
                else
                {
                    // Clearing the picture makes the next SetText start its slide from 0, whatever
                    // head it shows.
                    alpha = 0.0f;
                    slide = 0.0f;
                    drawingTextBar = false;
                    currentCharacterPictureDisplayed = HUDElementRectangle.NotSet;
                }
            }
        }

        /// <summary>
        /// Every fader updates on each call except the round-up fader, which is frozen while
        /// IsInMiddle reports true. It moves on only after
        /// Hack_UnpauseDrawingStageCompleteRoundupInfoText calls HackOneFramePastMiddle_IfInMiddle.
        /// Round-up counting runs after the faders, so it sees this frame's IsPlaying.
        /// </summary>
        void Update_Text()
        {
            gameOverTextFader.Update();
            continueTextFader.Update();
            stageClearTextFader.Update();

            if (stageCompleteRoundupInfoTextFader.IsInMiddle() == false)
            { stageCompleteRoundupInfoTextFader.Update(); }

            stageStartTextFader.Update();
            StageRoundUp_Update();


            // One flash cycle lasts about 70 calls. Opacity ramps up over the first 10, stays full
            // until 6.0, then fades until the counter passes 7.0 and wraps back to 0, which
            // toggles alternateMessage.
            textFlashCounter += 0.1f;
            if (textFlashCounter > 7.0f)
            {
                textFlashCounter = 0.0f;
                alternateMessage ^= 1;
            }

            if (textFlashCounter < 1.0f)
            {
                flashAlpha = textFlashCounter;
            }
            else if (textFlashCounter <= 6.0f)
            {
                flashAlpha = 1.0f;
            }
            else if (textFlashCounter <= 7.0f)
            {
                flashAlpha = 1.0f - GeneralMathsHelpers.MapToBetween0And1(6.0f, 7.0f, textFlashCounter);
            }
        }

        #endregion


        #region Rendering Methods

        // Render
        internal void Draw_UnderCharacters()
        {
            // Both draw methods open and close their own batch on HUDManager's shared SpriteBatch,
            // so neither may be called while that batch is already between Begin and End.
            SpriteBatch sprite = HUDManager.spriteBatch;
            sprite.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

            Draw_Text();

            sprite.End();
        }

        // Render
        internal void Draw_OverCharacters()
        {
            // Draws the dialog bar first and then each banner in this order. Deferred sorting
            // keeps call order, so later banners draw over earlier ones when several faders play
            // at once.
            SpriteBatch sprite = HUDManager.spriteBatch;
            sprite.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

            Draw_Bar();
            Draw_GameOverText();
            Draw_ContineText();
            Draw_StageClearText();
            Draw_StageCompleteRoundupInfoSummaryText();
            Draw_StageStartText();

            sprite.End();
        }

        /// <summary>
        /// Draws only while a message is active: a 1280x200 black strip at y 450 at 70% of alpha,
        /// the head at the x from GetBigHeadPosition_X, and the string built by
        /// GFDialogTextHelper.dialogText1.
        /// </summary>
        void Draw_Bar()
        {
            if (drawingTextBar == true)
            {
                Vector2 barPos = new Vector2(0.0f, 450.0f);
                // The text sits at x 311 and y 465, which is 450 + 30 - 15.
                Vector2 textPos = new Vector2(311.0f, barPos.Y + 30.0f - 15.0f);

                // Get spritebatch, debug sprite font, and textures
                SpriteBatch sprite = HUDManager.spriteBatch;
                SpriteFont font = HUDManager.debugSpriteFont;
                Texture2D hudTexture = HUDManager.hudElemetsTexture;

                Rectangle barDestRect = new Rectangle((int)barPos.X, (int)barPos.Y, 1280, 200);
                int head_x = GetBigHeadPosition_X();
                // The head is 200x198 and one pixel below the bar top, so it fits inside the
                // 200-high strip.
                Rectangle headDestRect = new Rectangle(head_x, (int)barPos.Y + 1, 200, 198);

                Rectangle blackBarSourceRect = HUDManager.GetHUDTextureElementRect(HUDElementRectangle.TextBarBlack);
                Rectangle headSourceRect = HUDManager.GetHUDTextureElementRect(currentCharacterPictureDisplayed);

                // draw bar and head

                sprite.Draw(hudTexture, barDestRect, blackBarSourceRect, HUDColours.White(alpha * 0.7f));
                sprite.Draw(hudTexture, headDestRect, headSourceRect, HUDColours.White(alpha));


                float textScale = 1.25f;

                // Passing 0.5 makes the fraction handed to Initalise_Letters reach 1 halfway
                // through the whole display time; with 80 total frames it reaches 1 at frame 40.
                // The helper's buffer is drawn only when it reports valid text.
                GFDialogTextHelper.dialogText1.Initalise_Letters(textToWrite, GetPercentageThroughTime(0.5f));
                if (GFDialogTextHelper.dialogText1.HasValidText() == true)
                {
                    sprite.DrawString(font, GFDialogTextHelper.dialogText1.strBuilder, textPos, HUDColours.White(alpha),
                                        0.0f, Vector2.Zero, textScale, SpriteEffects.None, 0.0f);
                }

            }
        }

        /// <summary>
        /// Draws the small flashing prompts above each player's score area, all using flashAlpha
        /// for opacity.
        /// </summary>
        void Draw_Text()
        {
            Vector2 screenPos;

            // Get spritebatch, debug sprite font, and textures
            SpriteBatch sprite = HUDManager.spriteBatch;
            SpriteFont font = HUDManager.debugSpriteFont;

            // Scores display text
            float YPos = 41.0f;
            float leftXPos = 96.0f;

            float rightXPos = 726.0f;

            // These are the default prompt strings; they are replaced below during the alternate
            // half of the flash cycle.
            string strPressStartJoin = "Press Start To Join";
            string strPressStartContinue = "Press Start To Continue";
            string strGameOverP1 = "Player 1 Game Over";
            string strGameOverP2 = "Player 2 Game Over";

            // Alternate text showing the credits left
            if (this.alternateMessage == 1)
            {
                // Only counts from 0 to 6 get a label. Any other count leaves a single space, so
                // the prompts show nothing during the alternate half of the cycle.
                string strCredits = " ";
                if (GamePlayers.NumberOfCreditsLeft == 0)
                { strCredits = "Credits 0"; }
                else if (GamePlayers.NumberOfCreditsLeft == 1)
                { strCredits = "Credits 1"; }
                else if (GamePlayers.NumberOfCreditsLeft == 2)
                { strCredits = "Credits 2"; }
                else if (GamePlayers.NumberOfCreditsLeft == 3)
                { strCredits = "Credits 3"; }
                else if (GamePlayers.NumberOfCreditsLeft == 4)
                { strCredits = "Credits 4"; }
                else if (GamePlayers.NumberOfCreditsLeft == 5)
                { strCredits = "Credits 5"; }
                else if (GamePlayers.NumberOfCreditsLeft == 6)
                { strCredits = "Credits 6"; }

                // All four strings are replaced, so whichever prompts are on show all read the
                // credit count.
                strPressStartJoin = strCredits;
                strPressStartContinue = strCredits;
                strGameOverP1 = strCredits;
                strGameOverP2 = strCredits;
            }

            // Draw Press start to join
            if (renderPressStartLeftSide == true)
            {
                screenPos = new Vector2(leftXPos, YPos);
                sprite.DrawString(font, strPressStartJoin, screenPos, HUDColours.White(flashAlpha));
            }

            // Draw Continue
            if (renderContinueLeftSide == true)
            {
                screenPos = new Vector2(leftXPos, YPos);
                sprite.DrawString(font, strPressStartContinue, screenPos, HUDColours.White(flashAlpha));
            }

            // Draw Press start to join
            if (renderPressStartRightSide == true)
            {
                screenPos = new Vector2(rightXPos, YPos);
                sprite.DrawString(font, strPressStartJoin, screenPos, HUDColours.White(flashAlpha));
            }

            // Draw Continue
            if (renderContinueRightSide == true)
            {
                screenPos = new Vector2(rightXPos, YPos);
                sprite.DrawString(font, strPressStartContinue, screenPos, HUDColours.White(flashAlpha));
            }

            // Draw Game Over
            if (renderGameOverLeftSide == true)
            {
                screenPos = new Vector2(leftXPos, YPos);
                sprite.DrawString(font, strGameOverP1, screenPos, HUDColours.White(flashAlpha));
            }

            // Draw Game Over
            if (renderGameOverRightSide == true)
            {
                screenPos = new Vector2(rightXPos, YPos);
                sprite.DrawString(font, strGameOverP2, screenPos, HUDColours.White(flashAlpha));
            }
        }

        void Draw_GameOverText()
        {
            if (gameOverTextFader.IsPlaying == true)
            {
                // Every banner is centred on (640, 340) at scale 1.
                Vector2 centre = new Vector2(640.0f, 340.0f);
                float scale = 1.0f;
                DrawBigTextElement(BigTextElementRectangle.GameOver, centre, scale, gameOverTextFader.Alpha);
            }
        }

        void Draw_ContineText()
        {
            if (continueTextFader.IsPlaying == true)
            {
                Vector2 centre = new Vector2(640.0f, 340.0f);
                float scale = 1.0f;
                // The digit comes from countdownNumberToDisplay, which is set separately through
                // SetContinueCountdownText.
                DrawBigTextContinue(countdownNumberToDisplay, centre, scale, continueTextFader.Alpha);

            }
        }

        void Draw_StageClearText()
        {
            if (stageClearTextFader.IsPlaying == true)
            {
                Vector2 centre = new Vector2(640.0f, 340.0f);
                float scale = 1.0f;
                DrawBigTextElement(BigTextElementRectangle.StageClear, centre, scale, stageClearTextFader.Alpha);
            }
        }

        /// <summary>
        /// Unlike the other draw methods, this one takes the batch as a parameter and opens it with
        /// non-premultiplied blending, so the caller must not have that batch open already. It
        /// draws the 606x163 cell at (419, 120) centred on (640, 340), with alpha_tfp as its
        /// opacity.
        /// </summary>
        public void Hack_Draw_ThankyouForPlayingText(SpriteBatch sprite, float alpha_tfp)
        {
            Vector2 centre = new Vector2(640.0f, 340.0f);
            float scale = 1.0f;

            int textIndex = (int)BigTextElementRectangle.PressContinueToCreateAGloomBoomCloudsMan;
            Rectangle drawRct = bigTextElementGraphicsRectangles[textIndex];
            Vector2 origin = new Vector2(drawRct.Width * 0.5f, drawRct.Height * 0.5f);

            sprite.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            sprite.Draw(bigTextElementGraphics, centre, drawRct, HUDColours.White(alpha_tfp), 0.0f, origin,
                                scale, SpriteEffects.None, 0.5f);
            sprite.End();
        }

        /// <summary>
        /// Shows both players' summaries and the Next Level prompt for as long as the round-up
        /// fader plays.
        /// </summary>
        void Draw_StageCompleteRoundupInfoSummaryText()
        {
            if (stageCompleteRoundupInfoTextFader.IsPlaying)
            {
                Draw_StageCompleteRoundupInfoSummaryTextForSide(GamePlayers.PlayerOne);
                Draw_StageCompleteRoundupInfoSummaryTextForSide(GamePlayers.PlayerTwo);

                Draw_A_NextLevel(stageCompleteRoundupInfoTextFader.Alpha, false); 
            }
        }



        /// <summary>
        /// Counts the round-up figures up while the round-up is active and its fader is playing.
        /// Scores rise by 500 on every third frame; for a level score of 1200 the display reads 500
        /// at frame 0 and 1000 at frame 3, then clamps to 1200 at frame 6 and marks that player
        /// done.
        /// </summary>
        void StageRoundUp_Update()
        {
            int scoreIncrement = 500;

            if (sru_IsDoingStageRoundup == false)
            { return; }

            if (stageCompleteRoundupInfoTextFader.IsPlaying == false)
            { return; }

            // Score is added only on frames 0, 3, 6 and so on.
            bool scoreAdjust = ((sru_FramesStageRoundup % 3) == 0);
            bool playScoreChimeSound = false;
            bool heavyCancelAudio = false;

            // If the player is playing...
            if (GamePlayers.PlayerOne.IsPlayingGame == true)
            {
                int levelScore = GamePlayers.PlayerOne.ScoreThisLevel;
                if (sru_ScoreP1 < levelScore)
                {
                    if (scoreAdjust == true)
                    {
                        // The chime plays at most once per frame, even when both scores rise
                        // together, because the sound call below runs once.
                        playScoreChimeSound = true; 
                        sru_ScoreP1 += scoreIncrement;
                        if (sru_ScoreP1 >= levelScore)
                        {
                            sru_ScoreP1 = levelScore;
                            sru_P1_IsDone = true;
                        }
                    }
                }

                // if they did not get any kills, then they are done
                if (levelScore == 0)
                { sru_P1_IsDone = true; }

            } // If player isn't playing, they're done
            else
            {
                sru_P1_IsDone = true;
            }

            // if the player is playing...
            if (GamePlayers.PlayerTwo.IsPlayingGame == true)
            {
                int levelScore = GamePlayers.PlayerTwo.ScoreThisLevel;
                if (sru_ScoreP2 < levelScore)
                {
                    if (scoreAdjust == true)
                    {
                        playScoreChimeSound = true;
                        sru_ScoreP2 += scoreIncrement;
                        if (sru_ScoreP2 >= levelScore)
                        {
                            sru_ScoreP2 = levelScore;
                            sru_P2_IsDone = true;
                        }
                    }
                }

                // if they did not get any kills, then they are done
                if (levelScore == 0)
                { sru_P2_IsDone = true; }

            } // if player isn't playing, they're done
            else
            {
                sru_P2_IsDone = true;
            }


            // LIVES USED / SCORE PER LIFE
            if ((sru_P1_IsDone == true) && (sru_P2_IsDone == true))
            {
                // Captured only once, on the first frame both players are done, as that frame
                // minus one, so the difference below is 1 on that frame. For example, if both are
                // done at frame 6, the value 5 is stored and lives tick at frames 35, 65, 95 and
                // so on.
                if (sru_bothDoneCounterValue == 0)
                {
                    sru_bothDoneCounterValue = sru_FramesStageRoundup - 1;
                }

                int bothDoneCounterValue = sru_FramesStageRoundup - sru_bothDoneCounterValue;
                // True on every 30th frame counted from the capture.
                bool livesSoundTid = ((bothDoneCounterValue % 30) == 0);

                // If the player is playing...
                if (GamePlayers.PlayerOne.IsPlayingGame == true)
                {
                    int levelLivesLost = GamePlayers.PlayerOne.LivesLost;
                    if (sru_LivesUsedP1 < levelLivesLost)
                    {
                        if (livesSoundTid == true)
                        {
                            heavyCancelAudio = true;
                            // One life is counted per tick, and the per-life figure is recomputed
                            // with integer division: 1200 points over 3 lives reads 1200, then
                            // 600, then 400 after the third tick.
                            sru_LivesUsedP1 += 1;
                            if (sru_LivesUsedP1 != 0)
                            { sru_ScorePerLifeP1 = (sru_ScoreP1 / sru_LivesUsedP1); }
                        }
                    }
                    else
                    {
                        // With no lives lost, the per-life score is the whole counted score.
                        if (levelLivesLost == 0)
                        {
                            sru_LivesUsedP1 = 0;
                            sru_ScorePerLifeP1 = sru_ScoreP1;
                        }
                    }
                }

                // if the player is playing...
                if (GamePlayers.PlayerTwo.IsPlayingGame == true)
                {
                    int levelLivesLost = GamePlayers.PlayerTwo.LivesLost;
                    if (sru_LivesUsedP2 < levelLivesLost)
                    {
                        if (livesSoundTid == true)
                        {
                            heavyCancelAudio = true;
                            sru_LivesUsedP2 += 1;
                            if (sru_LivesUsedP2 != 0)
                            { sru_ScorePerLifeP2 = (sru_ScoreP2 / sru_LivesUsedP2); }
                        }
                    }
                    else
                    {
                        if (levelLivesLost == 0)
                        {
                            sru_LivesUsedP2 = 0;
                            sru_ScorePerLifeP2 = sru_ScoreP2;
                        }
                    }
                } 
            }


            // Each sound plays once per call, no matter how many players triggered it.
            if (playScoreChimeSound == true)
            {
                AudioManager.PlaySound(SoundNames.ScoreChime);
            }

            if (heavyCancelAudio == true)
            {
                AudioManager.PlaySound(SoundNames.MenuCancel);
            }

            // The cap stops the counter growing without bound if the round-up is left showing.
            if (sru_FramesStageRoundup < 100000)
            { sru_FramesStageRoundup += 1; }

        }

        /// <summary>
        /// Skips players who are not in the game. Side value 0 is drawn in the upper half and any
        /// other side below it: the picture's top is at 185 (360 - 150 - 25) or at 385 (360 + 25).
        /// </summary>
        void Draw_StageCompleteRoundupInfoSummaryTextForSide(GamePlayer player)
        {
            float summaryTextScale = 1.1f;
            float characterPictureXDistance = 18.0f;
            float characterPictureXOffset = 39.0f;
            float characterPictureYDistance = 11.0f;

            if (player.IsPlayingGame == false)
            { return; }

            PlayerSide playersSide = player.PlayersSide;



            float iconHeight = 50.0f;
            float characterPictureWidth = 150.0f;
            float iconYPos = (playersSide == 0) ? (360.0f - 0.0f - characterPictureWidth - iconHeight * 0.5f) : (360.0f + iconHeight * 0.5f);
            float characterPictureXPos = 200.0f + characterPictureXOffset;
            // Labels start at x 439 and the numbers at x 857 (439 + 400 + 18); both are nudged 11
            // pixels down from the picture top.
            float textXPos = 200.0f + characterPictureXOffset + 200.0f;
            Vector2 yourScorePos = new Vector2(textXPos, iconYPos);
            Vector2 yourScorePointsPos = new Vector2(textXPos + 400.0f, iconYPos);



            SpriteBatch sprite = HUDManager.spriteBatch;
            SpriteFont font = HUDManager.debugSpriteFont;


            yourScorePointsPos.X += characterPictureXDistance;
            yourScorePos.Y += characterPictureYDistance;
            yourScorePointsPos.Y += characterPictureYDistance;
            // Side 0 reads player one's counted figures and picture, and any other side reads
            // player two's, so the figures follow the side value rather than which GamePlayer was
            // passed in.
            int score = (playersSide == 0) ? sru_ScoreP1 : sru_ScoreP2;
            int livesUsed = (playersSide == 0) ? sru_LivesUsedP1 : sru_LivesUsedP2;
            int scorePerLive = (playersSide == 0) ? sru_ScorePerLifeP1 : sru_ScorePerLifeP2;
            HUDElementRectangle hudElementRectangle = (playersSide == 0) ? HUDElementRectangle.GameSummaryPic_P1 :  HUDElementRectangle.GameSummaryPic_P2;
            // Both label strings are identical, and their three lines line up with the three
            // numbers in amountsText.
            string textP1 = "Level Score\nLives Used\nScore Per Life";
            string textP2 = "Level Score\nLives Used\nScore Per Life";
            string txt = (playersSide == 0) ? textP1 : textP2;
            sprite.DrawString(font, txt, yourScorePos, HUDColours.White(stageCompleteRoundupInfoTextFader.Alpha), 0.0f, Vector2.Zero, summaryTextScale, SpriteEffects.None, 0.0f);
            string amountsText = score.ToString() + "\n" + livesUsed.ToString() + "\n" + scorePerLive.ToString();
            sprite.DrawString(font, amountsText, yourScorePointsPos, HUDColours.White(stageCompleteRoundupInfoTextFader.Alpha), 0.0f, Vector2.Zero, summaryTextScale, SpriteEffects.None, 0.0f);

            Texture2D hudTexture = HUDManager.hudElemetsTexture;
            // The picture is a 150-pixel square at x 239.
            Rectangle picRect = new Rectangle((int)characterPictureXPos, (int)iconYPos, (int)characterPictureWidth, (int)characterPictureWidth);

            Rectangle hudElementRect = HUDManager.GetHUDTextureElementRect(hudElementRectangle);
            // draw character picture
            sprite.Draw(hudTexture, picRect, hudElementRect, HUDColours.White(stageCompleteRoundupInfoTextFader.Alpha));
        }



        /// <summary>
        /// Draws the Next Level label with the A button beside it, plus optional horizontal strips;
        /// alp is used as the colour alpha for all of it.
        /// </summary>
        protected void Draw_A_NextLevel(float alp, bool drawSilverBarsAtTopAndBottom)
        {
            SpriteBatch sprite = HUDManager.spriteBatch;
            SpriteFont font = HUDManager.debugSpriteFont;

            Color coloursToUse = new Color(1.0f, 1.0f, 1.0f, alp);

            int buttonPixelSize = 35;
            int buttonOffsetDownPixels = 6;
            int buttonOffsetRightPixelsMore = 1;
            int YAdjust = -5;

            string nextLevelText = "Next Level";
            Vector2 aButtonPosition = new Vector2(228.0f, 47.0f);

            // With these values the text sits at (153, 614) and the 35-pixel button at (382, 620).
            float YPos = 666.0f - aButtonPosition.Y;
            float mnuTexPosX = 153.0f;

            sprite.DrawString(font, nextLevelText, new Vector2(mnuTexPosX, YPos + YAdjust), coloursToUse);

            Rectangle buttonRect = new Rectangle((int)(mnuTexPosX + aButtonPosition.X) + buttonOffsetRightPixelsMore, (int)YPos + buttonOffsetDownPixels + YAdjust, buttonPixelSize, buttonPixelSize);
            sprite.Draw(Screen.buttonsAndWidgetsTexture, buttonRect, GUIImageRectangles.ButtonA, coloursToUse);




            // Each strip is 10 pixels high and 1280 wide, drawn at y 102 and at y 608.
            if (drawSilverBarsAtTopAndBottom == true)
            {
                Texture2D buttonsAndWidgetsTexture = Screen.buttonsAndWidgetsTexture;
                Rectangle buttonsAndWidgets_Bar_SourceRect = GUIImageRectangles.EdgeStrip;
                float aboveBelowPixelsDistance = 55;
                int barHeightYPos = (int)((aboveBelowPixelsDistance + aButtonPosition.Y));
                int bottomYPos = (int)(720.0f - aboveBelowPixelsDistance - 10.0f - aButtonPosition.Y);
                sprite.Draw(buttonsAndWidgetsTexture, new Rectangle(0, barHeightYPos, 1280, 10), buttonsAndWidgets_Bar_SourceRect, coloursToUse);
                sprite.Draw(buttonsAndWidgetsTexture, new Rectangle(0, bottomYPos, 1280, 10), buttonsAndWidgets_Bar_SourceRect, coloursToUse); 
            }

        }



        /// <summary>
        /// Four backgrounds map to stage-name banners; anything else draws the EmptySpace cell,
        /// which is 32x32 at (990, 2).
        /// </summary>
        void Draw_StageStartText()
        {
            if (stageStartTextFader.IsPlaying == true)
            {
                BigTextElementRectangle stage = BigTextElementRectangle.EmptySpace;

                if (stageStartTextToDraw == Background.BackgroundName.Cemetery)
                { stage = BigTextElementRectangle.TheCemetery; }
                else if (stageStartTextToDraw == Background.BackgroundName.DaSlumz)
                { stage = BigTextElementRectangle.TheSlums; }
                else if (stageStartTextToDraw == Background.BackgroundName.Laboratory)
                { stage = BigTextElementRectangle.EvilTechLaboratory; }
                else if (stageStartTextToDraw == Background.BackgroundName.Mansion)
                { stage = BigTextElementRectangle.TheMayorsMansion; }

                Vector2 centre = new Vector2(640.0f, 340.0f);
                float scale = 1.0f;
                DrawBigTextElement(stage, centre, scale, stageStartTextFader.Alpha);
            }
        }

        /// <summary>
        /// MapTo is given slide over 0 to 1 and the target range -250 to 96, so the head starts off
        /// the left edge. Heads other than IanHeadBig and ZackHeadBig are mirrored to the right: x
        /// 96 becomes 1280 - 96 - 200 = 984, and -250 becomes 1330, off the right edge.
        /// </summary>
        int GetBigHeadPosition_X()
        {
            int head_x = (int)GeneralMathsHelpers.MapTo(0.0f, 1.0f, -250.0f, 96.0f, slide);
            if ((currentCharacterPictureDisplayed == HUDElementRectangle.IanHeadBig) ||
                (currentCharacterPictureDisplayed == HUDElementRectangle.ZackHeadBig))
            { }
            else
            {
                head_x = 1280 - head_x - 200;
            }

            return head_x;
        }

        /// <summary>
        /// Returns the fraction of the whole display time that has elapsed; the three overloads
        /// differ only in how the frame span is given.
        /// </summary>
        float GetPercentageThroughTime()
        {
            int allTimeDisplayedByFrame = transitionInFrames + transitionOutFrames + durationToDisplayCurrentText;
            return GetPercentageThroughTime(allTimeDisplayedByFrame);
        }

        /// <summary>
        /// The scaled span is truncated to whole frames: 80 frames times 0.5 gives 40.
        /// </summary>
        float GetPercentageThroughTime(float subSetOfWhole)
        {
            int allTimeDisplayedByFrame = (int)((transitionInFrames + transitionOutFrames + durationToDisplayCurrentText) * subSetOfWhole);
            return GetPercentageThroughTime(allTimeDisplayedByFrame);
        }

        /// <summary>
        /// The span is clamped to at least 1 so the division is never by zero. The result is 0
        /// before the first frame, 1 once frameCounter reaches the span, and frameCounter divided
        /// by the span in between, so 20 of 40 gives 0.5.
        /// </summary>
        float GetPercentageThroughTime(int allDisplayedByFrame)
        {
            int allTimeDisplayedByFrame = allDisplayedByFrame;
            if (allTimeDisplayedByFrame <= 0)
            { allTimeDisplayedByFrame = 1; }

            if (frameCounter >= allTimeDisplayedByFrame)
            { return 1.0f; }
            if (frameCounter <= 0)
            { return 0.0f; }
            return ((float)frameCounter / allTimeDisplayedByFrame);
        }

        #endregion



        #region Text State Management

        /// <summary>
        /// Each start method builds a new fader with its own timing and starts it, so calling it
        /// again while the banner is shown restarts that banner.
        /// </summary>
        public void StartDrawingGameOverText()
        {
            gameOverTextFader = new TextFader(25, 190);
            gameOverTextFader.Start();
        }

        public void StartDrawingStageClearText()
        {
            stageClearTextFader = new TextFader(25, 130);
            stageClearTextFader.Start();
        }
        

        public void StartDrawingContinueText()
        {
            continueTextFader = new TextFader(25, 550);
            continueTextFader.Start();
        }

        public void StopDrawingContinueText()
        {
            continueTextFader.Stop();
        }

        /// <summary>
        /// Clamps the value to a single digit, so -3 becomes 0 and 12 becomes 9, matching the Num_0
        /// to Num_9 cells.
        /// </summary>
        public void SetContinueCountdownText(int countdown)
        {
            if (countdown < 0)
            { countdown = 0; }
            else if (countdown > 9)
            { countdown = 9; }

            countdownNumberToDisplay = countdown;
        }

        /// <summary>
        /// Records which stage name to show before starting its fader.
        /// </summary>
        public void StartDrawingStageStartText(Background.BackgroundName stage_name)
        {
            stageStartTextToDraw = stage_name;
            stageStartTextFader = new TextFader(25, 50);
            stageStartTextFader.Start();
        }

        /// <summary>
        /// Starting the fader and resetting the counted figures together means the count begins
        /// from zero on the first Update that sees the fader playing.
        /// </summary>
        public void StartDrawingStageCompleteRoundupInfoText()
        {
            stageCompleteRoundupInfoTextFader = new TextFader(25, 30);
            stageCompleteRoundupInfoTextFader.Start();

            StageRoundUp_Start();
        }

        public void StopDrawingStageCompleteRoundupInfoText()
        {
            stageCompleteRoundupInfoTextFader.Stop();
        }

        /// <summary>
        /// Does the same zeroing as StageRoundUpVariablesClear but sets the active flag.
        /// </summary>
        void StageRoundUp_Start()
        {
            sru_IsDoingStageRoundup = true;
            sru_FramesStageRoundup = 0;
            sru_ScoreP1 = 0;
            sru_ScoreP2 = 0;
            sru_P1_IsDone = false;
            sru_P2_IsDone = false;
            sru_bothDoneCounterValue = 0;
            sru_LivesUsedP1 = 0;
            sru_LivesUsedP2 = 0;
            sru_ScorePerLifeP1 = 0;
            sru_ScorePerLifeP2 = 0;
        }

        /// <summary>
        /// Lets the round-up fader move on after Update_Text has held it at its middle.
        /// </summary>
        public void Hack_UnpauseDrawingStageCompleteRoundupInfoText()
        {
            stageCompleteRoundupInfoTextFader.HackOneFramePastMiddle_IfInMiddle();
        }

        /// <summary>
        /// Reports that the round-up fader is no longer playing.
        /// </summary>
        public bool HasEndedDrawingStageCompleteRoundupInfoText()
        {
            return (stageCompleteRoundupInfoTextFader.IsPlaying == false);
        }

        #endregion


        #region Big Text Definitions
 
        /// <summary>
        /// Must run before any banner is drawn, because DrawBigTextElement, DrawBigTextNumber and
        /// Hack_Draw_ThankyouForPlayingText all sample this texture.
        /// </summary>
        internal void InitialiseForContentLoading(ContentManager content)
        {
            this.bigTextElementGraphics = content.Load<Texture2D>("BigLevelText");
        }

        /// <summary>
        /// Each cell is a source rectangle in the banner texture, stored at the slot of its enum
        /// value. The digits share the row at y 280, spaced 100 pixels apart, with widths from 60
        /// to 100.
        /// </summary>
        public static void InitialiseAndDefineBigTextElementGraphicsRectangles()
        {
            bigTextElementGraphicsRectangles = new Rectangle[20];
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.EmptySpace] = new Rectangle(990, 2, 2 * 16, 2 * 16);

            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.Continue] = new Rectangle(0, 0, 353, 56);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.GameOver] = new Rectangle(0, 60, 466, 55);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.StageClear] = new Rectangle(500, 0, 412, 111);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.ThankYouForPlaying] = new Rectangle(0, 120, 406, 112);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.PressContinueToCreateAGloomBoomCloudsMan] = new Rectangle(419, 120, 606, 163);

            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.TheSlums] = new Rectangle(0, 380, 708, 99);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.TheCemetery] = new Rectangle(0, 480, 871, 99);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.TheMayorsMansion] = new Rectangle(0, 580, 708, 99);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.EvilTechLaboratory] = new Rectangle(0, 680, 1000, 99);

            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.Num_0] = new Rectangle(0, 280, 60, 99);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.Num_1] = new Rectangle(100, 280, 99, 99);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.Num_2] = new Rectangle(200, 280, 93, 99);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.Num_3] = new Rectangle(300, 280, 100, 99);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.Num_4] = new Rectangle(400, 280, 98, 99);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.Num_5] = new Rectangle(500, 280, 93, 99);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.Num_6] = new Rectangle(600, 280, 91, 99);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.Num_7] = new Rectangle(700, 280, 95, 99);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.Num_8] = new Rectangle(800, 280, 92, 99);
            bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.Num_9] = new Rectangle(900, 280, 94, 99);
        }

        /// <summary>
        /// The origin is at the cell's centre, so centre_pos is the middle of the drawn text at any
        /// scale. Layer depth 0.5 under deferred sorting leaves the draw order equal to the call
        /// order.
        /// </summary>
        void DrawBigTextElement(BigTextElementRectangle text_element,
                                Vector2 centre_pos, float scale, float alpha)
        {
            SpriteBatch sprite = HUDManager.spriteBatch;
            int textIndex = (int)text_element;

            Rectangle drawRct = bigTextElementGraphicsRectangles[textIndex];
            Vector2 origin = new Vector2(drawRct.Width * 0.5f, drawRct.Height *0.5f);

            sprite.Draw(bigTextElementGraphics, centre_pos, drawRct, HUDColours.White(alpha), 0.0f, origin, 
                            scale, SpriteEffects.None, 0.5f);
        }

        /// <summary>
        /// Values outside 0 to 9 fall back to EmptySpace. The origin is the cell's left edge at
        /// mid-height, so the digit starts at centre_pos and extends to the right.
        /// </summary>
        void DrawBigTextNumber(int continueNumber, Vector2 centre_pos, float scale, float alpha)
        {
            BigTextElementRectangle bigTextNumber = BigTextElementRectangle.EmptySpace;

            if (continueNumber == 1)
            { bigTextNumber = BigTextElementRectangle.Num_1; }
            else if (continueNumber == 2)
            { bigTextNumber = BigTextElementRectangle.Num_2; }
            else if (continueNumber == 3)
            { bigTextNumber = BigTextElementRectangle.Num_3; }
            else if (continueNumber == 4)
            { bigTextNumber = BigTextElementRectangle.Num_4; }
            else if (continueNumber == 5)
            { bigTextNumber = BigTextElementRectangle.Num_5; }
            else if (continueNumber == 6)
            { bigTextNumber = BigTextElementRectangle.Num_6; }
            else if (continueNumber == 7)
            { bigTextNumber = BigTextElementRectangle.Num_7; }
            else if (continueNumber == 8)
            { bigTextNumber = BigTextElementRectangle.Num_8; }
            else if (continueNumber == 9)
            { bigTextNumber = BigTextElementRectangle.Num_9; }
            else if (continueNumber == 0)
            { bigTextNumber = BigTextElementRectangle.Num_0; }

            SpriteBatch sprite = HUDManager.spriteBatch;
            int textIndex = (int)bigTextNumber;

            Rectangle drawRct = bigTextElementGraphicsRectangles[textIndex];
            Vector2 origin = new Vector2(0.0f, drawRct.Height * 0.5f);

            sprite.Draw(bigTextElementGraphics, centre_pos, drawRct, HUDColours.White(alpha), 0.0f, origin,
                            scale, SpriteEffects.None, 0.5f);
        }

        /// <summary>
        /// Lays out Continue and a digit around a centre shifted 50 pixels left. At scale 1 with a
        /// centre of 640, the word is centred at 590 and reaches 766.5, and the digit starts at
        /// 776.5, which is 10 pixels past the word's right edge.
        /// </summary>
        void DrawBigTextContinue(int continueNumber, Vector2 centre_pos, float scale, float alpha)
        {
            float pixelDistanceAdjust = 50.0f;

            centre_pos.X -= pixelDistanceAdjust;
            

            Vector2 pos = centre_pos;
            float pixelSpacing = 10.0f;
            float widthToUse = bigTextElementGraphicsRectangles[(int)BigTextElementRectangle.Continue].Width * 0.5f;
            
            DrawBigTextElement(BigTextElementRectangle.Continue, pos, scale, alpha);
            pos.X += (widthToUse + pixelSpacing) * scale;
            DrawBigTextNumber(continueNumber, pos, scale, alpha);
        }

        #endregion
    }
}
