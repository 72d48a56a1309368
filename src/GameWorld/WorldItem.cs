using SkinningSample.Collision;

namespace SkinningSample.GameWorld
{
    public class WorldItem
    {
        //used to search for when comparing a movelist, or comparing for events, or searching for possible attack parents, etc.
        public int referenceNumber;                 // defaults at 0, and can be a sequential number each time an item has been created
        public WorldItemType type;                  // defaults at NotDefinedYet
        public CollisionObject collisionObject;     // all stored in list. Hold a field to the derivative "sub - class" object it corresponds to

        public WorldItem()
        {
            referenceNumber = 0;
            type = WorldItemType.NotDefinedYet;
            collisionObject = null;
        }

        public WorldItem(int refNumber)
        {
            referenceNumber = refNumber;
            type = WorldItemType.NotDefinedYet;
            collisionObject = null;
        }

        /// <summary>
        /// obj must be non-null; the back-link hands this item to the collision object.
        /// </summary>
        public void SetCollisionObject(CollisionObject obj)
        {
            collisionObject = obj;
            collisionObject.HookUpParentWorldItem(this);
        }
    }
}
