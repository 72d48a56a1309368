/*
 * Controller types: NotSet is 0, Human 1 and AI 2.
 */
namespace SkinningSample
{
    public enum PlayerControllerType
    {
        NotSet,
        Human,
        AI
    }
}
