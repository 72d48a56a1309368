using System;
using System.Linq;
using System.Numerics;
using SkinningSample.Collision;
using Xunit;

namespace SkinningSample.Tests
{
    public class CharacterNamesTests
    {
        [Fact]
        public void EveryMoveFlagIsItsOwnBit()
        {
            // Hits are read flag by flag (EnumHelper.IsFlagSet), so no two flags may share a bit.
            var flags = Enum.GetValues<MiscMoveProperty>().Where(f => f != MiscMoveProperty.None).ToArray();
            Assert.All(flags, f => Assert.Equal(1, BitOperations.PopCount((ulong)(long)f)));
            Assert.Equal(flags.Length, flags.Select(f => (long)f).Distinct().Count());
        }

        [Fact]
        public void RemoveFlagTakesAwayOnlyThatFlag()
        {
            // A knocked-down body strips flags before it strikes others; the rest must survive,
            // above the 32-bit line too.
            MiscMoveProperty moves = MiscMoveProperty.KnockDown | MiscMoveProperty.HG_HeadButt | MiscMoveProperty.Kick1;

            MiscMoveProperty left = moves.RemoveFlag(MiscMoveProperty.HG_HeadButt);

            Assert.Equal(MiscMoveProperty.KnockDown | MiscMoveProperty.Kick1, left);
            Assert.False(left.IsFlagSet(MiscMoveProperty.HG_HeadButt));
            Assert.True(left.IsFlagSet(MiscMoveProperty.KnockDown));
            Assert.False(left.IsFlagSet(MiscMoveProperty.KnockBack));
        }
    }
}
