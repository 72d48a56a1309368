/*
 * Remembers the last ten distinct hit values in a fixed ring buffer so the same encoded hit is
 * reported only once until it ages out. AddHit ignores values already present, writes at iNextFree
 * and wraps to slot 0. Clear zeroes every slot and restarts at slot 0.
 */
using Microsoft.Xna.Framework;
namespace SkinningSample.Collision
{
    /// <summary>
    /// maintains a list of the last hits, so a hit deactivates for a while.
    /// </summary>
    class LastHits
    {
        const int NumHits = 10;

        long[] hits;
        int iNextFree;

        public LastHits()
        {
            hits = new long[NumHits];
            iNextFree = 0;
        }

        public void Clear()
        {
            iNextFree = 0;
            for(int i = 0; i < NumHits; ++i)
            {
                hits[i] = 0;
            }
        }

        public void AddHit(long hit)
        {
            if( IsHitAlreadyThere(hit))
            {
                return;
            }

            // Writes over the oldest slot once the buffer has wrapped; for example, after hits 1
            // to 10 have been added, adding 11 replaces 1 in slot 0.
            hits[iNextFree] = hit;
            ++iNextFree;
            if( iNextFree >= NumHits)
            {
                iNextFree = 0;
            }

        
        }

        public bool IsHitAlreadyThere(long hit)
        {
            foreach( var testHit in hits)
            {
                if (hit == testHit)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Tests and inserts in one call, so a caller can both detect a repeat and record a new hit
        /// with a single lookup.
        /// </summary>
        public bool IsHitAlreadyThereAndAddIfNot(long encodedHitData)
        {
            if ( IsHitAlreadyThere(encodedHitData))
            {
                return true;
            }

            AddHit(encodedHitData);
            return false;
        }

    }
}
