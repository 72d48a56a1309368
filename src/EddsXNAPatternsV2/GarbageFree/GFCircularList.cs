namespace EddsXNAPatternsV2.GarbageFree
{
    /// <summary>
    /// Holds the last N values added: a new value overwrites the oldest once the list is full.
    /// </summary>
    public class GFCircularList
    {
        readonly float[] items;
        int next;
        int count;

        public GFCircularList(int capacity)
        {
            items = new float[capacity];
            Clear();
        }

        public void AddItem(float value)
        {
            items[next] = value;
            next = (next + 1) % items.Length;
            if (count < items.Length)
            {
                count++;
            }
        }

        /// <summary>
        /// The oldest value held, the far end of the history from the newest; 0 when empty.
        /// </summary>
        public float GetEndItem()
        {
            if (count == 0)
            {
                return 0.0f;
            }
            if (count < items.Length)
            {
                return items[0];
            }
            return items[next];
        }

        public void Clear()
        {
            next = 0;
            count = 0;
        }
    } // end class
}
