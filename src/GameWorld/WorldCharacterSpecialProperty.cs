/*
 * Special world character properties: NotSet is 0, and five dialog entries take 1 to 5.
 */
namespace SkinningSample.GameWorld
{
    public enum WorldCharacterSpecialProperty
    {
        NotSet,
        LeroyTalk_L1_Dialog1,
        LeroyTalk_L1_Dialog2,
        LeroyTalk_L2_Dialog3,
        LeroyTalk_L2_Dialog4,
        RobotBoss1_Dialog
    }
}
