using System.Collections.Generic;

namespace EddsXNAPatternsV2
{
    /// <summary>
    /// Linked list whose items are also found by an integer key (a character's reference number), so
    /// an item is removed by its key without a search of the list.
    /// </summary>
    public class MappedLinkedList<T>
    {
        readonly LinkedList<T> linkedList = new LinkedList<T>();
        readonly Dictionary<int, LinkedListNode<T>> nodesByKey = new Dictionary<int, LinkedListNode<T>>();

        public void AddItem(T item, int key)
        {
            nodesByKey[key] = linkedList.AddLast(item);
        }

        public void RemoveItem(int key)
        {
            LinkedListNode<T> node;
            if (nodesByKey.TryGetValue(key, out node))
            {
                linkedList.Remove(node);
                nodesByKey.Remove(key);
            }
        }
    } // end class
}
