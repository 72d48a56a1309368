/*
 * Keeps CharacterMessage items in arrival order in a LinkedList whose messages and nodes both come
 * from the CharacterMessage pools. Adding takes a cleared message and a cleared node and appends
 * them at the tail; ClearQueue empties the list and hands both back. GetQueue exposes the live
 * list, so anything removed through it is not returned to the pools by this class.
 */
using System.Collections.Generic;

namespace SkinningSample
{
    public class CharacterMessageQueue
    {
        LinkedList<CharacterMessage> characterMessages;

		public int Count {
            get { return characterMessages.Count; }
        }

        public CharacterMessageQueue()
        {
            characterMessages = new LinkedList<CharacterMessage>();
        }


        public void ClearQueue()
        {
            LinkedListNode<CharacterMessage> prev = null;
            LinkedListNode<CharacterMessage> linkedListWrapper = characterMessages.First;
            while (linkedListWrapper != null)
            {
                prev = linkedListWrapper;
                CharacterMessage.ReturnItemToDispenser(linkedListWrapper.Value);
                // Next is read before Remove, because Remove detaches the node and its Next
                // becomes null.
                linkedListWrapper = linkedListWrapper.Next;
                characterMessages.Remove(prev);
                // The node is returned only after it has left the list; LinkedList.AddLast throws
                // if it is handed a node that still belongs to a list.
                CharacterMessage.ReturnLinkedListNodeToDispenser(prev);
            }
        }

        public void AddMessageToQueue(AICharacterCommands message, float fData1)
        {
            CharacterMessage cm = CharacterMessage.GetClearedItemFromDispenser();
            // integerData1 is passed as 0; this overload carries only a float.
            cm.InitialiseAsAICharacterCommands(message, 0, fData1);
            AddMessageToQueueAsLastItem(cm);
        }

        public void AddMessageToQueue(AICharacterCommands message, float fData1, float fData2)
        {
            CharacterMessage cm = CharacterMessage.GetClearedItemFromDispenser();
            cm.InitialiseAsAICharacterCommands(message, 0, 0, fData1, fData2);
            AddMessageToQueueAsLastItem(cm);
        }

        void AddMessageToQueueAsLastItem(CharacterMessage cm)
        {
            LinkedListNode<CharacterMessage> cm_LL = CharacterMessage.GetClearedLinkedListNodeFromDispenser();
            cm_LL.Value = cm;
            characterMessages.AddLast(cm_LL);
        }

        public int GetNumberOfMessagesOnQueue()
        {
            return characterMessages.Count;
        }

        public LinkedList<CharacterMessage> GetQueue()
        {
            return characterMessages;
        }

    }
}
