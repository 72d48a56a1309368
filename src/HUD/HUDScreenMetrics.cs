/*
 * Layout constants for a 1280 by 720 screen: its centre, plus border insets of 5, 10 and 15
 * percent of the width and height (64 is 5% of 1280).
 */
namespace SkinningSample.HUD
{
    public static class HUDScreenMetrics
    {
        public const int Border5PX = 64;
        public const int Border5PY = 36;

        public const int Border10PX = 128;
        public const int Border10PY = 72;

        public const int Border15PX = 192;
        public const int Border15PY = 108;

        public const int ScreenWidth = 1280;
        public const int ScreenHeight = 720;

        public const int CentreX = 640;
        public const int CentreY = 360;
    }

}
