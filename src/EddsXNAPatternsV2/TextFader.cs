namespace EddsXNAPatternsV2
{
    /// <summary>
    /// Fades in over fadeFrames, holds for holdFrames (the middle), then fades out over fadeFrames.
    /// Alpha is 0 when not playing.
    /// </summary>
    public class TextFader
    {
        int fadeFrames;
        int holdFrames;
        int frame;
        bool isPlaying;

        public bool IsPlaying { get { return isPlaying; } }

        public float Alpha
        {
            get
            {
                if (!isPlaying)
                {
                    return 0.0f;
                }
                if (frame < fadeFrames)
                {
                    return (float)frame / fadeFrames;
                }
                if (frame < fadeFrames + holdFrames)
                {
                    return 1.0f;
                }
                return (float)(TotalFrames - frame) / fadeFrames;
            }
        }

        int TotalFrames { get { return fadeFrames + holdFrames + fadeFrames; } }

        public TextFader(int fadeFrames, int holdFrames)
        {
            this.fadeFrames = fadeFrames;
            this.holdFrames = holdFrames;
            Stop();
        }

        /// <summary>
        /// Plays from the beginning, also when already playing.
        /// </summary>
        public void Start()
        {
            frame = 0;
            isPlaying = true;
        }

        public void Stop()
        {
            frame = 0;
            isPlaying = false;
        }

        /// <summary>
        /// Plays once: stops after the fade out.
        /// </summary>
        public void Update()
        {
            if (isPlaying && ++frame >= TotalFrames)
            {
                Stop();
            }
        }

        /// <summary>
        /// Keeps flashing: after the fade out it fades in again, until stopped.
        /// </summary>
        public void Update_ContinuousFlash()
        {
            if (isPlaying && ++frame >= TotalFrames)
            {
                frame = 0;
            }
        }

        public bool IsInMiddle()
        {
            return isPlaying && frame >= fadeFrames && frame < fadeFrames + holdFrames;
        }

        /// <summary>
        /// Skips the rest of the hold, so the next update fades out (for a caller that holds the
        /// fader in its middle by not updating it).
        /// </summary>
        public void HackOneFramePastMiddle_IfInMiddle()
        {
            if (IsInMiddle())
            {
                frame = fadeFrames + holdFrames;
            }
        }
    } // end class
}
