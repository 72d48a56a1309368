namespace SkinningSample
{
    public enum AnimLoopType
    {
        Loop,
        PingPong,
        /// <summary>
        /// When it gets to a side it simply stops.
        /// </summary>
        StopAtEnds
    }
}
