using Microsoft.Xna.Framework;

namespace EddsXNAPatternsV2
{
    public static class GraphicsHelpers
    {
        /// <summary>
        /// The centred rectangle covering safePercent of the screen's width and height.
        /// </summary>
        public static Rectangle CreateSafeAreaRectangle(int width, int height, int safePercent)
        {
            int safeWidth = width * safePercent / 100;
            int safeHeight = height * safePercent / 100;
            return new Rectangle((width - safeWidth) / 2, (height - safeHeight) / 2, safeWidth, safeHeight);
        }
    } // end class
}
