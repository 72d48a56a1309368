/*
 * Level pickup IDs: NotSet is 0, and two chicken entries take 1 and 2.
 */
namespace SkinningSample.GlobalIdentifiers
{
    public enum GameLevelPickupsIDs
    {
        NotSet,
        Lv1_Chicken_1,
        Lv1_Chicken_2
    }
}
