/*
 * Pairs a clip id and its keyframe data with a timeline built from the clip's duration. Update
 * advances that timeline. UpdateDebug also jumps back to startMS once the time passes endMS, so a
 * section of the clip loops. AnimModelController reads the timeline's CurrentFrame to choose which
 * keyframes to write into its bone array.
 */
using Microsoft.Xna.Framework;


using SkinningSample.AI;

namespace SkinningSample
{
    public class AnimClip
    {
        public AnimClipID clipID;
        public AnimationDataClip animDataClip;
        public AnimKeyframesTimeline timeline;

        Matrix[] bonesBuffer;

        public float duration_milliseconds { get { return timeline.DurationMilliseconds; } }

        public AnimClip(AnimClipID id, AnimationDataClip animData, float duration_milliseconds)
        {
            clipID = id;
            animDataClip = animData;
            // The duration is divided by 1000 before it reaches the timeline, so a 1500 ms clip
            // passes 1.5.
            timeline =
                new AnimKeyframesTimeline(duration_milliseconds / 1000.0f);          
        }


        public void GetCurrentBonesTransforms()
        {
            int currentframe = timeline.CurrentFrame;
        }

        public void Update()
        {
            //monitor my timeline
            timeline.Update();
        }

        public void UpdateDebug(int startMS, int endMS)
        {
            //monitor my timeline
            timeline.Update();
            // Only the upper bound is tested. A time still below startMS is left where it is.
            if (timeline.CurrentTimeMilliseconds > endMS)
            {
                timeline.MoveToTime(startMS);
            }
        }
    }
}
