using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace SkinnedModel
{
    /// <summary>
    /// The skeleton and animation a skinned model carries in its Tag. The model holds a single
    /// imported animation, firstAnimationClip, which the game cuts into its clips by time range.
    /// </summary>
    public class SkinningData
    {
        public SkinningData(AnimationClip firstAnimationClip, List<Matrix> bindPose,
                            List<Matrix> inverseBindPose, List<int> skeletonHierarchy)
        {
            this.firstAnimationClip = firstAnimationClip;
            BindPose = bindPose;
            InverseBindPose = inverseBindPose;
            SkeletonHierarchy = skeletonHierarchy;
        }

        /// <summary>The model's animation; null when the model has none.</summary>
        public AnimationClip firstAnimationClip { get; private set; }

        /// <summary>Each bone's transform relative to its parent, in the bind pose.</summary>
        public IList<Matrix> BindPose { get; private set; }

        /// <summary>For each bone, the inverse of its bind pose transform in model space.</summary>
        public IList<Matrix> InverseBindPose { get; private set; }

        /// <summary>For each bone, the index of its parent; a parent comes before its child.</summary>
        public IList<int> SkeletonHierarchy { get; private set; }
    } // end class
}
