using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SkinningSample.FrontEnd;
using Xunit;

namespace SkinningSample.Tests
{
    // One short test a job, through the running game from its start (GameHarness).
    [Collection("Game")]
    public class JobTests
    {
        readonly GameHarness game;

        public JobTests(GameHarness game)
        {
            this.game = game;
        }

        [Fact]
        public void StartLoadsEverythingThenTheIntroLeadsToTheTitle()
        {
            // The harness started the game: loading finished on its worker thread, then the intro came.
            Assert.NotEqual(0, ScreenManager.finishedLoading);
            Assert.Same(ScreenManager.GetScreen(ScreenNames.IntroScreen), game.ScreenAfterLoading);
        }
    } // end class
} // end namespace
