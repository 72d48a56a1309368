using System.Text;

namespace EddsXNAPatternsV2.GarbageFree
{
    /// <summary>
    /// Dialogue text typed out letter by letter: the builder holds the part of the line shown so far.
    /// </summary>
    public class GFDialogText
    {
        public StringBuilder strBuilder = new StringBuilder(256);

        /// <summary>
        /// Shows the first part of the text: percentageThrough 0 shows no letters, 0.5 half of
        /// them, 1 the whole line.
        /// </summary>
        public void Initalise_Letters(string text, float percentageThrough)
        {
            strBuilder.Length = 0;
            if (text == null)
            {
                return;
            }
            strBuilder.Append(text, 0, (int)(text.Length * percentageThrough));
        }

        /// <summary>
        /// True when there are letters to draw.
        /// </summary>
        public bool HasValidText()
        {
            return strBuilder.Length > 0;
        }
    } // end class

    /// <summary>
    /// The shared dialogue text of the HUD text bar.
    /// </summary>
    public static class GFDialogTextHelper
    {
        public static GFDialogText dialogText1 = new GFDialogText();
    } // end class
}
