/*
 * Keeps each world item's collision volumes in local and world space: a bounding sphere, a
 * personal-area capsule and, for characters, the world-space boxes of the current collision clip
 * plus a throw-range sphere. Each update, UpdateWorldSpaceVolumes (or the lighter
 * personal-area-only version) copies the local volumes into the world ones; only after that do the
 * push-apart, throw-range and hit tests read current positions. HandleCollisionClipsCollision
 * pairs one character's hit boxes with the other's defense boxes and writes the results into both
 * characters' message queues. HookUpParentWorldItem must run before anything reads
 * ParentsWorldItemID, because that property dereferences the parent.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SkinningSample.Particles;
using SkinningSample.GameWorld;

namespace SkinningSample.Collision
{
    /// <summary>
    /// Base for collision owners: each local volume has a world twin of the same shape that is
    /// overwritten in place by a transform, so no volume is allocated per frame.
    /// </summary>
    public abstract class CollisionObject
    {
        protected BVSphere localBoundingSphere;
        protected BVSphere worldBoundingSphere;
        protected BVCapsule localPersonalArea;
        protected BVCapsule worldPersonalArea;
        /// <summary>
        /// When false on either side of a pair, both PersonalAreaPushBack and PersonalAreaPushAway
        /// return without pushing.
        /// </summary>
        protected bool personalAreaActive;

        /// <summary>
        /// Collects the hit and connect messages raised by collision tests for this object until
        /// ClearAllMessages or ClearLastHitsQueue empties them.
        /// </summary>
        protected CollisionMessagesQueue collisionMessagesQueue;

        protected WorldItem parentWorldItem;        
        /// <summary>
        /// Throws if read before HookUpParentWorldItem, and again after
        /// CharacterCollisionObject.RefreshConstruct, since both start with the parent set to null.
        /// </summary>
        public int ParentsWorldItemID { get { return parentWorldItem.referenceNumber; } }

        public CollisionObject()
        {
            FillWithTestValues();
                     
        }

        /// <summary>
        /// Default shapes: sphere centred 1 unit up with radius 1, and an upright capsule from y
        /// 0.9 to y 1.5 with radius 0.3; each world copy starts equal to its local shape until the
        /// first transform.
        /// </summary>
        private void FillWithTestValues()
        {
            parentWorldItem = null;                        

            localBoundingSphere = new BVSphere(new Vector3(0, 1, 0), 1);      
            worldBoundingSphere = localBoundingSphere.CreateCopyBVSphere();

            localPersonalArea = new BVCapsule(new Vector3(0, 0.9f, 0), new Vector3(0, 1.5f, 0), 0.3f);
            worldPersonalArea = localPersonalArea.CreateCopyBVCapsule();
            personalAreaActive = true;

            collisionMessagesQueue = new CollisionMessagesQueue();
        }
               

        /// <summary>
        /// Sets the radius on both copies, so the world capsule has the new size even before the
        /// next transform runs.
        /// </summary>
        public void PersonalArea_ChangeSize(float radius)
        {
            localPersonalArea.capsule.Radius = radius;            
            worldPersonalArea.capsule.Radius = radius;
        }

        /// <summary>
        /// Reinitialises both capsules rather than only the radius, giving a shorter capsule from y
        /// 0.3 to y 0.8 with radius 0.225; the mini version below uses y 0.3 to 0.9 with radius
        /// 0.4.
        /// </summary>
        public void PersonalArea_ChangeSize_ForMicroRobot()
        {
            float localY_PointA = 0.3f;
            float localY_PointB = 0.8f;
            float radius = 0.225f;
            
            localPersonalArea.capsule.Initialise(new Vector3(0, localY_PointA, 0), 
                new Vector3(0, localY_PointB, 0), radius);
            worldPersonalArea.capsule.Initialise(new Vector3(0, localY_PointA, 0), 
                new Vector3(0, localY_PointB, 0), radius);
        }

        public void PersonalArea_ChangeSize_ForMiniRobot()
        {
            float localY_PointA = 0.3f;
            float localY_PointB = 0.9f;
            float radius = 0.4f;

            localPersonalArea.capsule.Initialise(new Vector3(0, localY_PointA, 0),
                new Vector3(0, localY_PointB, 0), radius);
            worldPersonalArea.capsule.Initialise(new Vector3(0, localY_PointA, 0),
                new Vector3(0, localY_PointB, 0), radius);
        }

        public void PersonalArea_Active(bool active)
        {
            personalAreaActive = active;
        }

        /// <summary>
        /// Empties the whole queue, whereas ClearLastHitsQueue only clears the queue's record of
        /// last hits.
        /// </summary>
        public void ClearAllMessages()
        {
            collisionMessagesQueue.ClearQueue();
        }

        public void ClearLastHitsQueue()
        {
            collisionMessagesQueue.ClearLastHitsQueue();
        }

        /// <summary>
        /// Returns the queue's answer; HandleCollisionClipsCollision spawns a hit-flash particle
        /// only when this returns true, while the connect message to the attacker is sent either
        /// way.
        /// </summary>
        public bool SendMessage_HitDataCheckedWithPreviousHits(int attacker_worldItemID, 
            CharacterCollisionClipKeyframe hitKF, int individual_move_number, 
            MiscMoveProperty override_MiscMoveProperty, Vector3 pos_or_dir, float hack_defenseModifier)
        {
            return collisionMessagesQueue.AddMessageToQueue(attacker_worldItemID, hitKF, 
                individual_move_number, override_MiscMoveProperty, pos_or_dir, hack_defenseModifier);
        }

        public void SendMessage_YourHitIsConnecting(int individual_move_number, 
            int your_worldItemID, int moveID)
        {
            collisionMessagesQueue.AddMessageToQueue_AttackConnecting(individual_move_number, 
                your_worldItemID, moveID);
        }

        public CollisionMessagesQueue GetCollisionMessagesQueue()
        {
            return collisionMessagesQueue;
        }

        /// <summary>
        /// The base versions return null, so callers receive null unless a derived class overrides
        /// them; CharacterCollisionObject does not.
        /// </summary>
        public virtual BVSphere GetWorldSpaceBoundingSphere()
        {
            return null;
        }
        public virtual BVCapsule GetWorldSpacePersonalArea()
        {
            return null;
        }

        /// <summary>
        /// Updates only the sphere and personal area; the clip boxes and throw sphere of a derived
        /// class keep their previous world positions.
        /// </summary>
        public void UpdateJustPersonalAreaWorldSpaceVolumes(ref Matrix worldTransform)
        {
            localBoundingSphere.TransformSphereTo(ref worldTransform, worldBoundingSphere);
            localPersonalArea.TransformCapsuleTo(ref worldTransform, worldPersonalArea);
        }
        /// <summary>
        /// The derived step runs last and, for characters, fills the clip's world-space boxes for
        /// the current frame, which GetCurrentHitBoxes and GetCurrentDefenseBoxes then return.
        /// </summary>
        public void UpdateWorldSpaceVolumes(ref Matrix worldTransform)
        {
            localBoundingSphere.TransformSphereTo(ref worldTransform, worldBoundingSphere);
            localPersonalArea.TransformCapsuleTo(ref worldTransform, worldPersonalArea);
            TransformDerivedClassObjects(ref worldTransform);            
        }
        /// <summary>
        /// The second method is called by UpdateWorldSpaceVolumes with the same matrix, so derived
        /// volumes move in step with the base ones.
        /// </summary>
        public abstract bool IsCollisionClipColliding(CollisionObject testAgainst);
        public abstract void TransformDerivedClassObjects(ref Matrix worldTransform);

        /// <summary>
        /// Will only push withInConstellation character's away
        /// </summary>
        public bool PersonalAreaPushBack(CollisionObject testAgainst, out Vector3 amountToPush)
        {
            // A zero vector is returned along with false, so the out value is always assigned.
            if (!personalAreaActive || !testAgainst.personalAreaActive)
            {
                amountToPush = new Vector3();
                return false;
            }

            bool pushed = false;

            if (worldPersonalArea.IsColliding(testAgainst.worldPersonalArea))
            {
                pushed = true;
                // Only the capsules' PointA positions give the direction, not the closest points
                // of the two capsules; the vector points from this object toward testAgainst.
                Vector3 worldDirection = (testAgainst.worldPersonalArea.capsule.PointA -
                    worldPersonalArea.capsule.PointA);
                // Flattening to the XZ plane keeps the push horizontal, so height differences
                // never move a character up or down.
                worldDirection.Y = 0.0f;
                float oldDist = worldDirection.Length();

                // Guards the division below; at near-zero distance the direction is undefined.
                if (oldDist > 0.001f)
                {
                    worldDirection = worldDirection / oldDist;

                    // Overlap depth between the flat circles: with both radii 0.3 and PointA 0.4
                    // apart, 0.6 - 0.4 = 0.2, so amountToPush is 0.2 toward testAgainst.
                    float distanceToEscape = (testAgainst.worldPersonalArea.capsule.Radius +
                        worldPersonalArea.capsule.Radius) - oldDist;

                    amountToPush = worldDirection * distanceToEscape;
                }
                else
                {
                    // When the two PointA positions coincide, the full radius sum is pushed along
                    // +X as an arbitrary but fixed direction, 0.6 for two radii of 0.3.
                    float distanceToEscape = testAgainst.worldPersonalArea.capsule.Radius +
                        worldPersonalArea.capsule.Radius;
                    amountToPush = new Vector3(distanceToEscape, 0.0f, 0.0f);
                }               
            }
            else
            {
                amountToPush = new Vector3();
            }

            return pushed;
        }

        /// <summary>
        /// Will only push withInConstellation character's away
        /// </summary>
        static public void PersonalAreaPushAway(WorldCharacter character1, CollisionObject co1,
            WorldCharacter character2, CollisionObject co2)
        {
            // Unlike PersonalAreaPushBack, this moves both characters itself, each by half the
            // overlap, in opposite directions.
            if (!co1.personalAreaActive || !co2.personalAreaActive)
            {
                return;
            }


            if (!co1.worldPersonalArea.IsColliding(co2.worldPersonalArea))
            {
                return;
            }

            Vector3 amountToPush = new Vector3();

            // Direction runs from co1 to co2 on the XZ plane, measured between the capsules'
            // PointA positions.
            Vector3 worldDirection = (co2.worldPersonalArea.capsule.PointA -
                co1.worldPersonalArea.capsule.PointA);
            worldDirection.Y = 0.0f;
            float oldDist = worldDirection.Length();

            if (oldDist > 0.001f)
            {
                worldDirection = worldDirection / oldDist;

                float distanceToEscape = (co1.worldPersonalArea.capsule.Radius +
                    co2.worldPersonalArea.capsule.Radius) - oldDist;
                // Half the overlap for each side: radii 0.3 and 0.3 with 0.4 apart gives 0.2
                // overlap, so each character moves 0.1 and they end 0.6 apart, just touching.
                amountToPush = worldDirection * (distanceToEscape * 0.5f);
            }
            else
            {
                // If we didn't do this the characters would be push away together
                amountToPush = new Vector3((co1.worldPersonalArea.capsule.Radius +
                                            co2.worldPersonalArea.capsule.Radius) * 0.5f, 0.0f, 0.0f);
            }

            
            // character1 is moved against the direction and character2 along it, which separates
            // them; the capsules are not re-transformed here, so they keep their old positions
            // until the next update.
            Vector3 characterTranslation = character1.GetPosition();
            character1.SetPosition(characterTranslation - amountToPush);

            characterTranslation = character2.GetPosition();
            character2.SetPosition(characterTranslation + amountToPush);
        }

        public virtual void DebugDraw_DerivedCollisionObject()
        {
            // Overridden by derived class
        }

        /// <summary>
        /// The two flags are independent: clip boxes come from the derived class and the personal
        /// area is drawn in light blue.
        /// </summary>
        public void DebugDraw(bool draw_AttackAndDefenseBoxes, bool draw_PersonalArea)
        {
            if (draw_AttackAndDefenseBoxes)
            {
                DebugDraw_DerivedCollisionObject();
            }
            if (draw_PersonalArea)
            {
                worldPersonalArea.Debug_Draw(Color.LightBlue);
            }
        }

        internal void HookUpParentWorldItem(WorldItem worldItem)
        {
            parentWorldItem = worldItem;
        }
    }

    /// <summary>
    /// Character version that tracks the clip of the move currently playing, plus per-move data
    /// (move number, override properties, position or direction, an excluded opponent) and rage,
    /// invincibility and grab state used by the hit and throw tests.
    /// </summary>
    public class CharacterCollisionObject : CollisionObject
    {
        private CharacterCollisionClip currentCollisionClip;        
        /// <summary>
        /// Passed along with each hit and connect message so receivers can tell one individual move
        /// from another.
        /// </summary>
        public int individualMoveNumber;
        private MiscMoveProperty override_MiscMoveProperty_of_CollisionClip;
        private Vector3 misc_pos_or_dir;

        // Used to stop multiple last hits being registered against the same opponent
        private int cannotConnectHitsToThisCharacterWorldID;


        /// <summary>
        /// Rage shifts the defense modifiers computed in HandleCollisionClipsCollision;
        /// invincibility makes IsExemptFromCollision skip every hit against this character.
        /// </summary>
        bool isInRagePowerMode;
        public bool IsInRagePowerMode { get { return isInRagePowerMode; } }

        bool isInvincible;
        public bool IsInvincible { get { return isInvincible; } }

        /// <summary>
        /// Used as the attacker ID in hit messages: when a clip was set with a do-not-collide
        /// character ID, that ID is reported instead of this character's own ID.
        /// </summary>
        public int Hack_OurID_Or_InCaseOfKnockDown_InitalHitter
        {
            get
            {
                // HACK HACK HACK HACK -> This allows us to carry which character started a chain of events in
                // case it should knock a standing citizen down in a hit. Because it was possible we were able
                // to knock down many citizens and even players the last move props worked... Feel free to come
                // up with a nicer implementation
                if (cannotConnectHitsToThisCharacterWorldID != 0)
                {
                    return cannotConnectHitsToThisCharacterWorldID;
                }
                return ParentsWorldItemID;
            }
        }
        

        bool isAttemptingGrab;
        public bool IsAttemptingAGrab { get { return isAttemptingGrab; } }
        /// <summary>
        /// Set by AttemptingGrab and cleared by ResetBeforeUpdate; IsInThrowRangeAndFacing compares
        /// it with the direction to the target.
        /// </summary>
        private Vector3 directionOfGrab;
        /// <summary>
        /// Small sphere 0.1 up with radius 0.305, moved to world space in
        /// TransformDerivedClassObjects.
        /// </summary>
        private BVSphere localThrowRangeSphere;
        private BVSphere worldThrowRangeSphere;

        public CharacterCollisionObject()
        {
            currentCollisionClip = null;
            individualMoveNumber = 0;
            override_MiscMoveProperty_of_CollisionClip = MiscMoveProperty.None;
            misc_pos_or_dir = new Vector3();


            cannotConnectHitsToThisCharacterWorldID = 0;

            isAttemptingGrab = false;
            directionOfGrab = new Vector3();
            localThrowRangeSphere = new BVSphere(new Vector3(0, 0.1f, 0), 0.305f);
            worldThrowRangeSphere = localThrowRangeSphere.CreateCopyBVSphere();

            isInRagePowerMode = false;
            isInvincible = false;
        }

        /// <summary>
        /// Resets a reused object to the same state as a fresh one by calling Initialise on the
        /// existing volumes and queue rather than allocating new ones; the parent is cleared, so
        /// HookUpParentWorldItem must be called again.
        /// </summary>
        public void RefreshConstruct()
        {
            parentWorldItem = null;

            localBoundingSphere.Initialise(new Vector3(0, 1, 0), 1);
            worldBoundingSphere.Initialise(new Vector3(0, 1, 0), 1);


            localPersonalArea.Initialise(new Vector3(0, 0.9f, 0), new Vector3(0, 1.5f, 0), 0.3f);
            worldPersonalArea.Initialise(new Vector3(0, 0.9f, 0), new Vector3(0, 1.5f, 0), 0.3f);
            personalAreaActive = true;

            collisionMessagesQueue.RefreshCollisionMessagesQueue();


            currentCollisionClip = null;
            individualMoveNumber = 0;
            override_MiscMoveProperty_of_CollisionClip = MiscMoveProperty.None;
            misc_pos_or_dir = new Vector3();

            cannotConnectHitsToThisCharacterWorldID = 0;

            isAttemptingGrab = false;
            directionOfGrab = new Vector3();
            localThrowRangeSphere.Initialise( new Vector3(0, 0.1f, 0), 0.305f);
            worldThrowRangeSphere.Initialise(new Vector3(0, 0.1f, 0), 0.305f);


            isInRagePowerMode = false;
            isInvincible = false;
        }

        public void SetRageModeState(bool inRage)
        {
            isInRagePowerMode = inRage;
        }
        public void SetInvicibilityState(bool is_invincible)
        {
            isInvincible = is_invincible;
        }

        /// <summary>
        /// Every SetCurrentCollisionClip overload, and this one too, also switches invincibility
        /// off, so SetInvicibilityState(true) only lasts if it is called after the clip is set.
        /// </summary>
        public void SetCurrentCollisionClip_ToNull()
        {
            override_MiscMoveProperty_of_CollisionClip = MiscMoveProperty.None;
            misc_pos_or_dir = new Vector3();
            individualMoveNumber = 0;
            currentCollisionClip = null;
            cannotConnectHitsToThisCharacterWorldID = 0;

            SetInvicibilityState(false);
        }

        /// <summary>
        /// The clip is referenced, not copied; several characters holding the same clip would share
        /// its timeline and world-space boxes.
        /// </summary>
        public void SetCurrentCollisionClip(CharacterCollisionClip clip)
        {
            override_MiscMoveProperty_of_CollisionClip = MiscMoveProperty.None;
            misc_pos_or_dir = new Vector3();
            individualMoveNumber = 0;
            currentCollisionClip = clip;
            cannotConnectHitsToThisCharacterWorldID = 0;

            SetInvicibilityState(false);
        }

        public void SetCurrentCollisionClip(int individual_move_number, CharacterCollisionClip clip)
        {
            override_MiscMoveProperty_of_CollisionClip = MiscMoveProperty.None;
            misc_pos_or_dir = new Vector3();
            currentCollisionClip = clip;
            individualMoveNumber = individual_move_number;
            cannotConnectHitsToThisCharacterWorldID = 0;

            SetInvicibilityState(false);
        }

        public void SetCurrentCollisionClip(int individual_move_number, MiscMoveProperty override_MiscMoveProperty,
            Vector3 pos_or_dir, CharacterCollisionClip clip)
        {
            currentCollisionClip = clip;
            individualMoveNumber = individual_move_number;
            override_MiscMoveProperty_of_CollisionClip = override_MiscMoveProperty;
            misc_pos_or_dir = pos_or_dir;
            cannotConnectHitsToThisCharacterWorldID = 0;

            SetInvicibilityState(false);
        }

        public void SetCurrentCollisionClip(int individual_move_number, MiscMoveProperty override_MiscMoveProperty,
                     CharacterCollisionClip clip)
        {
            currentCollisionClip = clip;
            individualMoveNumber = individual_move_number;
            override_MiscMoveProperty_of_CollisionClip = override_MiscMoveProperty;
            misc_pos_or_dir = new Vector3();
            cannotConnectHitsToThisCharacterWorldID = 0;

            SetInvicibilityState(false);
        }

        /// <summary>
        /// The only overload that sets the excluded character; all the others reset it to zero.
        /// </summary>
        public void SetCurrentCollisionClip(int individual_move_number, MiscMoveProperty override_MiscMoveProperty,
            int doNotCollideWithCharacterID, CharacterCollisionClip clip)
        {
            currentCollisionClip = clip;
            individualMoveNumber = individual_move_number;
            override_MiscMoveProperty_of_CollisionClip = override_MiscMoveProperty;
            misc_pos_or_dir = new Vector3();
            cannotConnectHitsToThisCharacterWorldID = doNotCollideWithCharacterID;
            SetInvicibilityState(false);
        }

        /// <summary>
        /// Always false; clip-against-clip hits are resolved by the static
        /// HandleCollisionClipsCollision instead.
        /// </summary>
        public override bool IsCollisionClipColliding(CollisionObject testAgainst)
        {
            return false;
        }

        /// <summary>
        /// Each character's hit boxes are checked against the other's defense boxes, so both can
        /// hit each other in the same call; returns true if either hit landed.
        /// </summary>
        public static bool HandleCollisionClipsCollision(WorldCharacter character_A, WorldCharacter character_B)
        {
            Vector3 intercectionPosition = new Vector3();
            bool hit = false;

            CharacterCollisionObject ccoA = character_A.GetCharacterCollisionObject();
            CharacterCollisionObject ccoB = character_B.GetCharacterCollisionObject();

            // Characters without a current clip, for example after SetCurrentCollisionClip_ToNull,
            // cannot hit or be hit here.
            if (ccoA.currentCollisionClip == null || ccoB.currentCollisionClip == null)
            {
                return false;
            }

            // Named by target: hitBoxesA holds B's current hit boxes, the ones that can strike A,
            // and defenseBoxesB holds A's defense boxes.
            CharacterCollisionClipKeyframe hitBoxesA = 
                ccoB.currentCollisionClip.GetCurrentHitBoxes();
            CharacterCollisionClipKeyframe defenseBoxesA = 
                ccoB.currentCollisionClip.GetCurrentDefenseBoxes();
            CharacterCollisionClipKeyframe hitBoxesB = 
                ccoA.currentCollisionClip.GetCurrentHitBoxes();
            CharacterCollisionClipKeyframe defenseBoxesB = 
                ccoA.currentCollisionClip.GetCurrentDefenseBoxes();


            // Worked values for A: 1.0 normally, 0.2 if only A is in rage, 1.9 if only B is in
            // rage, and 1.1 if both are; B's modifier mirrors this.
            float modifyDefense_A = 1.0f;
            if (ccoA.IsInRagePowerMode) modifyDefense_A -= 0.8f;
            if (ccoB.IsInRagePowerMode) modifyDefense_A += 0.9f;

            float modifyDefense_B = 1.0f;
            if (ccoB.IsInRagePowerMode) modifyDefense_B -= 0.8f;
            if (ccoA.IsInRagePowerMode) modifyDefense_B += 0.9f;
            

            // The null check must come first: IsExemptFromCollision reads the attacker's current
            // hit boxes without a null check, and here they are the same hitBoxesA already tested.
            if (hitBoxesA != null && !IsExemptFromCollision(character_B, character_A) &&
                hitBoxesA.IsColliding(defenseBoxesB, ref intercectionPosition))
            {
                hit = true;

                // A receives the hit with B as attacker, using B's move number, override property
                // and position or direction together with A's defense modifier.
                if (ccoA.SendMessage_HitDataCheckedWithPreviousHits(ccoB.Hack_OurID_Or_InCaseOfKnockDown_InitalHitter, hitBoxesA, ccoB.individualMoveNumber,
                    ccoB.override_MiscMoveProperty_of_CollisionClip, ccoB.misc_pos_or_dir,  modifyDefense_A))
                {
                    // Add particles to indicate hit
                    ParticleManager.AddHitFlashParticle(intercectionPosition);
                }

                // B is told its move connected even when A's queue turned the message down, so the
                // flash particle and the connect message can disagree.
                ccoB.SendMessage_YourHitIsConnecting(ccoB.individualMoveNumber, 
                    ccoB.ParentsWorldItemID, hitBoxesA.moveID);
            }


            // Same test in the other direction: A's hit boxes against B's defense boxes, with B
            // receiving the hit.
            if (hitBoxesB != null && !IsExemptFromCollision(character_A, character_B) &&
                hitBoxesB.IsColliding(defenseBoxesA, ref intercectionPosition))
            {
                if (ccoB.SendMessage_HitDataCheckedWithPreviousHits(ccoA.Hack_OurID_Or_InCaseOfKnockDown_InitalHitter, 
                    hitBoxesB, ccoA.individualMoveNumber,
                    ccoA.override_MiscMoveProperty_of_CollisionClip, ccoA.misc_pos_or_dir, modifyDefense_B))
                {
                    // Add particles to indicate hit
                    ParticleManager.AddHitFlashParticle(intercectionPosition);
                }

                ccoA.SendMessage_YourHitIsConnecting(ccoA.individualMoveNumber, ccoA.ParentsWorldItemID,
                    hitBoxesB.moveID);
                hit = true;
            }

            return hit;
        }

        private static bool IsExemptFromCollision(WorldCharacter character_Attacker, WorldCharacter character_Defender)
        {
            CharacterCollisionObject attackerCCO = character_Attacker.GetCharacterCollisionObject();

            // Hitting BADDIEs only
            CharacterCollisionClipKeyframe hitClip_Attacker = attackerCCO.currentCollisionClip.GetCurrentHitBoxes();

            // Exempt when the move's properties (with the clip's override applied) contain
            // HitBaddiesOnly and the defender is a goodie; the next check mirrors this for
            // HitGoodiesOnly and baddies.
            bool baddies = character_Defender.IsGoodie &&
                (hitClip_Attacker.GetMiscMoveProperty(attackerCCO.override_MiscMoveProperty_of_CollisionClip) &
                                                     MiscMoveProperty.HitBaddiesOnly) != 0;

            bool goodies = character_Defender.IsBaddie &&
                (hitClip_Attacker.GetMiscMoveProperty(attackerCCO.override_MiscMoveProperty_of_CollisionClip) &
                                                     MiscMoveProperty.HitGoodiesOnly) != 0;


            // The character named when the clip was set cannot be hit by this move.
            bool isNamedExceptionException = attackerCCO.cannotConnectHitsToThisCharacterWorldID == 
                character_Defender.referenceNumber;

            bool invincibleDefender = character_Defender.GetCharacterCollisionObject().IsInvincible;

            return baddies || goodies || isNamedExceptionException || invincibleDefender;
        }

        /// <summary>
        /// Must run before HandleCollisionClipsCollision each frame, or the clip's world-space
        /// boxes still hold the previous frame's positions.
        /// </summary>
        public override void TransformDerivedClassObjects(ref Matrix worldTransform)
        {
            if (currentCollisionClip != null)
            {
                currentCollisionClip.SetCurrentFrameAndTransform(ref worldTransform);
            }

            localThrowRangeSphere.TransformSphereTo(ref worldTransform, worldThrowRangeSphere);
        }

        /// <summary>
        /// The direction is stored as given; IsInThrowRangeAndFacing treats it as a horizontal
        /// direction.
        /// </summary>
        public void AttemptingGrab(bool attempting, ref Vector3 world_direction)
        {
            isAttemptingGrab = attempting;
            directionOfGrab = world_direction;
        }

        /// <summary>
        /// Clears the grab each update, so a grab only counts in the update where AttemptingGrab
        /// was called; a zero direction makes the facing test return false.
        /// </summary>
        public void ResetBeforeUpdate()
        {
            isAttemptingGrab = false;
            directionOfGrab = new Vector3();
        }

        /// <summary>
        /// This ignores the y-component of the object 
        /// </summary>
        public bool IsInThrowRange(CharacterCollisionObject testAgainst)
        {
            // The throw sphere is tested against the target's personal-area capsule with both
            // flattened onto the XZ plane, so the height of the target does not matter.
            bool aligned = false;
            // Hack - just check the xz for now            
            if (worldThrowRangeSphere.IsColliding_Hack_CapsuleAndSphereProjectedOntoXZPlane(
                                    testAgainst.worldPersonalArea))
            {
                aligned = true;
            }
            return aligned;
        }

        /// <summary>
        /// This ignores the y-component of the object 
        /// </summary>
        public bool IsInThrowRangeAndFacing(CharacterCollisionObject testAgainst)
        {
            // Hack - just check the xz for now            
            if (!worldThrowRangeSphere.IsColliding_Hack_CapsuleAndSphereProjectedOntoXZPlane(
                                    testAgainst.worldPersonalArea))
            {
                return false;
            }
                      
            // Check direction
            Vector3 directionToResult = testAgainst.worldPersonalArea.capsule.PointA - 
                                        this.worldPersonalArea.capsule.PointA;
            // Flattened like the push-apart code; targets directly above or below, closer than
            // about 0.03 horizontally, are rejected by the next check.
            directionToResult.Y = 0;

            if (directionToResult.LengthSquared() < 0.001f)
            {
                return false;
            }
            directionToResult.Normalize();           
            

            // A dot product using X and Z only; the Y of directionOfGrab is ignored.
            float dotProduct = directionToResult.X * directionOfGrab.X + directionToResult.Z * directionOfGrab.Z;

            // With a unit grab direction, 0.8 accepts targets within about 37 degrees of the grab
            // direction on either side.
            return dotProduct > 0.8f;
        }




        /// <summary>
        /// Draws the current clip's world-space hit boxes in red and defense boxes in green when a
        /// clip is set.
        /// </summary>
        public override void DebugDraw_DerivedCollisionObject()
        {
            Debug_DrawCollisionClip();
        }

        private void Debug_DrawCollisionClip()
        {
            if (currentCollisionClip != null)
            {
                currentCollisionClip.DebugDraw();
            }
        }
    }

}
