/*
 * Tracks one world character's life gauge and the pickup item it carries. A constructor or an
 * initialiser sets the full size and fills the gauge. TakeEnergy lowers the gauge, clamps it at
 * zero and tells the parent character once when it empties. Replenishment raises it only for a
 * living character and never above the full size. A carried item of NotSet means nothing is
 * carried. The replenishment table gives energy only for Chicken.
 */
using Microsoft.Xna.Framework;

using SkinningSample.GlobalIdentifiers;
using SkinningSample.GameWorld;

using SkinningSample.Collision;


namespace SkinningSample.EnergyAndPickups
{
    // Energy and Pickups

    // How much life does it have left. 
    // 


    // and everything to do with pickups :)
    public class EnergyPickupsAndStatus 
    {
        #region Variables
        #region Pointers
        /// <summary>
        /// Receives the death notification from TakeEnergy. The parameterless constructor leaves it
        /// null, so it must be set through the three-argument constructor or
        /// InitialiseEnergyPickupsAndStatus before a hit can empty the gauge.
        /// </summary>
        WorldCharacter parentWorldCharacter;
        #endregion Pointers
        int full_LifeGauge;
        int current_LifeGauge;

        PickupItemType itemCarrying;

        #endregion Variables

        #region Constructors
        public EnergyPickupsAndStatus()
        {
            parentWorldCharacter = null;
            full_LifeGauge = 0;
            current_LifeGauge = 0;
            itemCarrying = PickupItemType.NotSet;
        }

        public EnergyPickupsAndStatus(WorldCharacter parent_world_character, PickupItemType item_pickup_type, int lifeGauageSize)
        {
            parentWorldCharacter = parent_world_character;
            full_LifeGauge = lifeGauageSize;
            current_LifeGauge = lifeGauageSize;
            itemCarrying = item_pickup_type;
        }


        /// <summary>
        /// Re-initialises a reused object with the same effect as the three-argument constructor,
        /// including a full gauge.
        /// </summary>
        public void InitialiseEnergyPickupsAndStatus(WorldCharacter parent_world_character, PickupItemType item_pickup_type, int lifeGauageSize)
        {
            parentWorldCharacter = parent_world_character;
            full_LifeGauge = lifeGauageSize;
            current_LifeGauge = lifeGauageSize;
            itemCarrying = item_pickup_type;
        }

        /// <summary>
        /// Changes only the gauge size and refills it; the parent and the carried item are left as
        /// they were.
        /// </summary>
        public void InitialiseEnergyLevel(int max)
        {
            full_LifeGauge = max;
            current_LifeGauge = max;
        }

        #endregion


        #region Updates

        #endregion Update







        #region EnergyBar
        public bool IsDead()
        {
            // Zero counts as dead, so IsDead and IsAlive always return opposite results.
            if (current_LifeGauge <= 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        public bool IsAlive()
        {
            if (current_LifeGauge > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }


        public int TakeEnergy(int amount)
        {
            // Only a living character loses energy. A hit on a dead one returns 0 unchanged, and
            // the death message fires once, on the hit that crosses zero. Example: with 30 left,
            // an amount of 50 gives -20, which is clamped to 0, and then the parent is told.
            if (IsAlive())
            {
                current_LifeGauge -= amount;
                if (current_LifeGauge <= 0)
                {
                    current_LifeGauge = 0;
                    parentWorldCharacter.EnergyMessage_HaveJustDied();
                }
            }
            return current_LifeGauge;
        }


        public float GetEnergyLevel_ZeroToOne()
        {


            // Float division: 250 of 1000 gives 0.25. A zero full gauge gives NaN for 0/0 instead
            // of throwing.
            float asPercentage = (float)((float)current_LifeGauge / full_LifeGauge);


            return asPercentage;

        }
        public int GetEnergyLevel()
        {
            return current_LifeGauge;
        }

        public int Energy_GetFullLifeGaugeAmount() 
        {
            return full_LifeGauge;
        }



        internal void Energy_ReplenishEnergy(PickupItemType pickupType)
        {
            // Dead characters are not healed. Example: 600 of 1000 plus a Chicken's 1000 reaches
            // 1600 and is clamped to 1000. Any other pickup type adds 0.
            if (IsAlive() == true)
            { 
                int replen_amount = EnergyReplenishmentAmount(pickupType);
                current_LifeGauge += replen_amount;
                if (current_LifeGauge >= full_LifeGauge) 
                {
                    current_LifeGauge = full_LifeGauge;
                }
            }
        }




        internal void Energy_SetEnergyToJustAboveDead()
        {
            
                // Forces the gauge to 1 whatever its value. This also makes a dead character count
                // as alive again, with no message to the parent.
                current_LifeGauge = 1;
            
        }

        #endregion EnergyBar



        #region ItemCarrying


        public bool IsCarryingPickupItem()
        {
            if (itemCarrying != PickupItemType.NotSet)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        public PickupItemType GetPickupCarried_GameLevelID()
        {
            return itemCarrying;
        }




        public void RemoveCarriedItem()
        {
            itemCarrying = PickupItemType.NotSet;
        }




        static int EnergyReplenishmentAmount(PickupItemType pickupType) 
        {
            // Types without a case keep 0, so a new healing pickup needs its own case here.
            int replen_amount = 0;


            switch (pickupType) 
            {
                case PickupItemType.Chicken:
                    {
                        replen_amount = 1000;
                        break;
                    }

            }

            return replen_amount;
        }

        #endregion ItemCarrying

    }
}
