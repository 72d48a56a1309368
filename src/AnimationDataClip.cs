using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using SkinnedModel;

namespace SkinningSample
{
    /// <summary>
    /// Holds the keyframes of one clip, cut from a whole imported animation by a time window,
    /// grouped into one BoneKeyframes per bone so each bone's frames are read without scanning the
    /// whole list.
    /// </summary>
    public class AnimationDataClip
    {
        internal AnimClipID animClipID;

        /// <summary>
        /// Span in milliseconds between the earliest and latest keyframe of the first bone inside
        /// the window, so a clip starting later than zero still measures from its own first key.
        /// </summary>
        private float duration;

        /// <summary>
        /// These two are used to speed up lookups for particular parts of the anim that need to be changed per frame
        /// EG The knees are grabbed from the ready_up_anim.fbx but frame lookup are not the ones are the acutal frames the characters uses at the moment
        ///    So instead of always having to lookup Bone number and look through the whole anim for the keyframes needed use the mapBoneIndexToListOfBonesKeyframes
        ///    The knees and useful lower body tranformations needed for calculations, like ground alignment and capsule collisions,are grabbed from the ready_up_anim.fbx,
        ///    these are grabbed with the assumption  that the are always there and are not altered between frames
        ///    Also only the used bones keyframes are added to listBoneKeyframes
        ///    mapBoneIndexToListOfBonesKeyframes allows fast lookup of bones in listBoneKeyframes to speed up furture lookups
        /// </summary>
        private Dictionary<int, int> mapBoneIndexToListOfBonesKeyframes;
        public List<BoneKeyframes> listBoneKeyframes;



        public float Duration { get { return duration; } }
        /// <summary>
        /// Each frame played of each Bone is lopped over
        /// All the transforms for each frame should be played simulatensously for each frame
        /// </summary>
        public AnimationDataClip()
        {
            // NotSet and a zero duration mark a clip that has not been built, which also stays the
            // state when the window holds no keys for the first bone.
            animClipID = AnimClipID.NotSet;
            duration = 0f;
            mapBoneIndexToListOfBonesKeyframes = new Dictionary<int, int>();
            listBoneKeyframes = new List<BoneKeyframes>();
        }

        /// <summary>
        /// This code is optimse for playing each frame of any anim for each bone
        /// Membership of this class must be acessable so that this clip can be used for playing its keyframe animation
        /// </summary>
        public void BuildFromBonesKeyframesList(AnimClipID clipID, IList<Keyframe> wholeAnimKeyframes, IList<Matrix> bind_poses, float startMilliseconds, float endMillisecondsInclusive)
        {
            // The id is stored before any early return, so a clip with no keys in range still
            // carries its id while its lists stay empty.
            animClipID = clipID;
            
            // Assuming first keyframe is the first Bone so its the base line to compare to for finding how many frames there are for each bone
            int frame_bone_id = wholeAnimKeyframes[0].Bone;

            // Go through whole anim list of keyframes to see how many keyframes the bone has
            int numberKeyframesThisBone = 0;
            // Start values far outside any real key time so the first key in range always replaces
            // both.
            float time_seconds_lowest_time = +100000000.0f;
            float time_seconds_highest_time = -100000000.0f;
            float time_milliseconds;
            foreach (Keyframe keyF in wholeAnimKeyframes)
            {
                // Only the first keyframe's bone is counted, and that count sizes every bone's
                // array below. A bone with more keys in the window than the first bone makes
                // HelperAddNextKeyframe throw; one with fewer leaves null slots at the end.
                if (frame_bone_id == keyF.Bone)
                {
                    time_milliseconds = (float)keyF.Time.TotalMilliseconds;
                    // Both ends of the window are inclusive, so a key exactly on
                    // endMillisecondsInclusive belongs to this clip.
                    if ((time_milliseconds >= startMilliseconds) && (time_milliseconds <= endMillisecondsInclusive))
                    {
                        // Find lowest and highest frames within range of this anim clip
                        if (time_seconds_lowest_time > time_milliseconds) time_seconds_lowest_time = time_milliseconds;
                        if (time_seconds_highest_time < time_milliseconds) time_seconds_highest_time = time_milliseconds;
                        numberKeyframesThisBone++;
                    }
                }
            }

            // Don't load up zero sized kind of useless list of keyframes
            if (numberKeyframesThisBone == 0) return;


           
            // cache all bones animation keyframe data 
            BoneKeyframes BonesKeyframesList;
            // Second pass over every bone. Keys are appended in the order they arrive, so each
            // bone's array is time ordered only if the imported list is.
            foreach (Keyframe keyF in wholeAnimKeyframes)
            {
                time_milliseconds = (float)keyF.Time.TotalMilliseconds;
                if ((time_milliseconds >= startMilliseconds) && (time_milliseconds <= endMillisecondsInclusive))
                {
                    // First Check to See if list for bone exists already
                    BonesKeyframesList = TryGetBoneKeyframesList(keyF.Bone);
                    if (BonesKeyframesList == null)
                    {
                        // Creates the list on a bone's first key in range, sized to the first
                        // bone's count, then reads it back through the map.
                        AddBoneKeyframesList(keyF.Bone, numberKeyframesThisBone);
                        BonesKeyframesList = TryGetBoneKeyframesList(keyF.Bone);
                    }
                    BonesKeyframesList.HelperAddNextKeyframe(keyF);
                    
                }
            }
            // Must run after all lists exist. It orders the lists by ascending bone index and
            // points the map at the new positions.
            RemapBonesListAndDictionary();
            // User may have specified a shorter animation
            duration = (time_seconds_highest_time - time_seconds_lowest_time);

            
           
            
        }

        /// <summary>
        /// If the tools has made a mistake with the key times so that bones have missing frames this might be useful
        /// </summary>
        private void ValidateKeyframesFillInAnyMissingFrames()
        {
            // Pads each bone's array by repeating its last added key, for bones that came out
            // short.
            foreach (BoneKeyframes boneKeyframes in listBoneKeyframes)
            {
                boneKeyframes.AddMissingKeyframes();
            }
        }
        
        private void Debug_CheckAllAreFull()
        {
            foreach (BoneKeyframes boneKeyframes in listBoneKeyframes)
            {
                boneKeyframes.Debug_CheckAllAreFull();
            }
        }

        /// <summary>
        /// Keep this code here its helpful for debugging
        /// </summary>
        /// <param name="wholeAnimKeyframes"></param>
        private void Debug_CheckParticularBone(IList<Keyframe> wholeAnimKeyframes, float startMilliseconds, float endMillisecondsInclusive)
        {
            const int head_bone_id = 0;// Getting mixed up frames for Frame bone - if this bone is not corrent might be a file converting problem

            int numberKeyframesThisBone = 0;
            foreach (Keyframe keyF in wholeAnimKeyframes)
            {
                if (keyF.Bone == head_bone_id)
                {
                    numberKeyframesThisBone++;
                }
            }
        }


        private void Debug_EnumerateBones(IList<Keyframe> wholeAnimKeyframes)
        {
            Dictionary<int, int> bonesExistingAndNumberOfKeyframes = new Dictionary<int, int>();
            int bone_id, numFrames;
            foreach (Keyframe keyF in wholeAnimKeyframes)
            {
                bone_id = keyF.Bone;
                numFrames = 0;
                bonesExistingAndNumberOfKeyframes.TryGetValue(bone_id, out numFrames);
                bonesExistingAndNumberOfKeyframes[bone_id] = numFrames + 1;
            }
            int enumBones = bonesExistingAndNumberOfKeyframes.Count;
        }

        /// <summary>
        /// Remap bone indexs in listBoneKeyframes to be in order as they appear in the list without gaps
        /// </summary>
        private void RemapBonesListAndDictionary()
        {
            // Copies the keys so the list is not tied to the dictionary afterwards.
            Dictionary<int, int>.KeyCollection bone_indexes_used = mapBoneIndexToListOfBonesKeyframes.Keys;
            List<int> bone_indexes_used_list = new List<int>(bone_indexes_used);
            bone_indexes_used_list.Sort();

            List<BoneKeyframes> new_listBoneKeyframes = new List<BoneKeyframes>(listBoneKeyframes.Count);
            Dictionary<int, int> new_map = new Dictionary<int, int>();
            foreach (int bone_index in bone_indexes_used_list)
            {
                new_map[bone_index] = new_listBoneKeyframes.Count;
                new_listBoneKeyframes.Add(listBoneKeyframes[mapBoneIndexToListOfBonesKeyframes[bone_index]]);
            }
            listBoneKeyframes = new_listBoneKeyframes;
            mapBoneIndexToListOfBonesKeyframes = new_map;
        }

        public int DebugHackGetBoneIndeFromDictionary(int i)
        {
            return mapBoneIndexToListOfBonesKeyframes[i];
        }

        /// <summary>
        /// Check to see how many keyframes each Bone has for animation
        /// </summary>
        /// <param name="wholeAnimKeyframes"></param>
        private static void DebugTest_FindNumberOfKeyframesPerBone(IList<Keyframe> wholeAnimKeyframes, float startMilliseconds, float endMillisecondsInclusive)
        {
            // Count all keyframes
            Dictionary<int, int> bonesExistingAndNumberOfKeyframes = new Dictionary<int, int>();

            // Count range of keyframes
            Dictionary<int, int> bonesExistingAndNumberOfKeyframesRange = new Dictionary<int, int>();

            int numFrames;
            int bone_id;
            foreach (Keyframe keyF in wholeAnimKeyframes)
            {
                bone_id = keyF.Bone;

                float time_milliseconds = (float)keyF.Time.TotalMilliseconds;
                if (!bonesExistingAndNumberOfKeyframes.ContainsKey(bone_id))
                {
                    bonesExistingAndNumberOfKeyframes[bone_id] = 0;
                }
                numFrames = bonesExistingAndNumberOfKeyframes[bone_id];
                numFrames++;
                bonesExistingAndNumberOfKeyframes[bone_id] = numFrames;

                if (keyF.Time.TotalMilliseconds >= startMilliseconds)
                {
                    if (keyF.Time.TotalMilliseconds <= endMillisecondsInclusive)
                    {
                        if (!bonesExistingAndNumberOfKeyframesRange.ContainsKey(bone_id))
                        {
                            bonesExistingAndNumberOfKeyframesRange[bone_id] = 0;
                        }
                        numFrames = bonesExistingAndNumberOfKeyframesRange[bone_id];
                        numFrames++;
                        bonesExistingAndNumberOfKeyframesRange[bone_id] = numFrames;
                    }
                }
            }

            if (true)
            {
                int countTheKeys = -99;
                int entries = 0;

                foreach (int keys_size in bonesExistingAndNumberOfKeyframesRange.Values)
                {
                    if ((keys_size == 0) || ((countTheKeys != -99) && (countTheKeys != keys_size)))
                    {
                        if (keys_size == 0)
                        {
                            throw new Exception("There are no keys in this animation range");
                        }
                        else
                        {
                            throw new Exception("Not all bones have the same number of keys");
                        }
                    }
                    countTheKeys = keys_size;
                    entries++;
                }
            }
        }
        /// <summary>
        /// Check to see how many bones are used 
        /// </summary>
        /// <param name="wholeAnimKeyframes"></param>
        private static void DebugTest_FindNumberOfBones(IList<Keyframe> wholeAnimKeyframes)
        {
            // Count all keyframes
            Dictionary<int, int> bonesExistingAndNumberOfKeyframes = new Dictionary<int, int>();

            // Count range of keyframes
            Dictionary<int, int> bonesExistingAndNumberOfKeyframesRange = new Dictionary<int, int>();
            int numFrames;
            int bone_id;
            foreach (Keyframe keyF in wholeAnimKeyframes)
            {
                bone_id = keyF.Bone;

                float time_milliseconds = (float)keyF.Time.TotalMilliseconds;
                if (!bonesExistingAndNumberOfKeyframes.ContainsKey(bone_id))
                {
                    bonesExistingAndNumberOfKeyframes[bone_id] = 0;
                }
                numFrames = bonesExistingAndNumberOfKeyframes[bone_id];
                numFrames++;
                bonesExistingAndNumberOfKeyframes[bone_id] = numFrames;

                if (!bonesExistingAndNumberOfKeyframesRange.ContainsKey(bone_id))
                {
                    bonesExistingAndNumberOfKeyframesRange[bone_id] = 0;
                }
                numFrames = bonesExistingAndNumberOfKeyframesRange[bone_id];
                numFrames++;
                bonesExistingAndNumberOfKeyframesRange[bone_id] = numFrames;
            }
        }

        /// <summary>
        /// If the tools has made a mistake with the key times so that bones have missing frames this might be useful
        /// </summary>
        private void DebugTestAllKeyWereFilled()
        {
            int num_surpressed = 0;
            // The first list's count is the reference; every other bone must have added the same
            // number of keys.
            int expecting = listBoneKeyframes[0].helperBuildListNextKeyToAdd;

            foreach (BoneKeyframes boneKeyframes in listBoneKeyframes)
            {
                // Not setting Next Next Key
                if (expecting != boneKeyframes.helperBuildListNextKeyToAdd)
                {
                    throw new Exception("DebugTestAllKeyWereFilled Not All List are the same size");
                }
                num_surpressed++;
            }
        }

        #region helper functions for this class
        /// <summary>
        /// Add an Bone List to the dictionary and also to the actual list then the list can be referenced by index
        /// </summary>
        /// <param name="boneIndex"></param>
        private void AddBoneKeyframesList(int boneIndex, int nKeyframes)
        {
            int numberBones = listBoneKeyframes.Count;
            // One list per bone; a second add for the same bone would leave two entries pointing
            // at different lists.
            if (mapBoneIndexToListOfBonesKeyframes.ContainsKey(boneIndex))
            {
                throw new Exception("AddBoneKeyframesList Bones List Exists Already");
            }
            // Records the position the new list is about to take, which is the current count.
            mapBoneIndexToListOfBonesKeyframes[boneIndex] = numberBones;
            listBoneKeyframes.Add(new BoneKeyframes(nKeyframes));
        }

        private bool DoesBoneKeyframesListExist(int boneIndex)
        {
            bool exists = mapBoneIndexToListOfBonesKeyframes.ContainsKey(boneIndex);
            return exists;
        }

        /// <summary>
        /// Whilst using this somewhat crappy XMODE format the bone id for the keyframes is not the id used by the game
        /// But we want to use that id for accessing the TransformationBuffer etc
        /// So this conversion needed to find stored keyframes for any bone
        /// </summary>
        /// <param name="boneIndex"></param>
        /// <returns></returns>
        private BoneKeyframes TryGetBoneKeyframesList(int boneIndex)
        {
            int boneListIndex = 0;
            // Returns null, not an exception, for a bone with no keys in this clip, which callers
            // use to create the list or skip the bone.
            if (mapBoneIndexToListOfBonesKeyframes.TryGetValue(boneIndex, out boneListIndex))
            {
                return listBoneKeyframes[boneListIndex];
            }
            return null;
        }
        #endregion

        #region BoneKeyframes functions


        /// <summary>
        /// If a bone exists set its status to non active
        /// </summary>
        /// <param name="boneIndexesToDisable"></param>
        public void SetInactiveBones(params int[] boneIndexesToDisable)
        {
            // Bones with no keys in this clip are skipped without error.
            if (boneIndexesToDisable.Length <= 0) return;

            BoneKeyframes boneKeyframes;
            foreach (int boneIndex in boneIndexesToDisable)
            {
                boneKeyframes = TryGetBoneKeyframesList(boneIndex);
                if (boneKeyframes != null)
                {
                    boneKeyframes.BonesInfluenceIsActive = false;
                }
            }
        }
        /// <summary>
        /// Undoes SetInactiveBones for every bone in this clip.
        /// </summary>
        public void SetAllBonesToActive()
        {
            foreach (BoneKeyframes boneKeyframes in listBoneKeyframes)
            {
                boneKeyframes.BonesInfluenceIsActive = true;
            }
        }

        #endregion

        public int GetNumberOfBones()
        {
            return listBoneKeyframes.Count;
        }

        public void CopyTransformToBuffer(int ikeyframe)
        {
            foreach (BoneKeyframes boneKeyframes in listBoneKeyframes)
            {
            }

        }
    }
}
