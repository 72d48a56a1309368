using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace EddsXNAPatternsV2
{
    /// <summary>
    /// Small GUI pictures (slider arrows, segments...) cut from one texture. Each widget is a source
    /// rectangle and the origin it is drawn about; its index is the order it was added in.
    /// </summary>
    public class GUIWidgets
    {
        Texture2D texture;
        readonly List<Rectangle> sourceRectangles = new List<Rectangle>();
        readonly List<Vector2> origins = new List<Vector2>();

        public void LoadTexture(ContentManager content, string assetName)
        {
            texture = content.Load<Texture2D>(assetName);
        }

        public void AddWidgetProperties(Rectangle sourceRectangle, Vector2 origin)
        {
            sourceRectangles.Add(sourceRectangle);
            origins.Add(origin);
        }

        /// <summary>
        /// Draws into a batch the caller has begun; the widget's origin lands on position.
        /// </summary>
        public void DrawWidget(SpriteBatch spriteBatch, int widgetIndex, Vector2 position, float scale, SpriteEffects effects, Color colour)
        {
            spriteBatch.Draw(texture, position, sourceRectangles[widgetIndex], colour, 0.0f, origins[widgetIndex], scale, effects, 0.0f);
        }
    } // end class
}
