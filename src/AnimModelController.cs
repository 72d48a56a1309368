/*
 * Holds the skinning state for one animated model: local bone matrices, world matrices and skin
 * matrices, one of each per bone. Construction takes the bind pose, inverse bind pose and
 * hierarchy from AnimationData, sizes the arrays from the bind pose count, and builds a dictionary
 * of clips. Each frame a caller first writes boneTransforms through a BlendAnimClipsOverwrite
 * overload. Update then composes world matrices down the hierarchy, with positionAndOrientation as
 * the root, and multiplies each by its inverse bind pose. The Get methods hand out the arrays
 * themselves, so callers see later updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;

namespace SkinningSample
{
    public class AnimModelController
    {
        private AnimModelID modelID;
        private BGameAnimModel model;
        private AnimationData animData;
        private IList<Matrix> bindPoseValue;
        private IList<Matrix> inverseBindPoseValue;
        private IList<int> skeletonHierarchyValue;
        /// <summary>
        /// Indexed by bone. Each entry is relative to the parent bone, because
        /// UpdateWorldTransforms multiplies it by the parent's world matrix.
        /// </summary>
        private Matrix[] boneTransforms;
        /// <summary>
        /// Bone matrices combined with every ancestor and the root matrix.
        /// </summary>
        private Matrix[] worldTransforms;
        /// <summary>
        /// Per bone, the inverse bind pose times the world matrix.
        /// </summary>
        private Matrix[] skinTransforms;
        public Matrix positionAndOrientation;
        private float brightness;
        private float opacity;

        /// <summary>
        /// Keyed by the int value of AnimClipID. It stays null when the data has no clips.
        /// </summary>
        private Dictionary<int, AnimClip> animClips;
        


        public AnimModelController(AnimationData modelsAnimData)
        {
            modelID = modelsAnimData.modelID;
            model = null;
            animData = null;
            bindPoseValue = null;
            inverseBindPoseValue = null;
            skeletonHierarchyValue = null;
            boneTransforms = null;
            worldTransforms = null;
            skinTransforms = null;

            // new Matrix() is all zeros. BuildAnimController replaces it with Identity right
            // after.
            positionAndOrientation = new Matrix();

            brightness = 1.0f;
            opacity = 1.0f;

            animClips = null;

            BuildAnimController(modelsAnimData);
        }

        internal void BuildAnimController(AnimationData modelsAnimData)
        {
            animData = modelsAnimData;
            model = null;
            
            bindPoseValue = modelsAnimData.bindPoseValue;
            inverseBindPoseValue = modelsAnimData.inverseBindPoseValue;
            skeletonHierarchyValue = modelsAnimData.skeletonHierarchyValue;


            // All three arrays take this count. UpdateWorldTransforms and UpdateSkinTransforms
            // therefore need the hierarchy and inverse bind pose lists to have at least as many
            // entries.
            int boneMatricesNumber = modelsAnimData.bindPoseValue.Count;
            boneTransforms = new Matrix[boneMatricesNumber];
            worldTransforms = new Matrix[boneMatricesNumber];
            skinTransforms = new Matrix[boneMatricesNumber];

            
            positionAndOrientation = Matrix.Identity;

            brightness = 1.0f;
            opacity = 1.0f;


            BuildAnimClips(modelsAnimData.GetAnimationDataClipList());

        }

        internal void Refresh()
        {
            positionAndOrientation = Matrix.Identity;

            brightness = 1.0f;
            opacity = 1.0f;
        }

        private void BuildAnimClips(List<AnimationDataClip> clips)
        {
            // With a null or empty list, animClips stays null, and GetAnimClip then
            // returns null.
            if (clips == null)
                return;

            if (clips.Count <= 0)
                return;

            animClips = new Dictionary<int, AnimClip>(clips.Count);
            AnimClip animClip;

            foreach (var clip in clips)
            {
                animClip = new AnimClip(clip.animClipID, clip, clip.Duration);
                // Dictionary.Add throws if two clips in the list share an AnimClipID.
                animClips.Add((int)animClip.clipID, animClip);
            }
        }


        public void BlendAnimClipsOverwrite(
            AnimClip clip1, float influenceOfClip1,
            AnimClip clip2, float influenceOfClip2,
            AnimClip clip3, float influenceOfClip3)
        {
        }

        /// <summary>
        /// Takes each clip's current frame and interpolates clip1's and clip2's keyframes track by
        /// track, pairing tracks by list index. Weight 0 gives clip1, 1 gives clip2. The loop runs
        /// over clip1's track count, so clip2 needs at least that many tracks, laid out in the same
        /// order.
        /// </summary>
        public void BlendAnimClipsOverwrite(AnimClip clip1, AnimClip clip2, float blend_c1_to_c2)
        {
            //get clips            
            int currentframe_clip1 = clip1.timeline.CurrentFrame;
            int currentframe_clip2 = clip2.timeline.CurrentFrame;

            AnimationDataClip animClip1 = clip1.animDataClip;
            AnimationDataClip animClip2 = clip2.animDataClip;

            int boneKeyFrameCount = animClip1.listBoneKeyframes.Count;

            // Example: current frame 40 on a 30-keyframe track clamps to 29. Only the first
            // track's length is checked, so every track is taken to be at least that long.
            currentframe_clip1 = Math.Min(currentframe_clip1, animClip1.listBoneKeyframes[0].keysframes.Length - 1);
            currentframe_clip2 = Math.Min(currentframe_clip2, animClip2.listBoneKeyframes[0].keysframes.Length - 1);

            int boneNumber = boneTransforms.Length;

            //expand transforms of clip1 and clip2 and blend
            Matrix blendedMat;
            for (int i = 0; i < boneKeyFrameCount; i++)
            {
                AnimKeyframe anim_key_frame_clip1 = animClip1.listBoneKeyframes[i].keysframes[currentframe_clip1];
                AnimKeyframe anim_key_frame_clip2 = animClip2.listBoneKeyframes[i].keysframes[currentframe_clip2];

                BlendTranformMatrices(
                    out blendedMat,
                    ref anim_key_frame_clip1.transformValue,
                    ref anim_key_frame_clip2.transformValue,
                    blend_c1_to_c2);

                int a = anim_key_frame_clip1.Bone;
                int a2 = anim_key_frame_clip2.Bone;
                // The target bone comes from clip1's keyframe. A bone without a track keeps
                // whatever was written to it earlier.
                boneTransforms[anim_key_frame_clip1.Bone] = blendedMat;
            }
        }

        /// <summary>
        /// Splits both matrices into scale, rotation and translation. Rotations are slerped and
        /// translations lerped. Example: amount 0.25 between positions (0,0,0) and (4,0,0) gives
        /// (1,0,0).
        /// </summary>
        private void BlendTranformMatrices(out Matrix blendedMat, ref Matrix transform1, ref Matrix transform2, float amount_t1_to_t2)
        {
            blendedMat = Matrix.Identity;


            Vector3 pos1, scale1;
            Quaternion rot1;
            bool s = transform1.Decompose(out scale1, out rot1, out pos1);

            Vector3 pos2, scale2;
            Quaternion rot2;
            bool s2 = transform2.Decompose(out scale2, out rot2, out pos2);

            Vector3 posBlended;
            Vector3.Lerp(ref pos1, ref pos2, amount_t1_to_t2, out posBlended);

            Quaternion rotBlended;
            Quaternion.Slerp(ref rot1, ref rot2, amount_t1_to_t2, out rotBlended);

            Vector3 scaleBlended;
            Vector3.Lerp(ref scale1, ref scale2, amount_t1_to_t2, out scaleBlended);

            // CreateFromQuaternion gives a pure rotation. Setting Translation afterwards adds the
            // blended position without changing that rotation.
            Matrix.CreateFromQuaternion(ref rotBlended, out blendedMat);
            blendedMat.Translation = posBlended;
        }

        /// <summary>
        /// Copies one clip's current frame straight into boneTransforms, with no blending.
        /// </summary>
        public void BlendAnimClipsOverwrite(AnimClip clip)
        {

            int currentframe = clip.timeline.CurrentFrame;
            AnimationDataClip animClip = clip.animDataClip;

            int boneKeyFrameCount = animClip.listBoneKeyframes.Count;

            // Example: frame 30 on a 30-keyframe track becomes 29, the last valid index.
            if (currentframe >= animClip.listBoneKeyframes[0].keysframes.Length)
            {
                currentframe = animClip.listBoneKeyframes[0].keysframes.Length - 1;
            }

            int boneNumber = boneTransforms.Length;
            for (int i = 0; i < boneKeyFrameCount; i++)
            {
                AnimKeyframe animKeyFrame = animClip.listBoneKeyframes[i].keysframes[currentframe];

                DebugWarning.CheckThisCode();
                DebugWarning.IsNull(animKeyFrame);

                {
                    // Only bones that have a track are written. The others keep the value from the
                    // last clip that set them.
                    boneTransforms[animKeyFrame.Bone] = animKeyFrame.Transform;
                }
            }
        }

        /// <summary>
        /// Returns null if no clips were built or the id is not present. TryGetValue leaves
        /// animClip null when the key is missing.
        /// </summary>
        public AnimClip GetAnimClip(AnimClipID clipID)
        {
            AnimClip animClip = null;
            if (animClips == null)
                return null;
            animClips.TryGetValue((int)clipID, out animClip);
            return animClip;
        }

        public void StartClip(int AnimationClip_clip)
        {

        }

        /// <summary>
        /// The order matters: world matrices read boneTransforms, and skin matrices read world
        /// matrices. boneTransforms holds whatever a BlendAnimClipsOverwrite call last wrote.
        /// </summary>
        public void Update()
        {

            UpdateBoneTransforms();
            UpdateWorldTransforms(positionAndOrientation);      //オリジナルはRoot Relativeであった。 - original is Root Relative
            UpdateSkinTransforms();
        }


        public void UpdateBoneTransforms()
        {

        }

        /// <summary>
        /// Bone 0 is the root. Bones are visited in index order, so every parent index must be
        /// lower than its child's index, because the parent's world matrix must already be
        /// computed. Example: bone 2 with parent 1 and grandparent 0 gives bone2 * bone1 * bone0 *
        /// root.
        /// </summary>
        public void UpdateWorldTransforms(Matrix rootTransform)
        {
            worldTransforms[0] = boneTransforms[0] * rootTransform;

            for (int i = 1; i < worldTransforms.Length; i++)
            {
                int parentBone = animData.skeletonHierarchyValue[i];
                worldTransforms[i] = boneTransforms[i] * worldTransforms[parentBone];
            }
        }

        public void UpdateSkinTransforms()
        {
            for (int i = 0; i < skinTransforms.Length; i++)
            {
                // The inverse bind pose comes first, which takes a bind-pose vertex into the
                // bone's own space before the world matrix is applied.
                skinTransforms[i] = animData.inverseBindPoseValue[i] * worldTransforms[i];
            }
        }

        /// <summary>
        /// Returns the live array rather than a copy, so changes made by the caller reach the
        /// controller.
        /// </summary>
        public Matrix[] GetBoneTransforms()
        {
            return boneTransforms;
        }


        public Matrix[] GetWorldTransforms()
        {
            return worldTransforms;
        }

        public Matrix[] GetSkinTransforms()
        {
            return skinTransforms;
        }
    }
}
