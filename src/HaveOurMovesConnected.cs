/*
 * Move connection outcomes: NoMessage is 0, MovesHasConnected 1 and MoveHasNotConnected 2.
 */
namespace SkinningSample
{
    enum HaveOurMovesConnected
    {
        NoMessage,
        MovesHasConnected,
        MoveHasNotConnected
    }
}
