/*
 * Stores one bone's transform at one moment of a clip. Bone and time can only be read through
 * properties. The matrix is a public field, so the controller can pass it by ref when blending.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;


namespace SkinningSample
{
    public class AnimKeyframe
    {
        private int boneValue;

        private TimeSpan timeValue;

        public Matrix transformValue;

        public AnimKeyframe(int bone, TimeSpan time, Matrix transform)
        {
            boneValue = bone;
            timeValue = time;
            transformValue = transform;
        }

        //copy constructor
        public AnimKeyframe(AnimKeyframe original)  
        {
            // Matrix and TimeSpan are value types, so the copy shares no state with the original.
            boneValue = original.boneValue;
            timeValue = original.timeValue;
            transformValue = original.transformValue;
        }

        public int Bone
        {
            get { return boneValue; }
        }


        public TimeSpan Time
        {
            get { return timeValue; }
        }


        public Matrix Transform
        {
            get { return transformValue; }
        }
    }
}
