namespace SkinningSample.Collision
{
    /// <summary>
    /// Bit flags meant to be combined; every value must stay a distinct power of two. There are
    /// more than 32 of them, so the enum is 64-bit.
    /// </summary>
    public enum MiscMoveProperty : long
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
        FireAndIce = 256,

        // knock-down handling
        KDFlag_StandardCharacterKnockDown = 1L << 9,
        KDFlag_NoPropertiesButThisOne = 1L << 10,
        KDFlag_IgnoreWeakness = 1L << 11,
        IgnoreKnockWith_Uppercuts = 1L << 12,
        IgnoreKnockWith_Downcuts = 1L << 13,
        IgnoreMinimumFalling = 1L << 14,

        // how the move hits and is answered
        UpperCutHitResponse = 1L << 15,
        Ignore_CollisionMove_AffectsAttacker_Response = 1L << 16,
        IgnoreCollisionHitResponse = 1L << 17,
        UsesOnlyHandsAndFeetCollisionSpheres = 1L << 18,
        TwoHandedAttack = 1L << 19,
        MayBeBlockedInRun = 1L << 20,
        CanBeGrabbedAndThrown = 1L << 21,
        Immobile = 1L << 22,
        IsInvincible = 1L << 23,

        // kinds of attack
        GenericHit_1 = 1L << 24,
        GenericThrown_8 = 1L << 25,
        Kick1 = 1L << 26,
        Attack_Light_Good = 1L << 27,
        FALL_BACK = 1L << 28,
        Attached_PlayerGrapple = 1L << 29,
        Verge_SP_Dazed_Stars_knockUp = 1L << 30,
        Verge_SP_knockAway = 1L << 31,
        HG_LightPunch = 1L << 32,
        HG_Kick = 1L << 33,
        HG_HeavyPunch = 1L << 34,
        HG_SiefHeavyPunch = 1L << 35,
        HG_HeadButt = 1L << 36
    }

}
