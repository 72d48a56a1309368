namespace SkinningSample.Collision
{
    /// <summary>
    /// Bit flags meant to be combined; every value must stay a distinct power of two.
    /// </summary>
    public enum MiscMoveProperty
    {
        None = 0, 
        MakeSureWeOveride = 1, 
        KnockDown = 2, //select this if you want to knock down -implies make sure we overide, sets knock down amount set by hit response.
        KDFlag_NoFurtherOffensiveCollisions = 4, 
        KDFlag_TransferKnockDownAbility = 8, 
        KDFlag_DirectionAwayFromSource = 16,
        HitGoodiesOnly = 32,
        HitBaddiesOnly = 64,
        KnockBack = 128,
        FireAndIce = 256
    }

}
