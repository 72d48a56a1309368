using System.Collections.Generic;

namespace EddsXNAPatternsV2
{
    /// <summary>
    /// Garbage-free linked list: removed nodes are kept and reused by AddLast, so a list that stays
    /// within its capacity allocates nothing during play.
    /// </summary>
    public class GFLinkedList<T>
    {
        public LinkedList<T> linkedList = new LinkedList<T>();
        readonly Stack<LinkedListNode<T>> spareNodes;

        public GFLinkedList()
            : this(0)
        {
        }

        public GFLinkedList(int capacity)
        {
            spareNodes = new Stack<LinkedListNode<T>>(capacity);
            for (int i = 0; i < capacity; i++)
            {
                spareNodes.Push(new LinkedListNode<T>(default(T)));
            }
        }

        public int Count
        {
            get { return linkedList.Count; }
        }

        public LinkedListNode<T> First
        {
            get { return linkedList.First; }
        }

        public void AddLast(T item)
        {
            if (spareNodes.Count == 0)
            {
                linkedList.AddLast(item);
                return;
            }
            LinkedListNode<T> node = spareNodes.Pop();
            node.Value = item;
            linkedList.AddLast(node);
        }

        /// <summary>
        /// Unlinks the node and keeps it for reuse; its value is cleared, so read Next and Value first.
        /// </summary>
        public void Remove(LinkedListNode<T> node)
        {
            linkedList.Remove(node);
            node.Value = default(T);
            spareNodes.Push(node);
        }

        /// <summary>
        /// Takes the first item out of the list and keeps its node; false when the list is empty.
        /// </summary>
        public bool TryGetFirstThenReturnLinkedListNode(ref T item)
        {
            LinkedListNode<T> first = linkedList.First;
            if (first == null)
            {
                return false;
            }
            item = first.Value;
            Remove(first);
            return true;
        }
    } // end class
}
