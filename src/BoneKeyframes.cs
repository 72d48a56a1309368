using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using SkinnedModel;

namespace SkinningSample
{
    /// <summary>
    /// List of Keyframes for an invididual for individual bone
    /// </summary>
    public class BoneKeyframes
    {
        #region Variables
        /// <summary>
        /// Indiviudal list of keyframes for each bone
        /// But decoupling of the animation from the bone would still be needed so that all keyframes could be played at the same time for the adaptable Attachable System
        /// </summary>
        public AnimKeyframe[] keysframes;
        bool hasInfluence;

        /// <summary>
        /// Used to track number of keys added, so that when it's at last keyframe all keys are filled in.
        /// And used in testing to see if the tool has filled them all in properly
        /// </summary>
        public int helperBuildListNextKeyToAdd;
        #endregion

 
        #region Constructor
        /// <summary>
        /// The array is fixed at nKeyframes; slots not yet added stay null.
        /// </summary>
        public BoneKeyframes( int nKeyframes)
        {
            keysframes = new AnimKeyframe[nKeyframes];
            hasInfluence = true;
            helperBuildListNextKeyToAdd = 0;
        }
        #endregion

        #region Helper functions
        /// <summary>
        /// Add the keyframes in order, keep track of how many added
        /// </summary>
        /// <param name="keyF"></param>
        internal void HelperAddNextKeyframe(Keyframe keyF)
        {
            // Stops more keys being added than the array was sized for, which happens when a bone
            // has more keys in range than the first bone.
            if (helperBuildListNextKeyToAdd >= keysframes.Length)
            {
                throw new Exception("HelperAddNextKeyframe Array range limit");
            }
            keysframes[helperBuildListNextKeyToAdd] = new AnimKeyframe(keyF.Bone, keyF.Time, keyF.Transform);
            helperBuildListNextKeyToAdd++;
        }
        #endregion

        #region Access functions
        public bool BonesInfluenceIsActive { get { return hasInfluence; } set { hasInfluence = value; } }
        public int BoneIndex 
        { 
            get
            {
                int bone_index = -1;

                // Only works if Array is setup
                if (keysframes == null) return bone_index;
                if (keysframes.Length <= 0) return bone_index;

                // The bone is read from the first key, so an empty array reports -1, and every key
                // in one array is expected to share a bone.
                bone_index = keysframes[0].Bone;
                return bone_index;
            } 
        }

        internal void Debug_CheckAllAreFull()
        {
            int num_surpressed = 0;

            foreach (AnimKeyframe boneKeyframes in keysframes)
            {
                if (boneKeyframes == null)
                {
                    throw new Exception("DebugTestAllKeyWereFilled Not All List are the same size");
                }
                num_surpressed++;
            }
        }

        internal void AddMissingKeyframes()
        {
            // A null slot at position 0 means no keys at all, so there is nothing to copy from.
            for (int i = 0; i < keysframes.Length; i++)
            {
                if (keysframes[i] == null)
                {
                    if (i == 0)
                    {
                        throw new Exception("AddMissingKeyframes there are no frames in this anim");
                    }
                    // Copies the last key actually added. Since keys are added in order, the gaps
                    // are always at the end and this fills them one by one.
                    AnimKeyframe keyF = keysframes[helperBuildListNextKeyToAdd - 1];
                    var newKeyF = new Keyframe(keyF.Bone, keyF.Time, keyF.Transform);
                    
                    HelperAddNextKeyframe(newKeyF);
                }
            }
        }
        #endregion



    }
}
