/*
 * A small command record, an ID plus two ints and two floats, that is recycled rather than
 * allocated, through two static ItemDispenser2 pools: one of messages and one of LinkedListNode
 * wrappers used to queue them. The static constructor registers a factory and a capacity of 100
 * with each pool, and it runs before any member of the class is first used, so both pools exist
 * before the first dispense. Callers take a cleared item, fill it with an Initialise overload and
 * hand it back through the matching Return method.
 */
using System.Collections.Generic;
using EddsXNAPatternsV2;

namespace SkinningSample
{
    public class CharacterMessage
    {
        public int messageID;
        public int integerData1;
        public int integerData2;
        public float floatData1;
        public float floatData2;

        /// <summary>
        /// Casts the stored int back without checking that it is a defined AICharacterCommands
        /// value.
        /// </summary>
        public AICharacterCommands MessageIDasAICharacterCommands { get { return (AICharacterCommands)messageID; } }




        // === ITEM DISPENSERS =========================================================================
        static CharacterMessage()
        {
            int capacity = 100;
            // Each pool is given a factory delegate for making new instances.
            ItemDispenser2<CharacterMessage>.InitiliseItemDispenser(CreateNewInstance, capacity);
            ItemDispenser2<LinkedListNode<CharacterMessage>>.InitiliseItemDispenser(CreateNewLinkedListNodeInstance, capacity);
        }

        static CharacterMessage CreateNewInstance()
        {
            return new CharacterMessage();
        }

        static CharacterMessage GetItemFromDispenser()
        {
            return ItemDispenser2<CharacterMessage>.DispenseItem();
        }

        public static void ReturnItemToDispenser(CharacterMessage particle)
        {
            // A null argument is ignored, so callers may pass an unset reference.
            if (particle == null)
                return;

            ItemDispenser2<CharacterMessage>.ReturnItem(particle);
        }

        public void ReturnOurselvesToThe_Dispenser() // does the concrete class know which dispenser it was brought out of?
        {
            // After this call the instance belongs to the pool again and should not be read or
            // kept.
            ReturnItemToDispenser(this);
        }

        static public int NumberFreeInDispenser()
        {
            return ItemDispenser2<CharacterMessage>.ReservesLeft;
        }

        public static CharacterMessage GetClearedItemFromDispenser()
        {
            CharacterMessage item;
            item = GetItemFromDispenser();
            // A pooled item can still hold data from its last use, so all five fields are zeroed
            // before it is handed out.
            item.Clear();
            return item;
        }

        static LinkedListNode<CharacterMessage> CreateNewLinkedListNodeInstance()
        {
            // Nodes start with a null Value and no owning list; a message is attached when one is
            // queued.
            return new LinkedListNode<CharacterMessage>(null);
        }

        static LinkedListNode<CharacterMessage> GetLinkedListNodeFromDispenser()
        {
            return ItemDispenser2<LinkedListNode<CharacterMessage>>.DispenseItem();
        }

        public static void ReturnLinkedListNodeToDispenser(LinkedListNode<CharacterMessage> particle)
        {
            if (particle == null)
                return;
            // Value is cleared so that a pooled node holds no reference to a message.
            particle.Value = null;
            ItemDispenser2<LinkedListNode<CharacterMessage>>.ReturnItem(particle);
        }

        static public int NumberLinkedListNodeFreeInDispenser()
        {
            return ItemDispenser2<LinkedListNode<CharacterMessage>>.ReservesLeft;
        }

        public static LinkedListNode<CharacterMessage> GetClearedLinkedListNodeFromDispenser()
        {
            LinkedListNode<CharacterMessage> item;
            item = GetLinkedListNodeFromDispenser();
            item.Value = null;
            return item;
        }
        // ===============================================================================================



        public CharacterMessage()
        {
            // New instances start zeroed, matching items taken cleared from the pool.
            Clear();
        }

        public void Clear()
        {
            messageID = 0;
            integerData1 = 0;
            integerData2 = 0; floatData1 =
            0.0f; floatData2 = 0.0f;
        }

        public void Initialise(int message, int iData1, float fData1)
        {
            // Clearing first means integerData2 and floatData2 end as 0 rather than keeping old
            // values.
            Clear();
            messageID = message;
            integerData1 = iData1;
            floatData1 = fData1;
        }

        public void InitialiseAsAICharacterCommands(AICharacterCommands message, int iData1, float fData1)
        {
            Clear();
            messageID = (int)message;
            integerData1 = iData1;
            floatData1 = fData1;
        }

        public void InitialiseAsAICharacterCommands(AICharacterCommands message, int iData1, int iData2, float fData1, float fData2)
        {
            Clear();
            messageID = (int)message;
            integerData1 = iData1;
            integerData2 = iData2;
            floatData1 = fData1;
            floatData2 = fData2;
        }
    }
}
