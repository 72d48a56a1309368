using Microsoft.Xna.Framework;

namespace SkinningSample.Collision
{
    // main job is to transform (i.e. position in world space) the underlying CharacterCollisionClipData whose bounding volume are in the animation model's
    // model space (which is identical to the character's local space, NB has a different meaning to the collision system which also has a local space term
    // meaning each bounding volume is inside its bounding volume group.
    public class CharacterCollisionClipData
    {
        CharacterCollisionClipKeyframe[] collisionKeyframes;

        public int NumberOfFrames
        {
            // Frame count comes from the array, which keeps a fixed length once built or copied.
            get { return collisionKeyframes.Length; }
        }
        
        public CharacterCollisionClipData(int numberOfFrames)
        {
            collisionKeyframes = new CharacterCollisionClipKeyframe[numberOfFrames];
            for (int i = 0; i < numberOfFrames; i++)
            {
                collisionKeyframes[i] = new CharacterCollisionClipKeyframe();
            }
        }

        public CharacterCollisionClipData(CharacterCollisionClipData copyThis)
        {
            // Deep copy: each keyframe and its volume group are copied.
            CopyFrom(copyThis);
        }

        // used if we create a temporary - that stores the world transforms of the above in the dest param below
        public CharacterCollisionClipData CreateCopyForStoringWorldTransforms()
        {
            CharacterCollisionClipData dest = new CharacterCollisionClipData(collisionKeyframes.Length);
            for (int i = 0; i < collisionKeyframes.Length; i++)
            {
                // Copies the payload and volumes into the new clip; TransformTo later overwrites
                // the volumes and knock direction with world-space values.
                dest.collisionKeyframes[i].CopyFrom(collisionKeyframes[i]);
            }
            return dest;
        }


        public void CopyFrom(CharacterCollisionClipData copyThis)
        {
            // Builds a new array rather than reusing the old one, so the copy shares nothing with
            // the source.
            collisionKeyframes = new CharacterCollisionClipKeyframe[copyThis.collisionKeyframes.Length];
            for (int i = 0; i < collisionKeyframes.Length; i++)
            {
                collisionKeyframes[i] = new CharacterCollisionClipKeyframe(copyThis.collisionKeyframes[i]);
            }
        }


        #region Build functions
        void Build_ValidateFrameRange(ref int fromFrame, ref int toFrame)
        {
            // Out-of-range ends are clamped, not rejected, so a bad range is squashed onto the
            // first or last frame.
            fromFrame = ValidateFrame(fromFrame);
            toFrame = ValidateFrame(toFrame);
        }

        public void Build_SetMoveProperties(int fromFrame, int toFrameInclusive, GlobalIdentifiers.MoveIDs move_id, HitResponseDescription hitResponseDescription, HitDamageDescription hitDamageDescription, MiscMoveProperty miscellaneous)
        {
            // Every built move gets part 0, priority 5 and no stun.
            const int move_part_id = 0;
            const int move_priority = 5;
            const int move_stun = 0;

            bool knockDown;


            int damageAmount = HitResponses.GetHitDamageAmount(hitDamageDescription);
            Vector3 hit_direction;
            float hit_speed;
            HitResponses.GetHitResponseVectorAndSpeed(hitResponseDescription, out hit_direction, out hit_speed);

            // The knock-down bool is derived from the flags so both stay in step.
            knockDown = EnumHelper.IsFlagSet(miscellaneous, MiscMoveProperty.KnockDown);

            Build_ValidateFrameRange(ref fromFrame, ref toFrameInclusive);
            // Both ends are included, so frames 2 to 4 set three keyframes.
            for (int i = fromFrame; i <= toFrameInclusive; ++i)
            {
                collisionKeyframes[i].Build_SetMoveProperties((int)move_id, move_part_id, hit_direction, hit_speed, knockDown, move_priority, move_stun, damageAmount, miscellaneous);
            }
        }

        public void Build_AddSphere(int fromFrame, int toFrameInclusive, Vector3 centre, float radius)
        {
            Build_ValidateFrameRange(ref fromFrame, ref toFrameInclusive);
            for (int i = fromFrame; i <= toFrameInclusive; ++i)
            {
                collisionKeyframes[i].Build_AddSphere(centre, radius);
            }
        }

        public void Build_AddCapsule(int fromFrame, int toFrameInclusive, Vector3 point1, Vector3 point2, float radius)
        {
            Build_ValidateFrameRange(ref fromFrame, ref toFrameInclusive);
            for (int i = fromFrame; i <= toFrameInclusive; ++i)
            {
                collisionKeyframes[i].Build_AddCapsule(point1, point2, radius);
            }
        }

        /// <summary>
        /// Must run after all volumes are added; each keyframe's group is finalised once.
        /// </summary>
        public void Build_Finish()
        {
            for (int i = 0; i < collisionKeyframes.Length; i++)
            {
                collisionKeyframes[i].Build_FinishBuildingBoundingVolume();
            }
        }
        #endregion

        #region UTIL functions
        public void Debug_Draw(int frame, Color colour)
        {
            if (frame < 0)
            {
                frame = 0;  // i.e. too low: clamp to zero
            }
            else if (frame >= collisionKeyframes.Length)
            {
                frame = collisionKeyframes.Length - 1; // to high: clamp to highest
            }
            collisionKeyframes[frame].DebugDraw(colour);
        }

        private int ValidateFrame(int frame)
        {
            if (frame < 0)
            {
                frame = 0;  // i.e. too low: clamp to zero
            }
            else if (frame >= collisionKeyframes.Length)
            {
                frame = collisionKeyframes.Length - 1; // to high: clamp to highest
            }

            return frame;
        }

        // Used by the CharacterController to rebuild the boundingVolumes in world space
        // takes world transform as intput
        // changes the worldSpace_HitBoxes to have the a transformed boundingVolumes
        internal void TransformTo(int frame, ref Matrix worldTransform, CharacterCollisionClipData worldSpace_HitBoxes)
        {
            // Clamping means a frame past the end reuses the last frame's volumes.
            frame = ValidateFrame(frame);
            // Both clips must have the same frame count; the destination is indexed by the same
            // clamped frame.
            collisionKeyframes[frame].TransfromTo(ref worldTransform, worldSpace_HitBoxes.collisionKeyframes[frame]);
        }


        internal CharacterCollisionClipKeyframe GetCollsionKeyframe(int frame)
        {
            frame = ValidateFrame(frame);
            // Returns the stored keyframe, not a copy, so changes to it affect the clip.
            return collisionKeyframes[frame];
        }

        public void ChangeMoveIDForWholeClip(int moveID)
        {
            foreach (CharacterCollisionClipKeyframe collisionKeyframe in collisionKeyframes)
            {
                collisionKeyframe.moveID = moveID;
            }
        }
        #endregion
    }
}
