namespace EddsXNAPatternsV2
{
    /// <summary>
    /// Counts updates as frames at 60 per second, while counting. Stop halts it back at the
    /// beginning; Start counts on from there; RestartFromBeginning does both.
    /// A time in seconds stands for the frame (int)(seconds * 60).
    /// </summary>
    public class CounterTimer
    {
        const float FramesPerSecond = 60.0f;

        int frame;
        bool isCounting;

        public int Frame { get { return frame; } }
        public float Time_Seconds { get { return frame / FramesPerSecond; } }
        public bool IsCounting { get { return isCounting; } }

        public CounterTimer(bool startCounting)
        {
            frame = 0;
            isCounting = startCounting;
        }

        public void Start()
        {
            isCounting = true;
        }

        public void Stop()
        {
            isCounting = false;
            frame = 0;
        }

        public void RestartFromBeginning()
        {
            frame = 0;
            isCounting = true;
        }

        public void Update()
        {
            if (isCounting)
            {
                frame++;
            }
        }

        public bool IsAtBeginning() { return frame == 0; }
        public bool IsAtFrame(int frameNumber) { return frame == frameNumber; }
        public bool IsBeforeFrame(int frameNumber) { return frame < frameNumber; }
        public bool IsAtTime(float seconds) { return frame == ToFrame(seconds); }
        public bool IsPastTime(float seconds) { return frame > ToFrame(seconds); }

        static int ToFrame(float seconds)
        {
            return (int)(seconds * FramesPerSecond);
        }
    } // end class
}
