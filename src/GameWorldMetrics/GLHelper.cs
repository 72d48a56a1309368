namespace SkinningSample.GameWorldMetrics
{
    public static class GLHelper
    {
        // widths of the playing field at its top and bottom edges
        public const float Top_Width = 10.5f;
        /// <summary>
        /// The half-widths must stay exactly half of their widths; change the pairs together.
        /// </summary>
        public const float Top_HalfWidth = 5.25f;
        public const float Bottom_Width = 6.1f;
        public const float Bottom_HalfWidth = 3.05f;

        // starting depths of the players
        public const float CharacterStartDepth_Player1 = 1.5f;
        public const float CharacterStartDepth_Player2 = 3f;

        static GLHelper()
        {
        }
    }
}
