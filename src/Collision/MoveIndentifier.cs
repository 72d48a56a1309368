/*
 * Packs four 16-bit identifiers into one 64-bit key by overlapping them in memory, so a move part
 * can be compared, hashed and stored as a single Int64. Constructors either take an encoded value
 * directly or narrow four Int32 values through Set, and equality and hashing look only at the
 * combined value.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;

namespace SkinningSample.Collision
{
    /// <summary>
    /// Identifies each unique PerInstanceCollisionInfo (make up of attacker and move) and each hits historie.  
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    public struct MoveIndentifier
    {
        /// <summary>
        /// Shares its eight bytes with the four Int16 fields, so writing any field changes this
        /// value and the other way round; which bits hold which field depends on the platform's
        /// byte order.
        /// </summary>
        [FieldOffset(0)]
        public Int64 moveInfoEncoded;
        [FieldOffset(0)]
        public Int16 IndividualMoveNumber;
        [FieldOffset(2)]
        public Int16 WorldID;
        [FieldOffset(4)]
        public Int16 MoveID;
        [FieldOffset(6)]
        public Int16 MovePartID;

        #region constructors and final set
        public MoveIndentifier(Int64 v)
            : this()
        {
            moveInfoEncoded = v;
        }

        public MoveIndentifier(Int32 individual_move_number, Int32 world_item_ID, Int32 move_ID, Int32 move_part_ID)
            : this()
        {
            Set(individual_move_number, world_item_ID, move_ID, move_part_ID);
        }
        /// <summary>
        /// The move part is always 0 here, so identifiers built from a clip never tell parts apart.
        /// </summary>
        public MoveIndentifier(Int32 individual_move_number, Int32 world_item_ID, CharacterCollisionClip collision_clip)
            : this()
        {
            Set(individual_move_number, world_item_ID, (int)collision_clip.Move_ID, 0);
        }

        #endregion

        #region operators and HashCode
        public static Boolean operator ==(MoveIndentifier a, MoveIndentifier b)
        {
            return (a.moveInfoEncoded == b.moveInfoEncoded);
        }
        public static Boolean operator !=(MoveIndentifier a, MoveIndentifier b)
        {
            return (a.moveInfoEncoded != b.moveInfoEncoded);
        }
        public override int GetHashCode()
        {
            return moveInfoEncoded.GetHashCode();
        }
        /// <summary>
        /// Unboxes and compares the packed values, so two identifiers match only when all four
        /// fields match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (!(obj is MoveIndentifier))
                return false;

            MoveIndentifier other = (MoveIndentifier)obj;
            return this == other;
        }
        #endregion

        /// <summary>
        /// Each Int32 is cut down to Int16; in the default unchecked context a value outside
        /// -32768..32767 keeps only its low 16 bits, so 70000 becomes 4464.
        /// </summary>
        internal void Set(Int32 individual_move_number, Int32 world_item_ID, Int32 move_ID, Int32 move_part_ID)
        {
            IndividualMoveNumber = (Int16)individual_move_number;
            WorldID = (Int16)world_item_ID;
            MoveID = (Int16)move_ID;
            MovePartID = (Int16)move_part_ID;
        }

        /// <summary>
        /// Builds a temporary identifier only to read back its packed value.
        /// </summary>
        public static Int64 EncodeAttackerIDMoveIDHitID(Int32 individual_move_number, Int32 world_item_ID, Int32 move_ID, Int32 move_part_ID)
        {
            MoveIndentifier val = new MoveIndentifier(individual_move_number, world_item_ID, move_ID, move_part_ID);
            return val.moveInfoEncoded;
        }
    }
}
