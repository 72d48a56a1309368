using System;
using Microsoft.Xna.Framework;

namespace SkinnedModel
{
    /// <summary>
    /// One bone's local transform at one time within an animation clip.
    /// </summary>
    public class Keyframe
    {
        public Keyframe(int bone, TimeSpan time, Matrix transform)
        {
            Bone = bone;
            Time = time;
            Transform = transform;
        }

        /// <summary>Index of the bone this key animates.</summary>
        public int Bone { get; private set; }

        /// <summary>Time from the start of the clip.</summary>
        public TimeSpan Time { get; private set; }

        /// <summary>The bone's transform relative to its parent.</summary>
        public Matrix Transform { get; private set; }
    } // end class
}
