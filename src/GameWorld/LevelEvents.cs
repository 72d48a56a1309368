/*
 * Bookkeeping records for level spawning. GameLevelEvent tracks whether a level entry has been
 * used and whether its character is alive, which tells never-spawned, alive and already-dead
 * entries apart. ChainedSpawnRecord describes a character to spawn when another with a given
 * reference ID dies, placed either at an explicit world position or relative to a screen edge.
 * Records are drawn from, and returned to, a shared pooled dispenser, since the constructor is
 * private.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;

using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.GameWorld
{
    class GameLevelEvent
    {
        private bool IsInUse;
        public bool IsAlive;
        public GameLevelEventSpecialProperty SpecialPropertyFlags;

        /// <summary>
        /// True only for an entry that was initialised and whose character has not died.
        /// </summary>
        public bool IsActiveAndAlive { get { return (this.IsInUse == true && this.IsAlive == true); } }

        public GameLevelEvent()
        {
            this.Clear();
        }

        /// <summary>
        /// Puts the entry back to unused, so both HasAlreadyLived and IsActiveAndAlive are false
        /// afterwards.
        /// </summary>
        public void Clear()
        {
            this.IsInUse = false;
            this.IsAlive = false;
            this.SpecialPropertyFlags = GameLevelEventSpecialProperty.NoFlagsSet;
        }

        public void Initialise(bool isAlive, GameLevelEventSpecialProperty specialPropertyFlags)
        {
            this.IsInUse = true;
            this.IsAlive = isAlive;
            this.SpecialPropertyFlags = specialPropertyFlags;
        }

        /// <summary>
        /// Marks the entry as used even if it was never initialised, so HasAlreadyLived becomes
        /// true. The special property flags are left as they are.
        /// </summary>
        internal void SetStateCharacterDied()
        {
            this.IsInUse = true;
            this.IsAlive = false;
        }

        /// <summary>
        /// True for any entry that is in use but not alive. That covers one set by
        /// SetStateCharacterDied and one initialised with isAlive false.
        /// </summary>
        internal bool HasAlreadyLived()
        {
            if (this.IsInUse == true && this.IsAlive == false)
            {
                return true;
            }

            return false;
        }

    }

    class ChainedSpawnRecord
    {
        public int spawnOnDeathOfReferenceID; //reference
        public CharacterNames newCharacterName;
        public int newCharacterReferenceID; //reference
        public GameLevelEventSpecialProperty levelEventSpecialProperty;
        public bool useSpawnPositionInsteadOfScreenRelativePosition;
        public Vector3 spawnPosition;
        public SideSpawnedFrom appearsFromThisSide;
        public float amount_left_or_right;
        public float playarea_depth_0_1;
        public PickupItemType itemCarrying;
        public WorldCharacterSpecialProperty characterSpecialProperty;
        

        /// <summary>
        /// Dispensed items may be reused ones, so the record is cleared before it is handed out.
        /// </summary>
        public static ChainedSpawnRecord GetNewInstance()
        {
            ChainedSpawnRecord p = ItemDispenser2<ChainedSpawnRecord>.DispenseItem();

            p.Clear();

            return p;
        }

        /// <summary>
        /// Hands the record back to the pool, where it may be dispensed again. A reference kept
        /// after this can later see another spawn's values.
        /// </summary>
        public void ReturnToDispenser()
        {
            ItemDispenser2<ChainedSpawnRecord>.ReturnItem(this);
        }

        public static int NumberFreeInDispenser()
        {
            return ItemDispenser2<ChainedSpawnRecord>.ReservesLeft;
        }

        /// <summary>
        /// Runs once before the type is first used. It sets up the dispenser with the private
        /// factory below and a size argument of 50; NumberFreeInDispenser reports the dispenser's
        /// ReservesLeft.
        /// </summary>
        static ChainedSpawnRecord()
        {
            ItemDispenser2<ChainedSpawnRecord>.InitiliseItemDispenser(ChainedSpawnRecord.GetNewInstanceForItemDispenser, 50);
        }

        private static ChainedSpawnRecord GetNewInstanceForItemDispenser()
        {
            return new ChainedSpawnRecord();
        }

        /// <summary>
        /// Private, so instances come only through the dispenser factory.
        /// </summary>
        private ChainedSpawnRecord()
        {
            this.Clear();
        }

        public void Clear()
        {
            this.spawnOnDeathOfReferenceID = 0;
            this.newCharacterName = CharacterNames.NotSet;
            this.newCharacterReferenceID = 0;
            this.levelEventSpecialProperty = GameLevelEventSpecialProperty.NoFlagsSet;
            // A cleared record defaults to the explicit-position form.
            this.useSpawnPositionInsteadOfScreenRelativePosition = true;
            this.spawnPosition = new Vector3();
            this.appearsFromThisSide = SideSpawnedFrom.Left;
            this.amount_left_or_right = 0;
            this.playarea_depth_0_1 = 0;
            this.itemCarrying = PickupItemType.NotSet;
            this.characterSpecialProperty = WorldCharacterSpecialProperty.NotSet;
        }

        /// <summary>
        /// Make sure to reset it, since we are reusing it!
        /// </summary>
        public void Initialise(int onDeathOfCharacterID, CharacterNames newCharacter, int newCharacterID, GameLevelEventSpecialProperty levelSpecialProperty, Vector3 spawnPos, PickupItemType carrying, WorldCharacterSpecialProperty characterProperty)
        {
            // Clears first, so the screen-edge fields not set here go back to their defaults
            // instead of keeping a previous spawn's values.
            this.Clear();

            this.spawnOnDeathOfReferenceID = onDeathOfCharacterID;
            this.newCharacterName = newCharacter;
            this.newCharacterReferenceID = newCharacterID;
            this.levelEventSpecialProperty = levelSpecialProperty;
            this.useSpawnPositionInsteadOfScreenRelativePosition = true;
            this.spawnPosition = spawnPos;
            this.itemCarrying = carrying;
            this.characterSpecialProperty = characterProperty;
        }

        /// <summary>
        /// Make sure to reset it, since we are reusing it!
        /// </summary>
        public void Initialise(int onDeathOfCharacterID, CharacterNames newCharacter, int newCharacterID, GameLevelEventSpecialProperty levelSpecialProperty, SideSpawnedFrom side, float amount_past_the_edge, float depth_0_1, PickupItemType carrying, WorldCharacterSpecialProperty characterProperty)
        {
            // Screen-edge form: the side, the distance past the edge and the 0 to 1 play area
            // depth are stored, and the explicit-position flag is turned off. spawnPosition stays
            // the zero vector from Clear.
            this.Clear();

            this.spawnOnDeathOfReferenceID = onDeathOfCharacterID;
            this.newCharacterName = newCharacter;
            this.newCharacterReferenceID = newCharacterID;
            this.levelEventSpecialProperty = levelSpecialProperty;
            this.useSpawnPositionInsteadOfScreenRelativePosition = false;
            this.appearsFromThisSide = side;
            this.amount_left_or_right = amount_past_the_edge;
            this.playarea_depth_0_1 = depth_0_1;
            this.itemCarrying = carrying;
            this.characterSpecialProperty = characterProperty;

        }

        

    }
}
