/*
 * Hands out ever-increasing ints from one shared static counter: the first call returns 1, then 2,
 * 3 and so on.
 */
namespace SkinningSample.Collision
{
    public static class UniqueMoveGenerator
    {
        static int uniqueMoveValue;

        static UniqueMoveGenerator()
        {
            uniqueMoveValue = 0;
        }

        public static int GetNextUniqueNumber()
        {
            return ++uniqueMoveValue;
        }
    }
}
