/*
 * Bit-flag tests and edits on MiscMoveProperty values, some written as extension methods.
 */
namespace SkinningSample.Collision
{
    public static class EnumHelper
    {
        public static bool IsFlagSet(this MiscMoveProperty a, MiscMoveProperty b)
        {
            // True if a and b share any bit, so a mask of several flags matches when just one of
            // them is set.
            return (0 != (a & b));
        }

        public static bool IsAnyFlagSet(MiscMoveProperty a)
        {
            return (MiscMoveProperty.None != a);
        }



        public static MiscMoveProperty RemoveFlag(this MiscMoveProperty moves_value, MiscMoveProperty flagToRemove)
        {
            return moves_value & ~flagToRemove;
        }

        public static MiscMoveProperty ToggleFlag(MiscMoveProperty moves_value, MiscMoveProperty flagToToggle)
        {
            return moves_value ^ flagToToggle;
        }
    }
}
