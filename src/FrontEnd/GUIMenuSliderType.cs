/*
 * Menu slider kinds: String is 0, Numeric 1 and NumericGraphical 2.
 */
namespace SkinningSample.FrontEnd
{
    enum GUIMenuSliderType
    {
        String,
        Numeric,
        NumericGraphical
    }
}
