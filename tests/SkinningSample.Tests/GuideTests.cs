using Microsoft.Xna.Framework.GamerServices;
using SkinningSample.FrontEnd;
using Xunit;

namespace SkinningSample.Tests
{
    [Collection("Game")] // the running game reads the trial flag too
    public class GuideTests
    {
        [Fact]
        public void TheTrialCheckFollowsTheGuide()
        {
            bool was = Guide.SimulateTrialMode;
            try
            {
                GuideHelpers.SimulateTrialMode(false);
                Assert.False(GuideHelpers.IsInTrialMode());
                GuideHelpers.SimulateTrialMode(true);
                Assert.True(GuideHelpers.IsInTrialMode());
            }
            finally
            {
                Guide.SimulateTrialMode = was;
            }
        }
    } // end class
} // end namespace
