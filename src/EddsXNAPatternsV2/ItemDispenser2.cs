using System.Collections.Generic;

namespace EddsXNAPatternsV2
{
    /// <summary>
    /// Static pool of ready-made items, one pool per T, so that play does not allocate. Callers never
    /// check ReservesLeft before DispenseItem: an empty pool makes a new item with the creator, and
    /// that item joins the pool when it is returned.
    /// </summary>
    public static class ItemDispenser2<T>
    {
        public delegate T CreateInstanceOfItem();

        static CreateInstanceOfItem creator;
        static readonly Stack<T> reserves = new Stack<T>();

        public static int ReservesLeft
        {
            get { return reserves.Count; }
        }

        /// <summary>
        /// Makes count items with the creator. A second call keeps what the pool holds and adds
        /// count more; its creator is then used for any later shortfall.
        /// </summary>
        public static void InitiliseItemDispenser(CreateInstanceOfItem createInstance, int count)
        {
            creator = createInstance;
            reserves.EnsureCapacity(reserves.Count + count);
            for (int i = 0; i < count; i++)
            {
                reserves.Push(createInstance());
            }
        }

        public static T DispenseItem()
        {
            if (reserves.Count == 0)
            {
                return creator();
            }
            return reserves.Pop();
        }

        public static void ReturnItem(T item)
        {
            reserves.Push(item);
        }
    } // end class
}
