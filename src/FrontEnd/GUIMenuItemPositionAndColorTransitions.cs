using Microsoft.Xna.Framework;

namespace SkinningSample.FrontEnd
{
    /// <summary>
    /// Where a menu item sits and what colour it has while its GUI transitions in or out. The GUI's
    /// transition runs from 0 to 1; this item moves only within its own window of it (start..end),
    /// so a menu's items can follow one another. Blending in goes from the move-in point and
    /// fade-in colour to the resting position and colour; blending out goes from those to the
    /// move-out point and fade-out colour.
    /// </summary>
    public class GUIMenuItemPositionAndColorTransitions
    {
        Vector2 position, moveInFrom, moveOutTo;
        Vector4 colour = Vector4.One, fadeInFrom = Vector4.One, fadeOutTo = Vector4.One;
        float start = 0.0f, end = 1.0f;

        public void SetPositions(Vector2 position, Vector2 moveInFrom, Vector2 moveOutTo)
        {
            this.position = position;
            this.moveInFrom = moveInFrom;
            this.moveOutTo = moveOutTo;
        }

        public void SetColours(Vector4 colour, Vector4 fadeInFrom, Vector4 fadeOutTo)
        {
            this.colour = colour;
            this.fadeInFrom = fadeInFrom;
            this.fadeOutTo = fadeOutTo;
        }

        public void SetTimingOfTransition(float start, float end)
        {
            this.start = start;
            this.end = end;
        }

        // 0 until the item's window opens, 1 once it has closed.
        float ItemProgress(float transition)
        {
            return MathHelper.Clamp((transition - start) / (end - start), 0.0f, 1.0f);
        }

        public Vector2 GetBlendInPosition(float transition) { return Vector2.Lerp(moveInFrom, position, ItemProgress(transition)); }
        public Vector2 GetBlendOutPosition(float transition) { return Vector2.Lerp(position, moveOutTo, ItemProgress(transition)); }
        public Color GetBlendInColour(float transition) { return new Color(Vector4.Lerp(fadeInFrom, colour, ItemProgress(transition))); }
        public Color GetBlendOutColour(float transition) { return new Color(Vector4.Lerp(colour, fadeOutTo, ItemProgress(transition))); }
    } // end class
}
