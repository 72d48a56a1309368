namespace SkinningSample.GameWorld
{
    public enum WorldItemType
    {
        /// <summary>
        /// Not defined yet, like if it is inert.
        /// </summary>
        NotDefinedYet,
        Character


    }
}
