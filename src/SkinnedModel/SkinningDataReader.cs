using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace SkinnedModel
{
    /// <summary>
    /// Reads the SkinningData a skinned model's Tag holds. Layout: the first clip as int64
    /// duration ticks, int32 key count and per key int32 bone, int64 time ticks, Matrix; then bind
    /// pose and inverse bind pose (int32 count + matrices) and the hierarchy (int32 count + int32
    /// parents).
    /// </summary>
    public class SkinningDataReader : ContentTypeReader<SkinningData>
    {
        protected override SkinningData Read(ContentReader input, SkinningData existingInstance)
        {
            TimeSpan duration = new TimeSpan(input.ReadInt64());
            int keyCount = input.ReadInt32();
            List<Keyframe> keyframes = new List<Keyframe>(keyCount);
            for (int i = 0; i < keyCount; i++)
            {
                int bone = input.ReadInt32();
                TimeSpan time = new TimeSpan(input.ReadInt64());
                keyframes.Add(new Keyframe(bone, time, input.ReadMatrix()));
            }
            AnimationClip clip = new AnimationClip(duration, keyframes);

            List<Matrix> bindPose = ReadMatrices(input);
            List<Matrix> inverseBindPose = ReadMatrices(input);

            int boneCount = input.ReadInt32();
            List<int> skeletonHierarchy = new List<int>(boneCount);
            for (int i = 0; i < boneCount; i++)
                skeletonHierarchy.Add(input.ReadInt32());

            return new SkinningData(clip, bindPose, inverseBindPose, skeletonHierarchy);
        }

        static List<Matrix> ReadMatrices(ContentReader input)
        {
            int count = input.ReadInt32();
            List<Matrix> matrices = new List<Matrix>(count);
            for (int i = 0; i < count; i++)
                matrices.Add(input.ReadMatrix());
            return matrices;
        }
    } // end class
}
