using System.Text;

namespace EddsXNAPatternsV2.GarbageFree
{
    /// <summary>
    /// A fixed text followed by a number, written into one StringBuilder without making strings, so
    /// a score can be drawn every frame with no garbage.
    /// </summary>
    public class GFTextAndNumber
    {
        public StringBuilder strbuild;
        readonly int textLength;
        readonly int digits;

        public GFTextAndNumber(string text, int digits)
        {
            this.textLength = text.Length;
            this.digits = digits;
            strbuild = new StringBuilder(text, text.Length + 11);
        }

        /// <summary>
        /// Writes the number after the text, padded on the left with spaces to the set number of
        /// digits; a longer number is written in full.
        /// </summary>
        public void SetNumberRightAligned(int number)
        {
            strbuild.Length = textLength;

            int numDigits = 1;
            for (int n = number / 10; n != 0; n /= 10)
            {
                numDigits++;
            }
            for (int i = numDigits; i < digits; i++)
            {
                strbuild.Append(' ');
            }

            int start = strbuild.Length;
            strbuild.Append('0', numDigits);
            for (int i = numDigits - 1; i >= 0; i--)
            {
                strbuild[start + i] = (char)('0' + number % 10);
                number /= 10;
            }
        }
    } // end class
}
