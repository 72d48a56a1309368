namespace SkinningSample
{
    /// <summary>
    /// Explained in the notes above each.
    /// </summary>
    public enum FrameTimelineLoopType
    {
        /// <summary>
        /// Plays through forever.
        /// </summary>
        Loop,
        /// <summary>
        /// Stops and will return to the beginning.
        /// </summary>
        PauseAtEnds,
        /// <summary>
        /// Pauses at end +1 to allow this
        /// to be set as a trigger for the opposite direction. (You will have to
        /// use a value that is seen as in range then, and we have a function
        /// to do that)
        /// </summary>
        PauseAtOneStepPastTheEnd
    }
}
