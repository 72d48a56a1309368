using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EddsXNAPatternsV2;
using SkinningSample;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.HUD
{
	/// <summary>
	/// The HUDEnergyBar class is used to draw gauges that can indicate things like
	/// Player lifeforce, and other quantities.
	/// 
	/// The HUDEnergyBar can be invisible, or visible on the screen.
	/// </summary>
	internal class HUDEnergyBarSmall
	{
		#region ------------------ FIELDS ------------------

		/// <summary>
		/// Draw does nothing while this is 0; SetEnergyLevel sets it to 90 and Update counts it
		/// down by one per call, so the gauge shows for 90 updates after the last hit.
		/// </summary>
		private int visibilityCountdown;  //determines if the Energy-Bar is visible.
		private string victimNameStr;
		private PlayerSide sideOfScreen;		
		//GRAPHICS	
		private Vector2 gaugeSurround_posTopLeft;  //positioned from top left, to bottom right
		private Vector2 gaugeSurround_posBottomRight;
		private Vector2 gauge_posTopLeft;  //this is smaller than the surround.

		private Vector2 gauge_posBottomRight;
		private float energyLevel;
		private float oldEnergyLevel;
		private int fullLifeGaugeAmount;
		private float energyBarLength;

		private Vector4 colourLifeRemaining;
		private Vector4 colourLifeGone;
		private Vector4 colourTakingDamageArea;
		private Vector4 colourGaugeSurround;

		private Vector2 characterPicture_Position;
		private Rectangle smallHeadRectangle;
		#endregion ------------- end FIELDS ------------------
		
		
		
		
		
		#region ------------------ CONSTRUCTION ------------------
		public HUDEnergyBarSmall(PlayerSide side)
		{
			visibilityCountdown = 0;
			sideOfScreen = side;
			victimNameStr = " ";

			gaugeSurround_posTopLeft = new Vector2(0, 0);
			gaugeSurround_posBottomRight = new Vector2(0, 0);
			gauge_posTopLeft = new Vector2(0, 0);
			gauge_posBottomRight = new Vector2(0, 0);
			// Levels are fractions from 0 to 1, with 1 meaning a full bar.
			energyLevel = 1.0f;
			oldEnergyLevel = 1.0f;
			// Life total of the victim, in game units; SetEnergyLevel maps it to energyBarLength.
			fullLifeGaugeAmount = 1000;
			energyBarLength = 100.0f;
			colourLifeRemaining = new Vector4(0, 0, 0, 0);
			colourLifeGone = new Vector4(0, 0, 0, 0);
			colourTakingDamageArea = new Vector4(0, 0, 0, 0);
			colourGaugeSurround = new Vector4(0, 0, 0, 0);

			characterPicture_Position = new Vector2(0, 0);
			smallHeadRectangle = new Rectangle(0, 0, 0, 0);
			this.SetSensibleDefaultValues();
		}
		#endregion ------------- end CONSTRUCTION ------------------


		public void ResetForNewLevel()
		{
			visibilityCountdown = 0;  //hide sometime after level.
		}


		/// <summary>
		/// The default size will depend on which side of the screen we are on.
		/// </summary>
		private void SetSensibleDefaultValues()
		{
			// The second player's gauge is the first one moved right by 640 pixels, so both halves
			// of a 1280 wide layout get the same placement.
			int offsetToP2Side = 640;
            // 24% of a 480 pixel height: (int)(480 * 0.24f) = 115.
            int yy = (int)(480 * 0.24f);
			int gaugeSurroundTopY = yy;

			if (PlayerSide.PlayerOneSide == this.sideOfScreen)
			{
                this.SetPositionAndSize_TopLeft_WidthHeight(220, gaugeSurroundTopY, 384, 36);
			}
			else
			{
				//2nd player.
                this.SetPositionAndSize_TopLeft_WidthHeight(offsetToP2Side + 220, gaugeSurroundTopY, 384, 36);
			}
			
			this.energyLevel = 1.0f;
			this.oldEnergyLevel = 1.0f;
			this.colourLifeRemaining = Color.Yellow.ToVector4();
			this.colourLifeGone = Color.Black.ToVector4();
			this.colourTakingDamageArea = Color.Red.ToVector4();
			this.colourGaugeSurround = Color.Blue.ToVector4();			
		}


		/// <summary>
		/// Work out how long the bar should be, given a 'full-bar' unit of length.
		/// Can also work out what the bar should be like based on a percentage 0-1.0
		/// 
		/// Assets are (14/531) width = 0.0264, therefore for 14 px we should multiply
		/// by 0.0264 roughly.
		/// </summary>
		/// <param name="bar_length"></param>
		/// <returns></returns>
		public int CalculateEnergyBarLength(float bar_length)
		{
			int leng = 0;
			float kk = ((float)bar_length / 531.0f);

			// Left inset of the fill, scaled from 14 of the 531 texture pixels and rounded to
			// nearest. Example: bar_length 150 gives 150/531*14 = 3.95, so 4.
			leng = (int)((kk * 14.0f) + 0.5f);

			return leng;
		}
		public int CalculateEnergyBarLength(float bar_length, float current_energy_percentage)
		{
			float leng = 0;
			float kk = ((float)bar_length / 531.0f);

			// Usable fill width is the bar less 27 texture pixels of border, scaled. Example: 150
			// - 150/531*27 = 142.4.
			leng = (bar_length - (kk * 27)) ;

			// Subtracting 0.5 before truncation makes a zero level give 0 and a full level round
			// down; at 142.4 * 1.0 the width is 141.
			int size = (int)((leng * current_energy_percentage) - 0.5f);
			return size;
		}


		/// <summary>
		/// Sets the position and size of the Energy Bar.
		/// </summary>
		/// <param name="topleft_x">Screen position</param>
		/// <param name="topleft_y"></param>
		/// <param name="barwidth">The width of the bar in screen space pixels.</param>
		/// <param name="barheight">The height of the bar in screen space.</param>
		public void SetPositionAndSize_TopLeft_WidthHeight(int topleft_x, int topleft_y, int barwidth, int barheight)
		{
			this.SetPositionAndSize(topleft_x, topleft_y, topleft_x + barwidth, topleft_y + barheight);
		}
		public void SetPositionAndSize(float topleft_x, float topleft_y, float bottomright_x, float bottomright_y)
		{
			//Screen pixels per texture pixel.
			float gauge_scrXperTexX = (float)(bottomright_x - topleft_x) / 531.0f;
			float gauge_scrYperTexX = (float)(bottomright_y - topleft_y) / 36.0f;

			gaugeSurround_posTopLeft = new Vector2(topleft_x, topleft_y);
			gaugeSurround_posBottomRight = new Vector2(bottomright_x, bottomright_y);

			// The fill sits 8 texture pixels in from the sides and 9 from top and bottom of the
			// surround.
			float shrinkX = (8.0f * gauge_scrXperTexX);
			float shrinkY = (9.0f * gauge_scrYperTexX);

			float offsetX = 0.0f;
			float offsetY = 0.0f;
			this.gauge_posTopLeft = new Vector2(topleft_x + (shrinkX) + offsetX, topleft_y + (shrinkY) + offsetY);

			this.gauge_posBottomRight = new Vector2(bottomright_x - (shrinkX - 1), bottomright_y - shrinkY);

			// The portrait is drawn 64 pixels to the left of the surround.
			this.characterPicture_Position = this.gaugeSurround_posTopLeft - new Vector2(64, 0);
		}


		/// <summary>
		/// Call this to set the percentage for the zero to one energy level.
		/// </summary>
		/// <param name="current_zero_to_one"></param>
        public void SetEnergyLevel(float current_zero_to_one, float old_zero_to_one, int fullLifeGauge, int victimID)
		{
            //keep the Energy hud accessable
            this.visibilityCountdown = 90;
			this.energyLevel = current_zero_to_one;
            this.oldEnergyLevel = old_zero_to_one;
            this.fullLifeGaugeAmount = fullLifeGauge;

			//this is determined by the victim ID, not the player ID!!!
			CharacterNames victimCharacter = GameWorld.World.GetWorldCharacterName(victimID);

			this.smallHeadRectangle = HUDManager.GetSmallHeadRectangleFrom(victimCharacter);

            this.victimNameStr = CharacterIDHelpers.GetNameStringFrom(victimCharacter);

            // Bigger life totals give longer bars: 300 life maps to 150 pixels and 1000 life to
            // 350 pixels.
            float higherBarLength = 150.0f;
            float lowerBarLength = 350.0f;
            float lowestLifeRange = 300.0f;
            float highestLifeRange = 1000.0f;

            // Length comes from the victim's life total, not the size set by SetPositionAndSize,
            // so every victim's bar starts at the same x but has its own width.
            this.energyBarLength = EddsXNAPatternsV2.GeneralMathsHelpers.MapTo(lowestLifeRange, highestLifeRange, higherBarLength, lowerBarLength, fullLifeGaugeAmount);
		}


		/// <summary>
		/// Handles the moving of the extra graphical bars, as well as disappearing again.
		/// </summary>
		public void Update()
		{
			if (this.visibilityCountdown > 0)
			{
				this.visibilityCountdown--;
			}

			// oldEnergyLevel trails energyLevel to draw the red damage trail. Each update closes a
			// seventh of the gap, so it eases in and is clamped so it never passes the current
			// level.
			if (this.oldEnergyLevel > this.energyLevel)
			{
				//How much is taken off each frame?
				float take = (this.oldEnergyLevel - this.energyLevel) / 7.0f;
				this.oldEnergyLevel -= take;

				if (this.oldEnergyLevel <= this.energyLevel)
				{
					this.oldEnergyLevel = this.energyLevel;
				}
			}
		}


		/// <summary>
		/// Draws the surround first, then the graphical bars.
		/// </summary>
		public void Draw()
		{
			// Hidden until a hit arms the countdown.
			if (0 == this.visibilityCountdown)
			{
				return;
			}
			
			// Surround first so the bars are drawn over it.
			this.DrawGraphicalBarsSurround();
			this.DrawGraphicalBars();
			
		}



		private void DrawUsingText()
		{
			SpriteBatch spriteBatch = HUDManager.spriteBatch;
			SpriteFont debugSpriteFont = HUDManager.debugSpriteFont;


			string test = "Player Energy = " + this.energyLevel.ToString("F02");

			spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
			spriteBatch.DrawString(debugSpriteFont, test, this.gaugeSurround_posTopLeft, new Color(colourLifeRemaining));
			spriteBatch.End();            
			
		}


		private void DrawGraphicalBars()
		{
			SpriteBatch spriteBatch = HUDManager.spriteBatch;
			SpriteFont debugSpriteFont = HUDManager.debugSpriteFont;
			Texture2D hudTexture = HUDManager.hudElemetsTexture;

			float max_length = this.energyBarLength;

			int height = (int)(this.gauge_posBottomRight.Y - this.gauge_posTopLeft.Y);
			// Two extra pixels of height so the fill covers the inner edge of the surround.
			height += 2;
			int yy = (int)this.gauge_posTopLeft.Y;


			// The red trail is drawn at oldEnergyLevel's width behind the yellow fill, so only the
			// part just lost shows red.
			Rectangle takingDamageRectangle = new Rectangle((int)this.gaugeSurround_posTopLeft.X + CalculateEnergyBarLength(this.energyBarLength), yy,
								   CalculateEnergyBarLength(this.energyBarLength, (this.oldEnergyLevel)), height);

			//Handles the rise and fall of a rectangle
			Rectangle normalEnergyRectangle = new Rectangle((int)this.gaugeSurround_posTopLeft.X + CalculateEnergyBarLength(this.energyBarLength), yy,
								   CalculateEnergyBarLength(this.energyBarLength, (this.energyLevel)), height);





			//Now resizes correctly.
			Rectangle wholeRectangle = HUDManager.GetHUDTextureElementRect(HUDElementRectangle.EnergyBarActual);
			Rectangle energyEmptyRecangle = HUDManager.GetHUDTextureElementRect(HUDElementRectangle.EnergyBarActualGrey);


			// Cropping the source to the same width as the destination keeps the fill texture
			// unstretched as it shrinks.
			wholeRectangle.Width = normalEnergyRectangle.Width;



			spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
			spriteBatch.Draw(hudTexture, takingDamageRectangle, energyEmptyRecangle, Color.Red);
			spriteBatch.Draw(hudTexture, normalEnergyRectangle, wholeRectangle, Color.White);

			
			spriteBatch.End();
		}
		


		private void DrawGraphicalBarsSurround()
		{
			SpriteBatch spriteBatch = HUDManager.spriteBatch;
			SpriteFont debugSpriteFont = HUDManager.debugSpriteFont;
			Texture2D hudTexture = HUDManager.hudElemetsTexture;


            int length = (int)this.energyBarLength;

			int height = (int)(this.gaugeSurround_posBottomRight.Y - this.gaugeSurround_posTopLeft.Y);

            Rectangle bounds = new Rectangle((int)gaugeSurround_posTopLeft.X, (int)gaugeSurround_posTopLeft.Y,
                                              length, height);

            //Now reisizes correctly.
            Rectangle wholeSurround = HUDManager.GetHUDTextureElementRect(HUDElementRectangle.EnergyBarSurround);
			Rectangle wholeRectangle = HUDManager.GetHUDTextureElementRect(HUDElementRectangle.EnergyBarSurround);

			spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
			spriteBatch.Draw(hudTexture, bounds, wholeSurround, Color.White);

			spriteBatch.Draw(hudTexture, this.characterPicture_Position, this.smallHeadRectangle, Color.White);


            //Now add name beside the character picture
            Vector2 namePos = new Vector2(this.characterPicture_Position.X + 64, this.characterPicture_Position.Y + 30);
            spriteBatch.DrawString(debugSpriteFont, this.victimNameStr, namePos, Color.White);

			spriteBatch.End();
		}
        
    }
}
