/*
 * Counts frames up to a set length and gives an opacity that ramps up over the first 20 frames and
 * down over the last 20. With 100 frames, count 10 gives 0.5, counts 20 to 80 give 1, count 90
 * gives 0.5 and count 100 gives 0.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EddsXNAPatternsV2;


namespace SkinningSample.HUD
{
    public struct HUDTimer
    {
        const int FadeInFrames = 20;
        const int FadeOutFrames = 20;


        int numFramesToEnds;
        int count;

        public bool AtEnd
        {
            get { return count >= numFramesToEnds; }
        }

        public HUDTimer(int numFrames)
            :this()
        {
            Initialise(numFrames);
        }

        public void Initialise(int numFrames)
        {
            numFramesToEnds = numFrames;
            count = 0;
        }

        public void Update()
        {
            if (AtEnd == false)
            {
                count++;
            }
        }

        public float GetOpacity()
        {
            // Fade-in is tested first, so for lengths under 40 it wins where the two ramps
            // overlap.
            if (count < FadeInFrames)
            {
                return ((float)(count) / FadeInFrames);
            }
            else if (count >= numFramesToEnds - FadeOutFrames)
            {
                return ((float)(numFramesToEnds - count) / FadeOutFrames);
            }

            return 1.0f;
        }
    }
}
