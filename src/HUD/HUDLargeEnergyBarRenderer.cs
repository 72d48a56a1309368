/*
 * Draws one player's HUD block: a framed energy gauge with a trailing segment that catches up with
 * the real level, a portrait icon, the score and the lives count. SetPositionAndSize derives every
 * drawn position from the frame rectangle, so moving the frame moves everything. Update must be
 * called once per frame to ease oldEnergyLevel toward energyLevel. Draw then renders the frame and
 * icon, the two bars and the text, each in its own SpriteBatch Begin/End pair using HUDManager's
 * shared batch, font and texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.GarbageFree;

using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.HUD
{
    /// <summary>
    /// renders half length horixontal energy bar.
    /// 
    /// characters uses a special format for score and lives text.
    /// </summary>
    public class HUDLargeEnergyBarRenderer
    {
        /// <summary>
        /// Chooses the default bar position and which portrait icon is drawn: PlayerOneSide gets the
        /// IanHeadSmall icon, any other side gets ZackHeadSmall.
        /// </summary>
        PlayerSide sideOfScreen;

#region gauge positions and text
        /// <summary>
        /// The outer frame rectangle and the inset fill area inside it; both are set only by
        /// SetPositionAndSize.
        /// </summary>
        Vector2 gaugeSurround_posTopLeft;
        Vector2 gaugeSurround_posBottomRight;
        Vector2 gauge_posTopLeft;
        Vector2 gauge_posBottomRight;

        /// <summary>
        /// energyLevel is the real level and oldEnergyLevel the displayed trailing level, both from
        /// 0 to 1; their difference becomes the red segment in DrawGraphicalBars.
        /// </summary>
        float energyLevel = 1.0f;
        float oldEnergyLevel = 1.0f;
        int playerScore;
        int numLives;
        /// <summary>
        /// Text builders kept as fields; DrawScore writes the current numbers into them on each
        /// draw.
        /// </summary>
        GFTextAndNumber playerScoreStringbuilder = new GFTextAndNumber("Score ", 6);
        GFTextAndNumber numLivesStringbuilder = new GFTextAndNumber("x", 1);
#endregion


#region vector4's: colours
        Vector4 colourLifeRemaining;
        Vector4 colourLifeGone;
        Vector4 colourTakingDamageArea;
        Vector4 colourGaugeSurround;
        Vector2 characterPicture_Position;
        Vector2 score_Position;
        Vector2 lives_Position;
#endregion


#region initialise and reset
        public HUDLargeEnergyBarRenderer(PlayerSide side)
        {
            sideOfScreen = side;
            SetSensibleDefaultValues();
        }
        void SetSensibleDefaultValues()
        {
            // The default frame is 328 by 36 at y 75 (32+22+21); player one's starts at x 160 and
            // the other side's at x 800. The barheight of 21 only feeds that y.
            int barwidth = 328; 
            int barheight = 21;

            if( sideOfScreen == PlayerSide.PlayerOneSide)
            {
              SetPositionAndSize_TopLeft_WidthHeight(160, 32+22+barheight, barwidth, 36);
            }
            else
            {
              SetPositionAndSize_TopLeft_WidthHeight(800, 32+22+barheight, barwidth, 36);
            }
         
            SetEnergyLevel(1.0f);
            colourLifeRemaining = Color.Yellow.ToVector4();
            colourLifeGone      = Color.Black.ToVector4();
            colourTakingDamageArea = Color.Red .ToVector4();
            colourGaugeSurround = Color.Blue.ToVector4();

            playerScore = 0;
            numLives = 0;
            playerScoreStringbuilder.SetNumberRightAligned(0);
            numLivesStringbuilder.SetNumberRightAligned(0);
        }
#endregion
        


#region setting-changed
        public void SetPositionAndSize_TopLeft_WidthHeight(int topleft_x, int topleft_y, int barwidth, int barheight)
        {
          // Converts width and height to corners; for example, (160, 75, 328, 36) gives a frame
          // from (160, 75) to (488, 111).
          SetPositionAndSize(topleft_x, topleft_y, topleft_x + barwidth, topleft_y + barheight);
        }
        public void SetPositionAndSize(float topleft_x, float topleft_y, float bottomright_x, float bottomright_y)
        {
          gaugeSurround_posTopLeft     = new Vector2(topleft_x, topleft_y);
          gaugeSurround_posBottomRight = new Vector2(bottomright_x, bottomright_y);

          float insetX = 9;
          float insetY = 8;

          float manuaInsetX = 0;
          float manuaInsetY = 1;

          // The fill area is inset from the frame: with the default frame it runs from (169, 84)
          // to (480, 103), so it is 311 wide and 19 high.
          gauge_posTopLeft     = new Vector2(topleft_x + insetX + manuaInsetX, topleft_y + insetY + manuaInsetY);
          gauge_posBottomRight = new Vector2(bottomright_x - (insetX-1), bottomright_y - insetY);

          // The portrait sits 128 left of and 56 above the frame corner, at (32, 19) by default.
          // The score text sits 34 above the frame at x+50, at (210, 41). The lives text sits 30
          // right of the frame at its vertical middle, at (518, 93).
          characterPicture_Position = gaugeSurround_posTopLeft - new Vector2(128 , 128-72);
          score_Position            = new Vector2(topleft_x + 50, topleft_y - 32- 2);
          lives_Position          = new Vector2(bottomright_x + 25+5, (topleft_y+bottomright_y)/2);
        }
        /// <summary>
        /// Sets both levels, so the trailing segment disappears at once; the two-argument overload
        /// lets the caller start a visible catch-up.
        /// </summary>
        public void SetEnergyLevel(float zero_to_one)
        {
          energyLevel    = zero_to_one;
          oldEnergyLevel = zero_to_one;
        }
        public void SetEnergyLevel(float current_zero_to_one, float old_zero_to_one)
        {
          energyLevel    = current_zero_to_one;
          oldEnergyLevel = old_zero_to_one;
        }
        public void SetScore(int score)
        {
          playerScore = score;
        }
        public void SetLives(int lives)
        {
          numLives = lives;
        }
#endregion




#region Update and Draw
        public void Update()
        {
          if( oldEnergyLevel > energyLevel)
          {
            // The step is a seventh of the gap, passed through SignedMinimumMagnitude with 0.005.
            // For example, a drop from 1.0 to 0.3 gives a first step of 0.1, so the trail shows
            // 0.9.
            float diff = (oldEnergyLevel - energyLevel)*(1.0f/7.0f);
            diff = GeneralMathsHelpers.SignedMinimumMagnitude(diff, 0.005f);

            oldEnergyLevel = oldEnergyLevel - diff;
            // Clamps so the step never carries the trail past the real level.
            if( oldEnergyLevel <= energyLevel)
            {
              oldEnergyLevel = energyLevel;
            }
          }
          else if( oldEnergyLevel < energyLevel)
          {
            // Uses the same formula when energy rises: the gap is negative here, so subtracting it
            // moves the trail upward.
            float diff = (oldEnergyLevel - energyLevel)*(1.0f/7.0f);
            diff = GeneralMathsHelpers.SignedMinimumMagnitude(diff, 0.005f);

            oldEnergyLevel = oldEnergyLevel - diff;
            if( oldEnergyLevel >= energyLevel)
            {
              oldEnergyLevel = energyLevel;
            }
          }
        }
        public void Draw()
        {
          // The call order sets the layering: frame and portrait first, bars over them, text on
          // top.
          DrawGraphicalBarsSurround();
          DrawGraphicalBars(); 
          DrawScore();
        }
        void DrawUsingText()
        {
            SpriteBatch spriteBatch = HUDManager.spriteBatch;
            SpriteFont spriteFont   = HUDManager.debugSpriteFont;

            string playerEnergyLevel = "Player Energy = " + energyLevel.ToString("F02");

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
              
              spriteBatch.DrawString(spriteFont, playerEnergyLevel,  gaugeSurround_posTopLeft, new Color(colourLifeRemaining));
            
            spriteBatch.End();
        }

        void DrawGraphicalBars()
        {
        SpriteBatch spriteBatch  = HUDManager.spriteBatch;
        SpriteFont debugSpriteFont = HUDManager.debugSpriteFont;

        Texture2D hudElemetsTexture = HUDManager.hudElemetsTexture;

        float cx = gauge_posBottomRight.X-gauge_posTopLeft.X;
        // Both lengths are truncated to ints; for example, width 311 at levels 0.75 and 0.5 gives
        // 233 and 155.
        int iOldLength = (int)((float)cx*oldEnergyLevel);
        int iNewLength    = (int)((float)cx*energyLevel);

        // Swaps so iOldLength is always the longer one, making the red bar the background whether
        // energy is falling or rising.
        if( iOldLength < iNewLength)
        {
          int o = iNewLength;
          iNewLength = iOldLength;
          iOldLength = o;
        }

        int ch = (int)(gauge_posBottomRight.Y-gauge_posTopLeft.Y);
        // The bars are drawn 2 pixels taller than the fill area, which is 21 with the default
        // layout.
        ch += 2;

        int worldpos_x = (int)gauge_posTopLeft.X;
        int worldpos_y = (int)gauge_posTopLeft.Y;

        Rectangle gaugeDestRect= new Rectangle(worldpos_x, worldpos_y, iOldLength, ch);
        Rectangle gaugeGreyDestRect= new Rectangle(worldpos_x, worldpos_y, iNewLength, ch);
       
        Rectangle energyBarActualRect  = HUDManager.GetHUDTextureElementRect(HUDElementRectangle.EnergyBarActual);
        Rectangle energyBarActualGreyRect  = HUDManager.GetHUDTextureElementRect(HUDElementRectangle.EnergyBarActualGrey);

        // Sets the source width to the drawn width, so the bar texture is cropped rather than
        // stretched as the bar shrinks.
        energyBarActualRect.Width  = gaugeGreyDestRect.Width;

        spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

        //draw grey bar.
{
Color greyBarColour = Color.Red;
// Draws the background bar at the longer length, tinted red; the part left uncovered by the next
// draw shows the energy just lost or gained.
spriteBatch.Draw(hudElemetsTexture, gaugeDestRect, energyBarActualGreyRect, greyBarColour);
}
        spriteBatch.Draw(hudElemetsTexture, gaugeGreyDestRect, energyBarActualRect, Color.White);

        spriteBatch.End();
    }

        void DrawGraphicalBarsSurround()
        {
        SpriteBatch spriteBatch  = HUDManager.spriteBatch;
        SpriteFont debugSpriteFont = HUDManager.debugSpriteFont;
        Texture2D hudElemetsTexture = HUDManager.hudElemetsTexture;

        float cx = gaugeSurround_posBottomRight.X-gaugeSurround_posTopLeft.X;
        int iW    = (int)((float)cx);
        int iH    = (int)(gaugeSurround_posBottomRight.Y-gaugeSurround_posTopLeft.Y);


        Rectangle gaugeSurroundDestRect= new Rectangle((int)gaugeSurround_posTopLeft.X, (int)gaugeSurround_posTopLeft.Y, 
                                                        iW, iH);
       
        Rectangle energyBarSurroundsRect  = HUDManager.GetHUDTextureElementRect(HUDElementRectangle.EnergyBarSurround);

        Rectangle iconRect;
        if( sideOfScreen == PlayerSide.PlayerOneSide)
        {
            iconRect  = HUDManager.GetHUDTextureElementRect(HUDElementRectangle.IanHeadSmall);
        }
        else
        {
            iconRect  = HUDManager.GetHUDTextureElementRect(HUDElementRectangle.ZackHeadSmall);
        }

        spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

        spriteBatch.Draw(hudElemetsTexture, gaugeSurroundDestRect, energyBarSurroundsRect, Color.White);

        spriteBatch.Draw(hudElemetsTexture, characterPicture_Position, iconRect, Color.White);
        spriteBatch.End();
    }

        void DrawScore()
        {
            SpriteBatch spriteBatch = HUDManager.spriteBatch;
            SpriteFont spriteFont   = HUDManager.debugSpriteFont;

            int displayedScore = playerScore;
            // Writes the score into the reused builder on each draw, using the value last given to
            // SetScore.
            playerScoreStringbuilder.SetNumberRightAligned(displayedScore);

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
              
              spriteBatch.DrawString(spriteFont, playerScoreStringbuilder.strbuild,  score_Position, HUDColours.ScoreTextColour);

              numLivesStringbuilder.SetNumberRightAligned(numLives);
              // The lives text is drawn around origin (19.5, 23.5) at 1.4 scale, so lives_Position
              // marks that origin point rather than the text's top-left corner.
              Vector2 stringOrigin = new Vector2(19.5f, 23.5f);
              spriteBatch.DrawString(spriteFont, numLivesStringbuilder.strbuild,  lives_Position, HUDColours.ScoreTextColour, 0.0f, stringOrigin, 1.4f, SpriteEffects.None, 0.0f);

            spriteBatch.End();
        }
#endregion
    }
}
