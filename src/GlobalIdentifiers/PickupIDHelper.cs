/*
 * Maps a level pickup ID to its item type. Only the two level 1 chicken IDs give Chicken; every
 * other ID falls to NotSet.
 */
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;
using SkinningSample.Particles;


namespace SkinningSample.GlobalIdentifiers
{
    #region Level Numeric IDs
    public static class PickupIDHelper
    {
        public static PickupItemType GetTypeFromID(GameLevelPickupsIDs id)
        {
            switch (id)
            {
                case (GameLevelPickupsIDs.Lv1_Chicken_1):
                case (GameLevelPickupsIDs.Lv1_Chicken_2):
                    return PickupItemType.Chicken;
                default:
                    return PickupItemType.NotSet;
            }
        }
    }
    #endregion
}
