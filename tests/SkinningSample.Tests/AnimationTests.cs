using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using SkinnedModel;
using Xunit;

namespace SkinningSample.Tests
{
    public class AnimationTests
    {
        /// <summary>
        /// A model's first clip as the art tools give it: two bones (1 the child of 0), both keyed
        /// at every 1/60 s for 2 s, sorted by time; the key of frame f moves its bone to (f, bone, 0).
        /// The clip's Duration is 1.5 s, so its last half second lies past the end.
        /// </summary>
        static AnimationData TwoBoneModel()
        {
            List<Keyframe> keys = new List<Keyframe>();
            for (int f = 0; f <= 120; f++)
                for (int bone = 0; bone < 2; bone++)
                    keys.Add(new Keyframe(bone, TimeSpan.FromTicks(f * TimeSpan.TicksPerSecond / 60), Matrix.CreateTranslation(f, bone, 0)));
            List<Matrix> bindPose = new List<Matrix> { Matrix.Identity, Matrix.CreateTranslation(0, 1, 0) };
            List<Matrix> inverseBindPose = new List<Matrix> { Matrix.Identity, Matrix.CreateTranslation(0, -1, 0) };
            SkinningData data = new SkinningData(new AnimationClip(TimeSpan.FromSeconds(1.5), keys), bindPose, inverseBindPose, new List<int> { -1, 0 });
            return new AnimationData(AnimModelID.TestDummy, data);
        }

        /// <summary>The frames of each bone's keys, checking every key belongs to its bone.</summary>
        static int[] KeyFrames(AnimationDataClip clip)
        {
            Assert.Equal(2, clip.GetNumberOfBones());
            int[] frames = Array.ConvertAll(clip.listBoneKeyframes[0].keysframes, k => (int)k.Transform.Translation.X);
            for (int bone = 0; bone < 2; bone++)
            {
                BoneKeyframes boneKeys = clip.listBoneKeyframes[bone];
                Assert.Equal(bone, boneKeys.BoneIndex);
                Assert.Equal(frames, Array.ConvertAll(boneKeys.keysframes, k => (int)k.Transform.Translation.X));
                Assert.All(boneKeys.keysframes, k => Assert.Equal(bone, k.Transform.Translation.Y));
            }
            return frames;
        }

        static int[] Frames(int first, int last)
        {
            int[] frames = new int[last - first + 1];
            for (int i = 0; i < frames.Length; i++)
                frames[i] = first + i;
            return frames;
        }

        [Fact]
        public void ClipsAreCutByFrameOrMillisecondRangeAndClampedToTheDuration()
        {
            AnimationData data = TwoBoneModel();

            // An int start counts 60 fps frames, a float start milliseconds; both ends included.
            Assert.Equal(Frames(30, 45), KeyFrames(data.BuildAnimClip(AnimClipID.TestDummy_Walk, 30, 45)));
            AnimationDataClip ms = data.BuildAnimClip(AnimClipID.TestDummy_Punch, 500f, 750f);
            Assert.Equal(Frames(30, 45), KeyFrames(ms));
            Assert.Equal(250f, ms.Duration, 2);
            Assert.Equal(Frames(2, 2), KeyFrames(data.BuildAnimClip(AnimClipID.TestDummy_Jump, 30f, 45f)));

            // An end past the duration (1.5 s) stops there; a start past it goes back to 0.
            Assert.Equal(Frames(84, 90), KeyFrames(data.BuildAnimClip(AnimClipID.TestDummy_Dash, 1400f, 1900f)));
            Assert.Equal(Frames(0, 90), KeyFrames(data.BuildAnimClip(AnimClipID.TestDummy_Grab, 1600f, 1700f)));

            Assert.Same(ms, data.GetAnimationDataClip(AnimClipID.TestDummy_Punch));
        }

        [Fact]
        public void ControllerPlayingAClipGivesItsKeyframesAtTheMatchingFrames()
        {
            AnimationData data = TwoBoneModel();
            data.BuildAnimClip(AnimClipID.TestDummy_Punch, 500f, 750f);    // frames 30..45
            AnimModelController controller = new AnimModelController(data);
            AnimClip clip = controller.GetAnimClip(AnimClipID.TestDummy_Punch);
            Assert.Equal(15, clip.timeline.DurationFrames);

            // One update is one frame; after the last frame the clip loops to its first.
            for (int frame = 0; frame <= 16; frame++)
            {
                controller.BlendAnimClipsOverwrite(clip);
                int expected = 30 + frame % 16;
                Assert.Equal(new Vector3(expected, 0, 0), controller.GetBoneTransforms()[0].Translation);
                Assert.Equal(new Vector3(expected, 1, 0), controller.GetBoneTransforms()[1].Translation);
                clip.Update();
            }

            // Skinning: bone 1 sits on bone 0, both under the placement; its inverse bind pose
            // takes the vertices to it first.
            controller.positionAndOrientation = Matrix.CreateTranslation(100, 0, 0);
            controller.Update();
            Matrix[] skin = controller.GetSkinTransforms();
            Assert.Equal(new Vector3(130, 0, 0), skin[0].Translation);
            Assert.Equal(new Vector3(160, 0, 0), skin[1].Translation);
        }
    }
}
