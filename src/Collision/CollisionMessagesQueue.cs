using System.Collections.Generic;
using Microsoft.Xna.Framework;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.Collision
{
    // One message queue per character
    // The collision messages queue per character
    public class CollisionMessagesQueue
    {
        /// <summary>
        /// Set by any hit or throw added this frame and reset only when the queue is cleared.
        /// </summary>
        public bool HACK_hasBeenHit = false;
        private LinkedList<CollisionMessage> collisionMessages = new LinkedList<CollisionMessage>();

        // only allow 1 hitKF per frame (move ID, part ID) per attacker (world ID) to be added to the queue.
        // 1 should be added.
        private LastHits lastHits = new LastHits();
        
        public void RefreshCollisionMessagesQueue()
        {
            // Clearing lastHits too lets the same move hit again after a refresh; ClearQueue alone
            // keeps it blocked.
            ClearQueue();
            lastHits.Clear();
        }


        // Ref 2 - Only return what you take
        public void ClearQueue()
        {
            HACK_hasBeenHit = false;
            
            // clear out all old messages
            // return but don't use new.
            LinkedListNode<CollisionMessage> previous = null;
            LinkedListNode<CollisionMessage> node = collisionMessages.First;
            while (node != null)
            {
                // Kept so the node can be removed after the walk has already moved on to the next
                // one.
                previous = node;

                CollisionMessage.ReturnItemToDispenser(node.Value);

                // Next must be read before Remove, because removing a node cuts its link to the
                // rest of the list.
                node = node.Next;

                // The node is detached from the list before it goes back to the pool, so a reused
                // node can be added to a list again.
                collisionMessages.Remove(previous);
                CollisionMessage.ReturnLinkedListNodeToDispenser(previous); // Ref 2
            }
        }

        public void ClearLastHitsQueue()
        {
            lastHits.Clear();
        }

        #region Add Messages
        private void AddMessageToQueueAsLastItem(CollisionMessage cm)
        {
            LinkedListNode<CollisionMessage> newNode = CollisionMessage.GetClearedLinkedListNodeFromDispenser();
            newNode.Value = cm;
            collisionMessages.AddLast(newNode);
        }

        public bool AddMessageToQueue(int attacker_worldItemID, CharacterCollisionClipKeyframe hitKF, int individual_move_number, MiscMoveProperty override_MiscMoveProperty, Vector3 pos_or_dir, float hack_defenseModifier)
        {
            // only allow 1 hitKF per frame (move ID, part ID) per attacker (world ID) to be added to the queue.
            // 1 should be added.
            MoveIndentifier moveIdentifier = new MoveIndentifier(individual_move_number, attacker_worldItemID, hitKF.moveID, hitKF.movePartID);
            // Returns false and queues nothing when this hit is already recorded.
            if (!lastHits.IsHitAlreadyThereAndAddIfNot(moveIdentifier.moveInfoEncoded))
            {
                HACK_hasBeenHit = true;
                CollisionMessage cm = CollisionMessage.GetClearedItemFromDispenser(); cm.Initialise_HitMessage(attacker_worldItemID, hitKF, override_MiscMoveProperty, pos_or_dir, hack_defenseModifier);
                AddMessageToQueueAsLastItem(cm);
                return true;
            }
            return false;

            
        }

        // 1 CM cause the attacker to be notified that their attack has "connected" - so that we can linkup the "cancel windows"
        public void AddMessageToQueue_AttackConnecting(int individual_move_number, int your_worldItemID, int moveID)
        {
            CollisionMessage cm = CollisionMessage.GetClearedItemFromDispenser(); cm.Initialise_AttackConnecting(individual_move_number, your_worldItemID, moveID);
            AddMessageToQueueAsLastItem(cm);
        }

        /// <summary>
        /// Throws skip the lastHits check, so every call queues a message.
        /// </summary>
        public void AddMessageToQueue_BeingThrown(int attacker_worldItemID, int individual_move_number, MoveIDs move_Id, Vector3 direction, bool headbutt)
        {
            HACK_hasBeenHit = true;
            CollisionMessage cm = CollisionMessage.GetClearedItemFromDispenser(); cm.SetMoveAndAttackerID(individual_move_number, attacker_worldItemID, (int)move_Id, 0);
            // Fixed damage of 100 for every throw, whatever the move.
            cm.damageAmount = 100;
            cm.messageType = headbutt ? CollisionMessageTypeEnum.HeadbuttKnockDownThrowInitiation : CollisionMessageTypeEnum.ThrownInitiation;
            cm.miscProperty = MiscMoveProperty.KnockDown;

            cm.knockDirection = direction;

            AddMessageToQueueAsLastItem(cm);
        }
        #endregion Add Messages

        #region getters
        public int GetNumberOfMessagesOnQueue()
        {
            return collisionMessages.Count;
        }

        public LinkedList<CollisionMessage> GetQueue()
        {
            // The live list is returned; callers see later changes and must not hold it past
            // ClearQueue.
            return collisionMessages;
        }

        /// <summary>
        /// Check for hit confirm will return true if it finds an hit confirm message on the queue which relates
        /// to the move identified in moveIdentifierToCheckForHitConfirm.
        /// Does not remove item, just reports (does not return what we take).
        /// </summary>
        internal bool CheckFor_HitConfirm(MoveIndentifier moveIdentifierToCheckForHitConfirm)
        {
            foreach (CollisionMessage cm in collisionMessages)
            {  
                // Matches on the whole move identifier, so a connect from a different move number
                // does not count.
                if (CollisionMessageTypeEnum.AttackConnecting == cm.messageType && moveIdentifierToCheckForHitConfirm == cm.MoveIndentifierFull)
                {
                    return true;
                }
            }
            return false;
        }

        

        /// <summary>
        /// Checks whether in queue (CM with a hit-message containing a move with the MiscMoveProperty.KnockDown)
        /// </summary>
        internal bool CheckFor_KnockDownMessageInQueue()
        {
            foreach (CollisionMessage cm in collisionMessages)
            {
                // Only hit messages are checked; throw messages also carry KnockDown but do not
                // count here.
                if (CollisionMessageTypeEnum.Hit == cm.messageType
                    && EnumHelper.IsFlagSet(cm.miscProperty, MiscMoveProperty.KnockDown))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
