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
            // The harness started the game: loading finished, and the intro followed it.
            Assert.True(game.StepUntilScreen(ScreenNames.TitleScreen, 60 * 600)); // the placeholder video runs 3 s of wall-clock time
        }
    } // end class
} // end namespace
