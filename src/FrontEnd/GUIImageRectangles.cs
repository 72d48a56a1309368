/*  GUIImageRectangles.cs
 *  Burning Fist
 *  
 *  Keeps a few constant texture rectangles for some GUI images like the face buttons on the controller
 */

using Microsoft.Xna.Framework;

namespace SkinningSample.FrontEnd
{
    public static class GUIImageRectangles
    {
        /// <summary>
        /// Face buttons sit in the second 80 pixel row of the sheet, one per 80 pixel column.
        /// </summary>
        public static readonly Rectangle ButtonA = new Rectangle(0 * 80, 1 * 80, 80, 80);
        public static readonly Rectangle ButtonB = new Rectangle(1 * 80, 1 * 80, 80, 80);
        public static readonly Rectangle ButtonX = new Rectangle(2 * 80, 1 * 80, 80, 80);
        public static readonly Rectangle ButtonY = new Rectangle(3 * 80, 1 * 80, 80, 80);

        public static readonly Rectangle EdgeStrip = new Rectangle(288, 0, 32, 78);
    }
}
