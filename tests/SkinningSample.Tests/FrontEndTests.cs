using Microsoft.Xna.Framework;
using SkinningSample.FrontEnd;
using Xunit;

namespace SkinningSample.Tests
{
    public class MenuItemTransitionTests
    {
        [Fact]
        public void MenuItemMovesFromOffScreenToItsPlaceWithinItsShareOfTheTransition()
        {
            Vector2 place = new Vector2(150, 220), inFrom = place + new Vector2(-400, 0), outTo = place + new Vector2(100, 0);
            Vector4 orange = new Color(255, 151, 59).ToVector4(), clear = new Vector4(orange.X, orange.Y, orange.Z, 0);
            GUIMenuItemPositionAndColorTransitions item = new GUIMenuItemPositionAndColorTransitions();
            item.SetPositions(place, inFrom, outTo);
            item.SetTimingOfTransition(0.2f, 0.6f);
            item.SetColours(orange, clear, clear);

            // Going in: off screen and clear until its window opens, half way at its middle, in place after.
            Assert.Equal(inFrom, item.GetBlendInPosition(0.1f));
            Assert.Equal(0, item.GetBlendInColour(0.2f).A);
            Assert.Equal(place.X - 200, item.GetBlendInPosition(0.4f).X, 3);
            Assert.Equal(place, item.GetBlendInPosition(0.6f));
            Assert.Equal(new Color(orange), item.GetBlendInColour(1.0f));

            // Going out: from its place to the move-out point, fading away.
            Assert.Equal(place, item.GetBlendOutPosition(0.0f));
            Assert.Equal(place.X + 50, item.GetBlendOutPosition(0.4f).X, 3);
            Assert.Equal(outTo, item.GetBlendOutPosition(0.9f));
            Assert.Equal(0, item.GetBlendOutColour(1.0f).A);
        }
    }
}
