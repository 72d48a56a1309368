/*
 * Pickup item types, from NotSet at 0 to DrunkPill at 5.
 */
namespace SkinningSample.GlobalIdentifiers
{
    public enum PickupItemType
    {
        NotSet,
        Chicken,
        GoldBar,
        PowerPill,
        DeathPill,
        DrunkPill
    }

}
