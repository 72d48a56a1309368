using System.Collections.Generic;

namespace EddsXNAPatternsV2.GarbageFree
{
    /// <summary>
    /// List of integers made with its capacity, so adding and clearing within it allocate nothing.
    /// </summary>
    public class GFIntegerList
    {
        readonly List<int> items;

        public GFIntegerList(int capacity)
        {
            items = new List<int>(capacity);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public int this[int index]
        {
            get { return items[index]; }
        }

        public void AddItem(int value)
        {
            items.Add(value);
        }

        public void Clear()
        {
            items.Clear();
        }
    } // end class
}
