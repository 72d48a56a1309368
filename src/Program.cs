namespace SkinningSample
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // The using block disposes the game and its graphics device when Run returns.
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    } // end class
} // end namespace
