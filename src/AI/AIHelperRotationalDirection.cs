/*
 * Three rotational directions: Neither is 0, Left 1 and Right 2.
 */
namespace SkinningSample.AI
{
    public enum AIHelperRotationalDirection
    {
        Neither, Left, Right
    }
}
