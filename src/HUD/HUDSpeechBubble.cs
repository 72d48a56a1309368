/*  HUDSpeechBubble.cs
 *  Burning Fist
 *  
 *  A single speech bubble. 
 *  It is drawn above the 3d character until the timer runs out
 */

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EddsXNAPatternsV2;
using SkinningSample.FrontEnd;
using SkinningSample.GameWorld;


namespace SkinningSample.HUD
{
    /// <summary>
    /// Pooled HUD speech bubble that is anchored to a world position, re-projected to screen space
    /// every Update, and faded out by its timer.
    /// </summary>
    class HUDSpeechBubble
    {
        /// <summary>
        /// Padding in pixels: BubbleBorderX is added on both the left and right of the text, and
        /// BubbleBorderY sits between the bubble's bottom edge and the anchor point.
        /// </summary>
        private const float BubbleBorderX = 15.0f;
        private const float BubbleBorderY = 5.0f;

        private const bool UseTopLeftAsLocator = false;

        private Rectangle position;
        private Vector2 posTopLeft;
        private Vector2 posBottomRight;

        private Vector2 dimensionsOfBubble = new Vector2();
        
        /// <summary>
        /// World-space anchor that Update projects to screen space each frame to place the bubble.
        /// </summary>
        private Vector3 worldPosition = new Vector3();   

        private string text;

        private HUDTimer timer;


#region Dispenser Stuff

        // Dispenser Stuff
        //  - loading and unloading to an item Dispenser
        //  - - this is to ensure minimal garbage collection by re-cycling particles memory


        static HUDSpeechBubble()
        {
            // The static constructor runs once, before the first use of the class, and sets up the
            // shared pool with CreateNewInstance as its factory and a count of 10.
            ItemDispenser2<HUDSpeechBubble>.InitiliseItemDispenser(CreateNewInstance, 10);
        }

        static private HUDSpeechBubble CreateNewInstance()
        {
            return new HUDSpeechBubble();
        }

        static private HUDSpeechBubble GetItemFromDispenser()
        {
            return ItemDispenser2<HUDSpeechBubble>.DispenseItem();
        }

        public static void ReturnItemToDispenser(HUDSpeechBubble particle)
        {
            // A null argument is ignored, so returning nothing is harmless.
            if (particle == null)  
                return;

            ItemDispenser2<HUDSpeechBubble>.ReturnItem(particle);
        }

        /// <summary>
        /// Returns this instance to the pool, so a later GetClearedItemFromDispenser may hand the
        /// same object out again.
        /// </summary>
        public void ReturnOurselvesToThe_Dispenser()
        {
            ReturnItemToDispenser(this);
        }

        public static int NumberFreeInDispenser()
        {
            return ItemDispenser2<HUDSpeechBubble>.ReservesLeft;
        }

        /// <summary>
        /// Pooled items keep their previous text, size and timer, so Clear resets them before the
        /// item is handed out.
        /// </summary>
        public static HUDSpeechBubble GetClearedItemFromDispenser()
        {
            HUDSpeechBubble speech_bubble = GetItemFromDispenser();
            speech_bubble.Clear();
            return speech_bubble;
        }

#endregion

        /// <summary>
        /// Clearing in the constructor gives new and recycled instances the same starting state.
        /// </summary>
        public HUDSpeechBubble()
        {
            Clear();
        }

        /// <summary>
        /// Becomes true once the timer reaches its end, which tells the owner the bubble can be
        /// dropped and returned to the pool.
        /// </summary>
        public bool MarkedForDeletion
        {
            get {return timer.AtEnd;}
        }

        private void Clear()
        {
            position= new Rectangle();
            posTopLeft = new Vector2();
            posBottomRight = new Vector2();

            dimensionsOfBubble = new Vector2();

            worldPosition = new Vector3();

            // Default text is a single space; dimensionsOfBubble stays zero until SetText measures
            // real text.
            text = " ";

            // Default lifetime of 60 timer ticks, which SetTimer replaces.
            timer = new HUDTimer(60);
        }

        public void SetPositionOfTopLeftCorner(float topleft_x, float topleft_y)
        {
                posTopLeft = new Vector2(topleft_x, topleft_y);
        }

        public void SetPositionAndSize(float topleft_x, float topleft_y, float bottomright_x, float bottomright_y)
        {
            // Width and height come from the corner difference, and every value is truncated to
            // int.
            position = new Rectangle((int)topleft_x, (int)topleft_y, (int)(bottomright_x - topleft_x), (int)(bottomright_y - topleft_y));

            posTopLeft = new Vector2(topleft_x, topleft_y);
            posBottomRight = new Vector2(bottomright_x, bottomright_y);
        }

        public void SetText(string str)
        {
            SpriteFont font = Screen.defaultSpriteFont;

            text = str;

            // The measured text size drives the bubble's width and height in both DrawBubble and
            // DrawText, so SetText must run before drawing for the bubble to fit its text.
            dimensionsOfBubble = font.MeasureString(text);
        }

        public void SetTimer(int numFramesToBeDrawn)
        {
            timer.Initialise(numFramesToBeDrawn);         
        }

        public void Update()
        {
            // Re-projecting every frame keeps the bubble following a moving world position;
            // SetWorldPosition only takes effect here.
            Vector2 pos_screenspace = World.BG.UnProjectPositionIntoScreenSpace(ref worldPosition);
            SetPositionOfTopLeftCorner(pos_screenspace.X, pos_screenspace.Y);

            timer.Update();
        }

        public void Draw()
        {
            // The bubble is drawn in its own Begin/End batch before the text's batch, so the text
            // lands on top of it.
            DrawBubble();

            DrawText();
        }

        private void DrawBubble()
        {
            SpriteBatch spriteBatch = HUDManager.spriteBatch;
            Texture2D hudTexture = HUDManager.hudElemetsTexture;

            // DrawBubble and DrawText read the same timer opacity, so the bubble and its text fade
            // together.
            float opacity = timer.GetOpacity();

            Rectangle rect = HUDManager.GetHUDTextureElementRect(HUDElementRectangle.SpeechBubble);

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

            Rectangle bubbleRect = new Rectangle();

            // Height is the text height plus 20 pixels. For text measuring 120×30 anchored at
            // (400,300), height is 50 and the rectangle is (385,245,150,50), so the bubble's
            // bottom edge sits 5 pixels above the anchor.
            int height = (int)dimensionsOfBubble.Y + 10 + 10;

            bubbleRect = new Rectangle((int)(posTopLeft.X - BubbleBorderX), (int)(posTopLeft.Y - BubbleBorderY) - height,
                               (int)(dimensionsOfBubble.X) + 2 * (int)(BubbleBorderX),
                               height);

            
            spriteBatch.Draw(hudTexture, bubbleRect, rect, new Color(new Vector4(1.0f, 1.0f, 1.0f, opacity)));
            spriteBatch.End();
        }

        private void DrawText()
        {
            SpriteBatch spriteBatch = HUDManager.spriteBatch;
            SpriteFont font = Screen.defaultSpriteFont;

            float opacity = timer.GetOpacity();

            int text_border_height = 0;
            // Matches the bubble height so the text lines up with the bubble. In the 120×30
            // example at (400,300), the text starts at (400,250), which is 15 pixels in from the
            // bubble's left edge and 5 pixels below its top.
            text_border_height = (int)(dimensionsOfBubble.Y + 10 + 10);

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

            Vector2 posTextBottomLeft = new Vector2(posTopLeft.X, posTopLeft.Y - text_border_height);

            // The text is drawn in black, with alpha taken from the timer's opacity.
            spriteBatch.DrawString(font, text, posTextBottomLeft,
                                   new Color(new Vector4(0.0f, 0.0f, 0.0f, opacity)));
            spriteBatch.End();
        }

        internal void SetWorldPosition(Vector3 world_pos)
        {
            // The new position is only stored here; the bubble moves on the next Update.
            worldPosition = world_pos;
        }
    }
}
