using System;
using System.Linq;
using Microsoft.Xna.Framework;
using SkinningSample.HUD;
using Xunit;

namespace SkinningSample.Tests
{
    public class HUDTests
    {
        [Fact]
        public void EveryHUDElementDrawnFromTheTableHasItsOwnRectangle()
        {
            // The table leaves these empty: the big dialogue heads, the summary pictures, the
            // unused PlainWhite and NotSet. Every other element is cut from its own part of the texture.
            HUDElementRectangle[] leftEmpty =
            {
                HUDElementRectangle.IanHeadBig, HUDElementRectangle.ZackHeadBig, HUDElementRectangle.RobotBigHead,
                HUDElementRectangle.ZombieHeadBig, HUDElementRectangle.MayorHeadBig, HUDElementRectangle.FireAndIceHeadBig,
                HUDElementRectangle.GeoffreyHeadBig, HUDElementRectangle.GameSummaryPic_P1, HUDElementRectangle.GameSummaryPic_P2,
                HUDElementRectangle.PlainWhite, HUDElementRectangle.NotSet
            };
            var drawn = Enum.GetValues<HUDElementRectangle>().Except(leftEmpty).ToArray();
            Rectangle[] rects = drawn.Select(HUDManager.GetHUDTextureElementRect).ToArray();

            Assert.All(drawn, e => Assert.False(HUDManager.GetHUDTextureElementRect(e).IsEmpty, e + " has no rectangle"));
            Assert.Equal(rects.Length, rects.Distinct().Count());
        }
    }
}
