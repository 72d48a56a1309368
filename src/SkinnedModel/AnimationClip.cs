using System;
using System.Collections.Generic;

namespace SkinnedModel
{
    /// <summary>
    /// An imported animation: the keyframes of every bone, sorted by time.
    /// </summary>
    public class AnimationClip
    {
        public AnimationClip(TimeSpan duration, List<Keyframe> keyframes)
        {
            Duration = duration;
            Keyframes = keyframes;
        }

        /// <summary>Total length of the animation.</summary>
        public TimeSpan Duration { get; private set; }

        /// <summary>Every bone's keys, in time order.</summary>
        public IList<Keyframe> Keyframes { get; private set; }
    } // end class
}
