namespace EddsXNAPatternsV2
{
    /// <summary>
    /// Counts frames from 0 up to a length. The update that reaches the length leaves it at the
    /// end (IsAtEnd) and still counting; the next update stops it.
    /// </summary>
    public class CounterStopAtEnd
    {
        int length;
        int frame;
        bool isCounting;

        public bool IsCounting { get { return isCounting; } }
        public bool IsAtEnd { get { return frame >= length; } }
        /// <summary>
        /// 0 at the beginning to 1 at the end.
        /// </summary>
        public float Position { get { return (float)frame / length; } }

        public CounterStopAtEnd(int frames)
        {
            Initialise(frames);
        }

        /// <summary>
        /// Sets a new length and goes back to the beginning, not counting.
        /// </summary>
        public void Initialise(int frames)
        {
            length = frames;
            Reset();
        }

        public void Reset()
        {
            frame = 0;
            isCounting = false;
        }

        public void Start()
        {
            isCounting = true;
        }

        public void Update()
        {
            if (!isCounting)
            {
                return;
            }
            if (frame >= length)
            {
                isCounting = false;
            }
            else
            {
                frame++;
            }
        }
    } // end class
}
