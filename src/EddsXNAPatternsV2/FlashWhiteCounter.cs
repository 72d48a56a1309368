namespace EddsXNAPatternsV2
{
    /// <summary>
    /// A hit flash: Hit sets Alpha to 1, and it falls back to 0 over FlashFrames updates.
    /// </summary>
    public class FlashWhiteCounter
    {
        const int FlashFrames = 10;

        int framesLeft;

        public float Alpha { get { return (float)framesLeft / FlashFrames; } }

        public FlashWhiteCounter()
        {
            framesLeft = 0;
        }

        public void Hit()
        {
            framesLeft = FlashFrames;
        }

        public void Update()
        {
            if (framesLeft > 0)
            {
                framesLeft--;
            }
        }
    } // end class
}
