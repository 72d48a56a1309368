using System.Collections.Generic;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.Collision
{
    //
    // used by the CollisionDispatcher & PerCharacterCollision to send and store collision messages
    public class CollisionMessage
    {
        /// <summary>
        /// Replaced with a fresh instance on every Clear, so a message never keeps the identifier
        /// of its previous use.
        /// </summary>
        private MoveIndentifier moveIdentifier = new MoveIndentifier();
        public Vector3 knockDirection;
        public bool knockDown;
        public float knockAmount;
        public int movePriority;
        public int stunAmount;
        public int damageAmount;
        public MiscMoveProperty miscProperty;
        public CollisionMessageTypeEnum messageType;
        public Vector3 misc_pos_or_dir;

        #region Plymorphic dispenser trick
        // one per item
        static CollisionMessage()
        {
            // Size handed to both pools when the type is first touched, so messages and their list
            // nodes are set up together.
            const int initialSize = 100;
            ItemDispenser2<CollisionMessage>.InitiliseItemDispenser(CreateNewInstance, initialSize);
            ItemDispenser2<LinkedListNode<CollisionMessage>>.InitiliseItemDispenser(CreateNewLinkedListNodeInstance, initialSize);
        }

        private static CollisionMessage CreateNewInstance()
        {
            CollisionMessage desiredItem = new CollisionMessage();
            return desiredItem;
        }

        private static CollisionMessage GetItemFromDispenser()
        {
            CollisionMessage theItem = ItemDispenser2<CollisionMessage>.DispenseItem();
            return theItem;
        }

        public static void ReturnItemToDispenser(CollisionMessage particle)
        {
            // Null is ignored, so callers may pass an empty slot without checking.
            if (particle == null) return;
            ItemDispenser2<CollisionMessage>.ReturnItem(particle);
        }

        // the next 2 functions allow simple passing of "this" <- in order to return an instance - so you don't need to worry about the static ItemDispenser
        public void ReturnOurselvesToThe_Dispenser()
        {
            ReturnItemToDispenser(this);
        }

        // to determine level of pre-allocation
        public static int NumberFreeInDispenser()
        {
            return ItemDispenser2<CollisionMessage>.ReservesLeft;
        }

        // used as dispenser now to reuse the nodes too.
        // usefull if the item count the Dispenser class is keeping track too is a count of how many have been allocated.
        public static CollisionMessage GetClearedItemFromDispenser()
        {
            // Pooled items carry the fields of their last use; clearing here gives every caller
            // zeroed fields.
            CollisionMessage theItem = GetItemFromDispenser();
            theItem.Clear();
            return theItem;
        }

        
        #region Dispensing LinkedList nodes

        private static LinkedListNode<CollisionMessage> CreateNewLinkedListNodeInstance()
        {
#pragma warning disable 0618
            // Node is created with no value; the value is filled in when it is dispensed and
            // cleared again on return.
            return new LinkedListNode<CollisionMessage>(null);
#pragma warning restore 0618
        }

        private static LinkedListNode<CollisionMessage> GetLinkedListNodeFromDispenser()
        {
            LinkedListNode<CollisionMessage> theItem = ItemDispenser2<LinkedListNode<CollisionMessage>>.DispenseItem();

            return theItem;
        }

        public static void ReturnLinkedListNodeToDispenser(LinkedListNode<CollisionMessage> particle)
        {
            if (particle == null) return;
            // Clearing the value stops a pooled node from keeping a returned message reachable.
            particle.Value = null; // don't hog object
            ItemDispenser2<LinkedListNode<CollisionMessage>>.ReturnItem(particle);
        }

        // to determine level of pre-allocation
        public static int NumberLinkedListNodeFreeInDispenser()
        {
            return ItemDispenser2<LinkedListNode<CollisionMessage>>.ReservesLeft;
        }

        // used as dispenser now to reuse the nodes too.
        // usefull if the item count the Dispenser class is keeping track too is a count of how many have been allocated.
        public static LinkedListNode<CollisionMessage> GetClearedLinkedListNodeFromDispenser()
        {
            LinkedListNode<CollisionMessage> theItem = GetLinkedListNodeFromDispenser();
            theItem.Value = null; // don't hog object
            return theItem;
        }
        #endregion
        #endregion Plymorphic dispenser trick



        #region Accessor properties
        public int IndividualMoveNumber
        {
            get { return moveIdentifier.IndividualMoveNumber; }
        }

        public int AttackerID
        {
            get { return moveIdentifier.WorldID; }
        }

        public int MoveID
        {
            get { return moveIdentifier.MoveID; }
        }

        public int MovePartID
        {
            get { return moveIdentifier.MovePartID; }
        }

        public MoveIndentifier MoveIndentifierFull
        {
            get { return moveIdentifier; }
        }
        
        #endregion



        // used by the CollisionDispatcher to send messages
        public CollisionMessage()
        {
            Clear();
        }

        // Ref 1 - Avoid new where possible
        // to remove the use of new, using the class like this (using an existing object, instead of a new function) raises the efficiency by 1-2%
        private void Clear()
        {
            knockDirection = Vector3.Zero;
            knockAmount = 0f;
            knockDown = false;
            movePriority = 0;
            stunAmount = 0;
            damageAmount = 0;
            miscProperty = MiscMoveProperty.None;
            messageType = CollisionMessageTypeEnum.NotSet;
            misc_pos_or_dir = Vector3.Zero;
            moveIdentifier = new MoveIndentifier();
        }

        #region Initialise messages
        // used by PerCharacterCollisionMessagesHandler to send messages to the dispatcher
        public void Initialise_HitMessage(int worldItemID, CharacterCollisionClipKeyframe hitKF, MiscMoveProperty override_MiscMoveProperty, Vector3 pos_or_dir, float hack_defenseModifier)
        {
            // Cleared first so no field from an earlier hit survives into this one.
            Clear();

            // Hit messages always store zero as the individual move number; only the attacker,
            // move and part come from the keyframe.
            moveIdentifier.Set(0, worldItemID, hitKF.moveID, hitKF.movePartID);
            
            knockDirection = hitKF.knockDirection;
            knockDown = hitKF.knockDown;
            knockAmount = hitKF.knockAmount;
            movePriority = hitKF.movePriority;
            stunAmount = hitKF.stunAmount;
            // Damage is scaled and then truncated, e.g. 25 damage with a modifier of 0.5 gives 12.
            damageAmount = (int)(hitKF.damageAmount * hack_defenseModifier);
            messageType = CollisionMessageTypeEnum.Hit;
            
            misc_pos_or_dir = pos_or_dir;
            miscProperty = hitKF.GetMiscMoveProperty();
            // A caller's property replaces the keyframe's when it forces that (MakeSureWeOveride, or
            // KnockDown, which implies it); otherwise it is added to the keyframe's.
            if ((override_MiscMoveProperty & (MiscMoveProperty.MakeSureWeOveride | MiscMoveProperty.KnockDown)) != 0)
            {
                miscProperty = override_MiscMoveProperty;
            }
            else
            {
                miscProperty |= override_MiscMoveProperty;
            }
        }

        public void Initialise_AttackConnecting(int individual_move_number, int worldItemID, int moveID)
        {
            Clear();
            // Part ID is always zero for connect messages, so hit confirm matches only on move
            // number, attacker and move.
            moveIdentifier.Set(individual_move_number, worldItemID, moveID, 0);
            messageType = CollisionMessageTypeEnum.AttackConnecting;
        }
        #endregion


        public void SetMoveAndAttackerID(int individual_move_number, int world_item_ID, int move_ID, int move_part_ID)
        {
            moveIdentifier.Set(individual_move_number, world_item_ID, move_ID, move_part_ID);
        }

        
    }
}
