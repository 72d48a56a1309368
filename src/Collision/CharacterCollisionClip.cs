using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using SkinningSample.GlobalIdentifiers;
using SkinningSample.GameWorld;

namespace SkinningSample.Collision
{
    /// <summary>
    /// One move's collision data, holding local-space boxes from the animation and world-space
    /// copies updated to the current timeline frame.
    /// </summary>
    public class CharacterCollisionClip
    {
        private MoveIDs MoveID;

        public AnimKeyframesTimeline timeline;        
                
        // We take of this memory and crete our own. (We're the  only one's using this data for our purposes)
        // We don't need to store these here, but it makes the code easier to read..
        private CharacterCollisionClipData sharedCharacter_HitBoxes;
        private CharacterCollisionClipData worldSpace_HitBoxes;
        private CharacterCollisionClipData sharedCharacter_DefenseBoxes;
        private CharacterCollisionClipData worldSpace_DefenseBoxes;
        private CharacterCollisionClipData sharedCharacter_PersonalArea;
        private CharacterCollisionClipData worldSpace_PersonalArea;

        public MoveIDs Move_ID { get { return MoveID; } }

        public CharacterCollisionClip()
        {
            MoveID = MoveIDs.NotSet;

            timeline = new AnimKeyframesTimeline(0.5f);

            // We take of this memory and crete our own. (We're the  only one's using this data for our purposes)
            sharedCharacter_HitBoxes = null;
            worldSpace_HitBoxes = null;

            // We take of this memory and crete our own. (We're the  only one's using this data for our purposes)
            sharedCharacter_DefenseBoxes = null;
            worldSpace_DefenseBoxes = null;

            // We take of this memory and crete our own. (We're the  only one's using this data for our purposes)
            sharedCharacter_PersonalArea = null;
            worldSpace_PersonalArea = null;
        }

        public void Build(int durationFrames, CharacterCollisionClipData hit, 
            CharacterCollisionClipData defense, CharacterCollisionClipData personalArea)
        {
            // We take of this memory and crete our own. 
            // (We're the  only one's using this data for our purposes)
            timeline = new AnimKeyframesTimeline(durationFrames * GameWorldMetrics.WorldMetrics.SecondsPerFrame);

            if (hit != null)
            {
                // Note: Shared data is Character local space data, so it's about 10x as small as world space
                sharedCharacter_HitBoxes = hit;
                // The local boxes are kept as the source and a separate world-space copy is made,
                // so each frame's transform writes into the copy and never alters the local data.
                worldSpace_HitBoxes = new CharacterCollisionClipData(hit);
            }
            else
            {
                sharedCharacter_HitBoxes = null;
                worldSpace_HitBoxes = null;
            }

            // With no defence data the previous defence boxes are left as they were, unlike hit
            // and personal-area data, which are cleared to null.
            if (defense != null)
            {
                // Note: Shared data is Character local space data, so it's about 10x as small as world space
                sharedCharacter_DefenseBoxes = defense;
                worldSpace_DefenseBoxes = new CharacterCollisionClipData(defense);
            }


            if (personalArea != null)
            {
                // Note: Shared data is Character local space data, so it's about 10x as small as world space
                sharedCharacter_PersonalArea = personalArea;
                worldSpace_PersonalArea = new CharacterCollisionClipData(personalArea);
            }
            
            else
            {
                sharedCharacter_PersonalArea = null;
                worldSpace_PersonalArea = null;
            }
        }

        /// <summary>
        /// Replaces any defence boxes with the default set and gives them their own world-space
        /// copy.
        /// </summary>
        public void BuildSensibleDefenseBoxes()
        {
            sharedCharacter_DefenseBoxes = 
                BuildTestCollisionClips.Build_SensibleDefaultDefense();
            worldSpace_DefenseBoxes = new CharacterCollisionClipData(sharedCharacter_DefenseBoxes);
        }

        /// <summary>
        /// Stamps the move ID on every box set present, local and world, so hit keyframes report
        /// the same moveID whichever copy is read.
        /// </summary>
        public void ChangeMoveIDForWholeClip(SkinningSample.GlobalIdentifiers.MoveIDs moveName)
        {
            int intMoveID = (int)moveName;
            MoveID = moveName;

            if (sharedCharacter_HitBoxes != null)
            {
                sharedCharacter_HitBoxes.ChangeMoveIDForWholeClip(intMoveID);
            }
            if (worldSpace_HitBoxes != null)
            {
                worldSpace_HitBoxes.ChangeMoveIDForWholeClip(intMoveID);
            }
            if (sharedCharacter_DefenseBoxes != null)
            {
                sharedCharacter_DefenseBoxes.ChangeMoveIDForWholeClip(intMoveID);
            }
            if (worldSpace_DefenseBoxes != null)
            {
                worldSpace_DefenseBoxes.ChangeMoveIDForWholeClip(intMoveID);
            }
            if (sharedCharacter_PersonalArea != null)
            {
                sharedCharacter_PersonalArea.ChangeMoveIDForWholeClip(intMoveID);
            }
            if (worldSpace_PersonalArea != null)
            {
                worldSpace_PersonalArea.ChangeMoveIDForWholeClip(intMoveID);
            }
        }

        public int CurrentFrame
        {
            get
            {
                int current_frame = timeline.CurrentFrame;

                return current_frame;
            }
        }

        public void DebugDraw()
        {
            if (worldSpace_HitBoxes != null)
            {
                worldSpace_HitBoxes.Debug_Draw(CurrentFrame, Color.Red);
            }
            if (worldSpace_DefenseBoxes != null)
            {
                worldSpace_DefenseBoxes.Debug_Draw(CurrentFrame, Color.Green);
            }
        }

        /// <summary>
        /// Deep copies directly into world_space collision clips
        /// </summary>
        /// <param name="worldTransform"></param>
        public void SetCurrentFrameAndTransform(ref Matrix worldTransform)
        {
            // Only the current frame is transformed, so the world-space copies hold valid boxes
            // for that frame alone.
            int current_frame = CurrentFrame;
            if (sharedCharacter_HitBoxes != null && worldSpace_HitBoxes != null)
            {
                sharedCharacter_HitBoxes.TransformTo(current_frame, ref worldTransform, worldSpace_HitBoxes);
            }
            // Personal-area boxes are not transformed here; only hit and defence boxes follow the
            // world transform.
            if (sharedCharacter_DefenseBoxes != null && worldSpace_DefenseBoxes != null)
            {
                sharedCharacter_DefenseBoxes.TransformTo(current_frame, ref worldTransform, worldSpace_DefenseBoxes);
            }
        }

        /// <summary>
        /// Returns null when the clip has no hit boxes; callers must check for this before testing
        /// collisions.
        /// </summary>
        public CharacterCollisionClipKeyframe GetCurrentHitBoxes()
        {
            if (worldSpace_HitBoxes == null)
            {
                return null;
            }
            return worldSpace_HitBoxes.GetCollsionKeyframe(CurrentFrame);
        }
        public CharacterCollisionClipKeyframe GetCurrentDefenseBoxes()
        {
            if (worldSpace_DefenseBoxes == null)
            {
                return null;
            }
            return worldSpace_DefenseBoxes.GetCollsionKeyframe(CurrentFrame);
        }
    }
}
