using Microsoft.Xna.Framework;
using SkinningSample.Particles;
using Microsoft.Xna.Framework.Graphics;

namespace SkinningSample.Collision
{
    // main job is to transform (i.e. position in world space) the underlying CharacterCollisionClipData whose bounding volume are in the animation model's
    // model space (which is identical to the character's local space, NB has a different meaning to the collision system which also has a local space term
    // meaning each bounding volume is inside its bounding volume group.
    public class CharacterCollisionClipKeyframe
    {
        #region Payload (collision/hit info)
        public int moveID;
        public int movePartID;
        public Vector3 knockDirection;
        public float knockAmount;
        public bool knockDown;
        public int movePriority;
        public int stunAmount;
        public int damageAmount;

        private MiscMoveProperty miscProperty;
        #endregion

        private BoundingVolumeGroup bvGroup;

        // governs whether collision detection should take place.
        // no collision volumes?  then no collision can take place.
        public bool HasVolumes
        {
            // A keyframe with no group or an empty group takes no part in collision.
            get { return bvGroup == null ? false : (bvGroup.NumberOfBoundingVolume > 0); }
        }

        #region Constructors and Copy
        public CharacterCollisionClipKeyframe()
        {
            moveID = 0;
            movePartID = 0;
            // Defaults to the local +Z axis until a move sets its own direction.
            knockDirection = new Vector3(0, 0, 1); // control the direction the character gets thrown in
            knockAmount = 0;
            knockDown = false;   // also control the direction in which the character gets thrown in
            movePriority = 0;
            stunAmount = 0;
            damageAmount = 0;
            miscProperty = MiscMoveProperty.None;
            bvGroup = new BoundingVolumeGroup();
        }

        // used when creating a copy of this class
        public CharacterCollisionClipKeyframe(CharacterCollisionClipKeyframe copyThis)
        {
            CopyFrom(copyThis);
        }

        public void CopyFrom(CharacterCollisionClipKeyframe copyThis)
        {
            moveID = copyThis.moveID;
            movePartID = copyThis.movePartID;
            knockDirection = copyThis.knockDirection;
            knockDown = copyThis.knockDown;
            knockAmount = copyThis.knockAmount;
            movePriority = copyThis.movePriority;
            stunAmount = copyThis.stunAmount;
            damageAmount = copyThis.damageAmount;
            miscProperty = copyThis.miscProperty;
            // Volumes are copied, so moving the copy into world space leaves the source untouched.
            bvGroup = copyThis.bvGroup.CreateCopyBoundingVolumeGroup();
        }
        #endregion

        #region Build Functions (only used when importing a model)
        public void Build_SetMoveProperties(int move_id, int move_part_id, Vector3 knock_direction, float knock_amount, bool knock_down, int move_priority, int stun_amount, int damage_amount, MiscMoveProperty miscellaneous)
        {
            moveID = move_id;
            movePartID = move_part_id;
            knockDirection = knock_direction;
            knockAmount = knock_amount;
            knockDown = knock_down;
            movePriority = move_priority;
            stunAmount = stun_amount;
            damageAmount = damage_amount;
            miscProperty = miscellaneous;
        }

        public void Build_AddSphere(Vector3 centre, float radius)
        {
            BVSphere s = new BVSphere(centre, radius);
            bvGroup.BuildGroup_AddBoundingVolumeToGroup(s);
        }

        public void Build_AddCapsule(Vector3 point1, Vector3 point2, float radius)
        {
            BVCapsule c = new BVCapsule(point1, point2, radius);
            bvGroup.BuildGroup_AddBoundingVolumeToGroup(c);
        }

        public void Build_FinishBuildingBoundingVolume()
        {
            bvGroup.BuildGroup_FinishBuildingGroup();
        }
        #endregion

        #region UTIL Functions
        public void DebugDraw(Color colour)
        {
            if (bvGroup != null)
            {
                bvGroup.Debug_Draw(colour);
            }
        }
        #endregion

        #region Transformation Functions
        public void TransfromTo(ref Matrix worldTransfrom, CharacterCollisionClipKeyframe transformDest)
        {
            // Writes into the destination keyframe; the source stays in model space so it can be
            // transformed again every frame.
            bvGroup.TransformBoundingVolumeGroupTo(ref worldTransfrom, transformDest.bvGroup);
            TransformMovePropertiesLikeHitDirection(ref worldTransfrom, transformDest);
        }

        private void TransformMovePropertiesLikeHitDirection(ref Matrix worldTransfrom, CharacterCollisionClipKeyframe transformDest)
        {
            // TransformNormal applies rotation and scale but not translation, which suits a
            // direction.
            Vector3.TransformNormal(ref knockDirection, ref worldTransfrom, out transformDest.knockDirection);
        }
        #endregion

        #region Check if colliding - front end to BVG
        // is the collision between two CharacterCollisionClips
        public bool IsColliding(CharacterCollisionClipKeyframe collisionClipKF)
        {
            // A null opponent keyframe is treated as no collision.
            if (collisionClipKF == null) return false;

            return bvGroup.IsColliding(collisionClipKF.bvGroup);
        }

        public bool IsColliding_CreateFlash(CharacterCollisionClipKeyframe collisionClipKF)
        {
            if (collisionClipKF == null) return false;
            Vector3 collision_point = new Vector3();
            bool result = bvGroup.IsColliding(collisionClipKF.bvGroup, ref collision_point);
            // A flash is added only when a hit is found, at the contact point.
            if (result) ParticleManager.AddParticle(collision_point);
            return result;
        }

        public bool IsColliding(CharacterCollisionClipKeyframe collisionClipKF, ref Vector3 collision_point)
        {
            if (collisionClipKF == null) return false;
            bool result = bvGroup.IsColliding(collisionClipKF.bvGroup, ref collision_point);

            return result;
        }
        #endregion

        /// <summary>
        /// used to extract the cached/overriden moves property
        /// </summary>
        /// <param name="valueThatMightOvveride">used as an override when the move going to be performed is cached then the cached moved would be passed in here as the override</param>
        /// <returns>the override if one is set, otherwise the stored property</returns>
        public MiscMoveProperty GetMiscMoveProperty(MiscMoveProperty valueThatMightOvveride)
        {
            if (valueThatMightOvveride != MiscMoveProperty.None)
                return valueThatMightOvveride;
            return miscProperty;
        }

        public MiscMoveProperty GetMiscMoveProperty()
        {
            return miscProperty;
        }

    }
}
