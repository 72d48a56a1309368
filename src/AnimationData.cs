using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkinningSample.GlobalIdentifiers;
using SkinnedModel;


namespace SkinningSample
{
    /// <summary>
    /// Cuts sub-clips out of the model's first animation clip by time range and stores them by clip
    /// ID; building again with an existing ID replaces the stored clip.
    /// </summary>
    public class AnimationData // remember this class holds multiple animations
    {
        internal AnimModelID modelID;

        SkinnedModel.SkinningData skinningData;

        // --- Local references of skinningData values.
        internal IList<Matrix> bindPoseValue;
        internal IList<Matrix> inverseBindPoseValue;
        internal IList<int> skeletonHierarchyValue;

        // --- local single dimension lists
        Dictionary<int, AnimationDataClip> animationDataClipsList;



        public AnimationData(AnimModelID id, SkinnedModel.SkinningData data)
        {
            modelID = id;
            skinningData = data;

            bindPoseValue = data.BindPose;
            inverseBindPoseValue = data.InverseBindPose;
            skeletonHierarchyValue = data.SkeletonHierarchy;

            // --- local single dimension lists
            animationDataClipsList = new Dictionary<int, AnimationDataClip>();
        }

        public AnimationDataClip BuildAnimClip_DebugTestWholeClip(AnimClipID clipID)
        {
            int start = 0;
            float end;
            TimeSpan duration = skinningData.firstAnimationClip.Duration;
            end = (float)duration.TotalMilliseconds;


            AnimationDataClip adc = BuildAnimClip(clipID, start, end);
            return adc;
        }

        /// <summary>
        /// Last frame included (verses start time).
        /// </summary>
        public AnimationDataClip BuildAnimClip(AnimClipID clipID, int startFrame, float endFrameInclusive)
        {
            // Converts frames to milliseconds at 60 fps (16.67 ms per frame), for example frames
            // 30..45 give 500..750 ms.
            return BuildAnimClip(clipID, startFrame * 16.666666f, endFrameInclusive * 16.666666f);
        }

        /// <summary>
        /// Last millisecond included (verses start time).
        /// </summary>
        public AnimationDataClip BuildAnimClip(AnimClipID clipID, float startMilliseconds, float endMillisecondsInclusive)
        {
            if (skinningData.firstAnimationClip == null)
                return null; // we may have not have renamed them in the code.

            AnimationDataClip animDataClip = new AnimationDataClip();
            float clipDuration;
            {
                TimeSpan duration = skinningData.firstAnimationClip.Duration;
                clipDuration = (float)duration.TotalMilliseconds;
            }
            IList<Keyframe> clipKeyframesListOfBones = skinningData.firstAnimationClip.Keyframes;
            IList<Matrix> BindPoseList = skinningData.BindPose;

            if (clipKeyframesListOfBones == null)
                return null; // we may have not have renamed them in the code.

            // --- check values
            if (endMillisecondsInclusive > clipDuration)
                endMillisecondsInclusive = clipDuration;
            if (startMilliseconds > clipDuration)
                startMilliseconds = 0; // better to be not anim than animting the wrong direction.

            // --- build anim
            animDataClip.BuildFromBonesKeyframesList(clipID, clipKeyframesListOfBones, BindPoseList, startMilliseconds, endMillisecondsInclusive);

            // --- add it to our animation lists
            AddAnimationDataClipListItem(clipID, animDataClip);

            return animDataClip;
        }

        void AddAnimationDataClipListItem(AnimClipID clipID, AnimationDataClip item)
        {
            animationDataClipsList[(int)clipID] = item;
        }

        /// <summary>
        /// Returns null for an unknown ID.
        /// </summary>
        public AnimationDataClip GetAnimationDataClip(AnimClipID clipID)
        {
            AnimationDataClip output;
            animationDataClipsList.TryGetValue((int)clipID, out output);

            return output;
        }

        // --- This is less efficient as this operation is done many times a frame for draw purposes. It is better just to get the singular clip from the above method as you know the ID and can store it when needed.
        public List<AnimationDataClip> GetAnimationDataClipList()
        {
            List<AnimationDataClip> output = new List<AnimationDataClip>(animationDataClipsList.Count);

            foreach (AnimationDataClip adc in animationDataClipsList.Values)
            {
                output.Add(adc);
            }

            return output;
        }

    }
}
