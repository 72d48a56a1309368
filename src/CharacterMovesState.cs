/*
 * Provides the base class for the states of one character's move machine. Each state reaches its
 * character controller and world character through the owning machine. Shared helpers read the
 * collision message queue and turn hits and throws into velocity, facing, damage, sound and
 * state-change requests, and they keep the HUD energy bars in step with energy changes. The link
 * to the machine is filled in by AddDerivedClassesParentLink, which then hands off to the derived
 * class's SetDerivedClassesParentLink; most helpers dereference that link, so it must be set
 * first. Hit velocity, knock-down properties and the thrower ID live on the controller, so all
 * states of one character share them.
 */
using System;
using SkinningSample.CharacterSpecific;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample.Collision;
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using SkinningSample.AI;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.Gamer;
using SkinningSample.GameWorld;
using SkinningSample.HUD;

namespace SkinningSample
{
    /// <summary>
    /// Abstract FSM state. Its only own data is the machine link; other per-character values are
    /// read and written on the controller through properties, so they persist when the active state
    /// changes.
    /// </summary>
    public abstract class CharacterMovesState : FSMState
    {
        /// <summary>
        /// Set from parentMachine when the machine links this state, and null before that. The
        /// controller, grab and position helpers below dereference it without checking.
        /// </summary>
        CharacterMovesMachine parentCharacterMovesMachine;

        /// <summary>
        /// Called at the end of AddDerivedClassesParentLink so a derived state can cast
        /// parentMachine to its own machine type.
        /// </summary>
        abstract protected void SetDerivedClassesParentLink();

        public UPHandleHitPriority UniversalHandleHitMessages(
            int knockDownSound, float knockDownForceMult,
            int knockBackSound, float knockBackForceMult, bool allowDamage, bool processKnockDownAsKnockBack)
        {
            // This overload discards the move-property output and passes false, so no rewritten
            // properties are ever written back through it.
            MiscMoveProperty changeMoveProperties = MiscMoveProperty.None;
            int if_Thrown_ThrowerID = 0; // un-needed
            return UniversalHandleHitMessages(knockDownSound, knockDownForceMult, knockBackSound, knockBackForceMult,
                            allowDamage, processKnockDownAsKnockBack, ref changeMoveProperties, false, ref if_Thrown_ThrowerID);
        }

        public UPHandleHitPriority UniversalHandleHitMessages(
            int knockDownSound, float knockDownForceMult,
            int knockBackSound, float knockBackForceMult, bool allowDamage, bool processKnockDownAsKnockBack,
            ref MiscMoveProperty changeMoveProperties, bool allowChangeMoveProperties, ref int if_Thrown_ThrowerID)
        {

            // Acts on the first throw, headbutt-throw or hit message in the queue and returns at
            // once. Barrier and other message types are skipped. On an empty queue, or one that
            // holds only other types, the result is NoResponse and both ref outputs are left
            // untouched.
            UPHandleHitPriority return_val = UPHandleHitPriority.NoResponse;
            CollisionMessagesQueue mes_Q = GetCharacterCollisionMessageQueue();
            var all_messages = mes_Q.GetQueue();
            foreach (CollisionMessage mes in all_messages)
            {
                // Throws set velocity and report the thrower's ID but still return NoResponse, so
                // a caller has to read if_Thrown_ThrowerID to tell that a throw happened.
                if (mes.messageType == CollisionMessageTypeEnum.ThrownInitiation)
                {
                    if (allowDamage) Energy_TakeDamage(mes);
                    if_Thrown_ThrowerID = mes.AttackerID;
                    // Fixed launch speed of 13 m/s along the message's knock direction, replacing
                    // any current hit velocity.
                    SetVelocityVector(ref mes.knockDirection, 13f);
                    // The rewritten knock-down flags reach the caller only when
                    // allowChangeMoveProperties is true.
                    ChangeKnockDownPropertiesToAvoidDominoEffect(mes, allowChangeMoveProperties, ref changeMoveProperties);
                    return return_val;
                }
                else if (mes.messageType == CollisionMessageTypeEnum.HeadbuttKnockDownThrowInitiation)
                {
                    if (allowDamage) Energy_TakeDamage(mes);
                    if_Thrown_ThrowerID = mes.AttackerID;
                    // A headbutt throw launches at 10 m/s instead of 13 and also plays the hit
                    // sound here.
                    SetVelocityVector(ref mes.knockDirection, 10f);
                    ChangeKnockDownPropertiesToAvoidDominoEffect(mes, allowChangeMoveProperties, ref changeMoveProperties);
                    AudioManager.PlaySound(SoundNames.Hit1);
                    return return_val;
                }
                else if (mes.messageType == CollisionMessageTypeEnum.Hit)
                {
                    // Damage is applied before the flags are checked, so a hit with neither
                    // KnockDown nor KnockBack still costs energy.
                    if (allowDamage) Energy_TakeDamage(mes);
                    // With processKnockDownAsKnockBack, a knock-down hit takes the knock-back
                    // path: velocity is added instead of replaced, and the result is never
                    // KnockDown.
                    if (processKnockDownAsKnockBack && EnumHelper.IsFlagSet(mes.miscProperty, MiscMoveProperty.KnockDown))
                    {
                        AudioManager.PlaySound(SoundNames.Hit1);
                        return_val = UP_Handle_MessageType_Hit_KnockBack(mes);
                    }
                    else
                    {
                        // KnockDown wins over KnockBack when both flags are set. A hit with
                        // neither flag returns NoResponse.
                        return_val = UP_Handle_MessageType_Hit(mes, ref changeMoveProperties, allowChangeMoveProperties);
                    }
                    return return_val;
                }
                else
                {
                   // barrier, collision reveal etc. can be ignored
                }
            }
            return return_val;
        }

        /// <summary>
        /// Both branches play the hit sound first. The KnockDown branch replaces velocity and
        /// facing and returns KnockDown; the KnockBack branch returns HitBack or HitBackDead.
        /// </summary>
        protected UPHandleHitPriority UP_Handle_MessageType_Hit(CollisionMessage message, ref MiscMoveProperty move_properties, bool changeMoveProperties)
        {
            UPHandleHitPriority return_val = UPHandleHitPriority.NoResponse;
            if (EnumHelper.IsFlagSet(message.miscProperty, MiscMoveProperty.KnockDown))
            {
                AudioManager.PlaySound(SoundNames.Hit1);
                UP_Handle_MessageType_Hit_KnockDown(message, ref move_properties, changeMoveProperties);
                return_val = UPHandleHitPriority.KnockDown;
            }
            else if (EnumHelper.IsFlagSet(message.miscProperty, MiscMoveProperty.KnockBack))
            {
                AudioManager.PlaySound(SoundNames.Hit1);
                return_val = UP_Handle_MessageType_Hit_KnockBack(message);
            }
            return return_val;
        }

        /// <summary>
        /// Builds the knock-down launch velocity with message.knockAmount as the speed in m/s. With
        /// KDFlag_DirectionAwayFromSource, the direction is the flat vector from the attacker's
        /// position to this character's position, so the message's own direction is ignored.
        /// Otherwise the message direction is used as is.
        /// </summary>
        private void UP_Handle_MessageType_Hit_KnockDown(CollisionMessage message, ref MiscMoveProperty move_properties, bool changeMoveProperties)
        {
            Vector3 knockDirection = new Vector3();
            if (EnumHelper.IsFlagSet(message.miscProperty, MiscMoveProperty.KDFlag_DirectionAwayFromSource))
            {
                Vector3 parent_pos = World.GetWorldCharacterPosition(message.AttackerID);
                Vector3 our_pos = GetCharacterControllerBaseClass().AIReport_GetPosition();
                knockDirection = our_pos - parent_pos;
                // Flattened before normalising, so a height difference between the two characters
                // does not tilt the push.
                knockDirection.Y = 0;
                // When SafeNormalize reports failure, for example when the two positions coincide
                // horizontally, UnitY is used as the direction instead.
                if (!GeneralMathsHelpers.SafeNormalize(ref knockDirection))
                {
                    knockDirection = Vector3.UnitY;
                }
                // Lifts the flat direction with the elevation helper using 75. The throw code
                // below uses the same helper with 55 and 40.
                knockDirection = MiscHelpers.HitElevationHelper(ref knockDirection, 75);
            }
            else
            {
                knockDirection = message.knockDirection;
            }

            SetVelocityVector(ref knockDirection, message.knockAmount);

            // The caller's move properties are overwritten only when changeMoveProperties is true.
            if (changeMoveProperties)
            {
                move_properties = ChangeKnockDownPropertiesToAvoidDominoEffect(message.miscProperty);
            }
            // Must come after SetVelocityVector, because the facing is computed from the velocity
            // just stored.
            TurnToFaceHitDirection();
        }

        private UPHandleHitPriority UP_Handle_MessageType_Hit_KnockBack(CollisionMessage message)
        {
            // Adds to the current hit velocity rather than replacing it, so repeated knock-backs
            // stack until they reach the cap in AddToVelocityVector. The character then turns to
            // face back along the push.
            UPHandleHitPriority return_val = UPHandleHitPriority.HitBack;
            Vector3 knockDirection = message.knockDirection;
            AddToVelocityVector(ref knockDirection, message.knockAmount);
            Nav_TurnToDirection(-knockDirection);
            // Damage has already been taken by the caller, so this dead check sees the post-hit
            // energy and turns the result into HitBackDead.
            if (Energy_IsDead())
            {
                return_val = UPHandleHitPriority.HitBackDead;
            }
            return return_val;
        }

        public bool UniversalProcess_HitConfirm(MoveIndentifier moveID_Connected)
        {
            CollisionMessagesQueue mes_Q = GetCharacterCollisionMessageQueue();
            // The queue decides whether the given move counts as connected.
            return mes_Q.CheckFor_HitConfirm(moveID_Connected);
        }

        /// <summary>
        /// Replaces the hit velocity with dir scaled from metres per second into per-frame units.
        /// dir is not normalised here, so its length scales the result. For example, a unit dir at
        /// 13 m/s gives 13 times MetresPerSecond_to_MPF per frame. The property setter then passes
        /// the value through RestrictVelocityVector.
        /// </summary>
        protected void SetVelocityVector(ref Vector3 dir, float speed_metre_sec)
        {
            float amount_per_60th_second = speed_metre_sec * GameWorldMetrics.WorldMetrics.MetresPerSecond_to_MPF;
            globalHitVelocityVector = dir * amount_per_60th_second;
        }

        /// <summary>
        /// By-value overload, so callers can pass a temporary vector.
        /// </summary>
        protected void SetVelocityVector(Vector3 dir, float speed_metre_sec)
        {
            SetVelocityVector(ref dir, speed_metre_sec);
        }

        /// <summary>
        /// Direction goes in XYZ and speed in m/s in W. For example, (0, 0, 1, 10) yields a Z
        /// velocity of 10 times the conversion factor and zero on X and Y.
        /// </summary>
        protected void SetVelocityVector(ref Vector4 dirXYZ_and_speedW_MPS)
        {
            float amount_per_60th_second = GameWorldMetrics.WorldMetrics.MetresPerSecond_to_MPF;
            float speed = dirXYZ_and_speedW_MPS.W * amount_per_60th_second;           
            globalHitVelocityVector = new Vector3(dirXYZ_and_speedW_MPS.X * speed, dirXYZ_and_speedW_MPS.Y * speed, dirXYZ_and_speedW_MPS.Z * speed);
        }

        protected void AddToVelocityVector(ref Vector3 dir, float speed_metre_sec)
        {
            // Starts from the current stored velocity, so earlier pushes in the same frame are
            // kept.
            Vector3 temp_velocity = globalHitVelocityVector;
            float amount_per_60th_second = speed_metre_sec * GameWorldMetrics.WorldMetrics.MetresPerSecond_to_MPF;
            temp_velocity += dir * amount_per_60th_second;

            // This compares the squared length against 0.02511961 and scales the vector down to
            // that length. The setter then applies RestrictVelocityVector as well.
            float speed = temp_velocity.LengthSquared();
            if (speed > 0.02511961f)
            {
                // Example: a sum with squared length 0.1 is scaled by sqrt(0.02511961 / 0.1),
                // about 0.501. That leaves a squared length of exactly 0.02511961 with the
                // direction unchanged.
                temp_velocity = (float)Math.Sqrt(0.02511961f / speed) * temp_velocity;
            }
            globalHitVelocityVector = temp_velocity;
        }

       

       

        /// <summary>
        /// Points the character opposite to the stored hit velocity, that is, toward where the push
        /// came from.
        /// </summary>
        protected void TurnToFaceHitDirection()
        {
            CharacterController controller = GetCharacterControllerBaseClass();
            float new_dir = AIHelpers.CalculateAngle(-globalHitVelocityVector);
            controller.Nav_SetDirectionTheCharacterIsFacing(new_dir);
        }

       
       

        /// <summary>
        /// Message-based wrapper that leaves output_MoveProperty untouched unless writeToOutput is
        /// true.
        /// </summary>
        private void ChangeKnockDownPropertiesToAvoidDominoEffect(CollisionMessage message, bool writeToOutput, ref MiscMoveProperty output_MoveProperty)
        {
            MiscMoveProperty moveProperty = message.miscProperty;
            if (writeToOutput)
            {
                output_MoveProperty = ChangeKnockDownPropertiesToAvoidDominoEffect(moveProperty);
            }
        }

        /// <summary>
        /// Rewrites knock-down flags before they are passed on. If KDFlag_TransferKnockDownAbility
        /// is set, the flags pass unchanged. If KDFlag_NoFurtherOffensiveCollisions is already set,
        /// that flag and the away-from-source and standard-knockdown flags are removed and
        /// MakeSureWeOveride is added. Otherwise KDFlag_NoFurtherOffensiveCollisions is added. So a
        /// plain KnockDown gains NoFurtherOffensiveCollisions, and a second pass strips it again.
        /// </summary>
        private MiscMoveProperty ChangeKnockDownPropertiesToAvoidDominoEffect(MiscMoveProperty moveProperty)
        {
            MiscMoveProperty return_val;
            if (EnumHelper.IsFlagSet(moveProperty, MiscMoveProperty.KDFlag_TransferKnockDownAbility))
            {
                return_val = moveProperty;
            }
            else if (EnumHelper.IsFlagSet(moveProperty, MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions))
            {
                return_val = (EnumHelper.RemoveFlag(moveProperty,
                    (MiscMoveProperty.KDFlag_DirectionAwayFromSource |
                     MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions |
                     MiscMoveProperty.KDFlag_StandardCharacterKnockDown))
                    | MiscMoveProperty.MakeSureWeOveride); // just in case...
            }
            else
            {
                return_val = moveProperty | MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions;
            }
            return return_val;
        }

       

        /// <summary>
        /// Scans every queued message, not just the first, for KnockDown or KnockBack flags
        /// regardless of message type. It then requests at most one state change, with knock-down
        /// taking precedence. A state ID of 0 turns that kind off, so with knockDown_StateId 0 a
        /// message carrying both flags falls through to the knock-back state. Returns true only
        /// when a change was requested.
        /// </summary>
        public bool UniversalCollisionMessagesDispatcher_General(int knockDown_StateId, int knockBack_StateId)
        {
            bool return_val = false;
            bool has_been_knockDown = false;
            bool has_been_knockBack = false;
            CollisionMessagesQueue q = GetCharacterCollisionMessageQueue();

            foreach (CollisionMessage message in q.GetQueue())
            {
                
                if (EnumHelper.IsFlagSet(message.miscProperty, MiscMoveProperty.KnockDown))
                {
                    has_been_knockDown = true;
                }
                if (EnumHelper.IsFlagSet(message.miscProperty, MiscMoveProperty.KnockBack))
                {
                    has_been_knockBack = true;
                }
            }

            if (has_been_knockDown && knockDown_StateId != 0)
            {
                RequestStateChange(knockDown_StateId, true);
                return true;
            }
            else if (has_been_knockBack && knockBack_StateId != 0)
            {
                RequestStateChange(knockBack_StateId, true);
                return true;
            }
            return return_val;
        }

        public bool UniversalCollisionMessagesDispatcher_KnockDownFunctionOnly(int knockDown_StateId)
        {
            // Passing 0 as the knock-back ID means only knock-down flags can cause a state change.
            return UniversalCollisionMessagesDispatcher_General(knockDown_StateId, 0);
        }

        public bool UniversalCollisionMessagesDispatcher_KnockBackOnly(int knockBack_StateId)
        {
            // Passing 0 as the knock-down ID means only knock-back flags can cause a state change.
            return UniversalCollisionMessagesDispatcher_General(0, knockBack_StateId);
        }

        public bool UniversalProcess_HasKnockedDownMessage()
        {
            CollisionMessagesQueue q = GetCharacterCollisionMessageQueue();
            // The queue's own check decides what counts as a knock-down message.
            return q.CheckFor_KnockDownMessageInQueue();
        }

        /// <summary>
        /// True as soon as any queued message carries KnockDown or KnockBack. Messages with neither
        /// flag, such as barriers, do not count.
        /// </summary>
        public bool UniversalProcess_AnyHitTaken()
        {
            CollisionMessagesQueue q = GetCharacterCollisionMessageQueue();
            foreach (CollisionMessage message in q.GetQueue())
            {
                if (EnumHelper.IsFlagSet(message.miscProperty, MiscMoveProperty.KnockDown))
                {
                    return true;
                }
                if (EnumHelper.IsFlagSet(message.miscProperty, MiscMoveProperty.KnockBack))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Plays the given sound at most once per call, however many hit messages are queued.
        /// </summary>
        public void UniversalProcess_PlaySoundOnAnyHitTaken(SoundNames sound)
        {
            CollisionMessagesQueue q = GetCharacterCollisionMessageQueue();
            foreach (CollisionMessage message in q.GetQueue())
            {
                if (EnumHelper.IsFlagSet(message.miscProperty, MiscMoveProperty.KnockDown))
                {
                    AudioManager.PlaySound(sound);
                    return;
                }
                if (EnumHelper.IsFlagSet(message.miscProperty, MiscMoveProperty.KnockBack))
                {
                   AudioManager.PlaySound(sound);
                   return;
                }
            }
        }

        /// <summary>
        /// Both properties read the machine's pending flag, so a handler can skip further requests
        /// once one is already pending.
        /// </summary>
        public bool HaveNotRequestedStateChangeThisFrame
        {
            get
            {
                return !IsStateChangePending;
            }
        }

        public bool HaveRequestedStateChangeThisFrame
        {
            get
            {
                return IsStateChangePending;
            }
        }

        protected CharacterMovesState()
        {
            parentCharacterMovesMachine = null;
        }

        /// <summary>
        /// Stored on the controller, so it survives state changes. Every write passes through
        /// HitResponses.RestrictVelocityVector, so the stored value can differ from the one
        /// assigned.
        /// </summary>
        protected Vector3 globalHitVelocityVector
        {
            get
            {
                return GetCharacterControllerBaseClass().globalHitVelocityVector;
            }
            set
            {
                GetCharacterControllerBaseClass().globalHitVelocityVector = HitResponses.RestrictVelocityVector(ref value);
            }
        }

       
        /// <summary>
        /// Thin pass-throughs to controller fields, so these values outlive the current state.
        /// </summary>
        protected MiscMoveProperty KnockDownPropertiesToTransfer
        {
            get
            {
                return GetCharacterControllerBaseClass().knockDownPropertiesToTransfer;
            }
            set
            {
                GetCharacterControllerBaseClass().knockDownPropertiesToTransfer = value;
            }
        }

        protected int ThrowerThrowerID
        {
            get
            {
                return GetCharacterControllerBaseClass().throwerThrowerID;
            }
            set
            {
                GetCharacterControllerBaseClass().throwerThrowerID = value;
            }
        }

        /// <summary>
        /// Sealed so that every derived state gets the base link before its own hook runs. If
        /// parentMachine is not a CharacterMovesMachine, the as-cast leaves the link null.
        /// </summary>
        protected sealed override void AddDerivedClassesParentLink()
        {
            parentCharacterMovesMachine = parentMachine as CharacterMovesMachine;
            SetDerivedClassesParentLink();
        }

        
        /// <summary>
        /// Needs the link to be set. GetPlayerCharacterInput is the only helper here that checks
        /// for a missing machine.
        /// </summary>
        public CharacterController GetCharacterControllerBaseClass()
        {
            return parentCharacterMovesMachine.parentCharacterController ;
        }

        public void SetAbilityToGrabAndBeGrabbed(bool able_to_grab, bool able_to_be_grabbed)
        {
            parentCharacterMovesMachine.parentCharacterController.grabCoupling.SetAbilityToGrabAndBeGrabbed(able_to_grab, able_to_be_grabbed);
        }

        /// <summary>
        /// Applies one flag to both grabbing and being grabbed.
        /// </summary>
        public void SetAbilityToGrabAndBeGrabbed(bool able_to_grab_to_be_grabbed)
        {
            parentCharacterMovesMachine.parentCharacterController.grabCoupling.SetAbilityToGrabAndBeGrabbed(able_to_grab_to_be_grabbed, able_to_grab_to_be_grabbed);
        }

        public void SetAbilityToGrab(bool able_to_grab)
        {
            parentCharacterMovesMachine.parentCharacterController.grabCoupling.SetAbilityToGrab(able_to_grab);
        }

        public void SetAbilityToBeGrabbed(bool able_to_be_grabbed)
        {
            parentCharacterMovesMachine.parentCharacterController.grabCoupling.SetAbilityToBeGrabbed(able_to_be_grabbed);
        }

        public Vector3 GetCharacterPosition()
        {
            return parentCharacterMovesMachine.parentCharacterController.axes.GetPosition() ;
        }

        public float GetCharacterDirection()
        {
            return parentCharacterMovesMachine.parentCharacterController.AIReport_GetDirection();
        }

        public CharacterCollisionObject GetCharacterCollisionObject()
        {
            return parentCharacterMovesMachine.parentCharacterController.characterCollisionObject;
        }

        public CollisionMessagesQueue GetCharacterCollisionMessageQueue()
        {
            return parentCharacterMovesMachine.parentCharacterController.GetCharacterCollisionMessageQueue();
        }

        public WorldCharacter GetWorldCharacterParent()
        {
            return parentCharacterMovesMachine.parentCharacterController.GetWorldCharacterParent();
        }

        public PlayerSide GetCharacterScreenSide()
        {
            WorldCharacter thisChar = GetWorldCharacterParent();
            return thisChar.PlayerScreenSide;
        }

        public CharacterNames GetCharactersName()
        {
            WorldCharacter thisChar = GetWorldCharacterParent();
            return thisChar.CharactersName;
        }

        public bool IsCharactersNamed(CharacterNames thisName)
        {
            WorldCharacter thisChar = GetWorldCharacterParent();
            return thisChar.CharactersName == thisName;
        }

        /// <summary>
        /// The world reference number is cast straight to the CharacterWorldIDs enum.
        /// </summary>
        public CharacterWorldIDs GetWorldCharacterID()
        {
            WorldCharacter character = GetWorldCharacterParent();
            return (CharacterWorldIDs)character.referenceNumber;
        }

        public int GetWorldCharacterIDInteger()
        {
            WorldCharacter character = GetWorldCharacterParent();
            return character.referenceNumber;
        }
           
        public void AddSpeechBubble(string text)
        {
            // Defaults to 60 frames. The float overload converts seconds at 60 frames each, so 2.5
            // s becomes 150 frames, and any fraction of a frame is dropped by the int cast.
            AddSpeechBubble(text, 60);
        }

        public void AddSpeechBubble(string text, float time_seconds_visible)
        {
            AddSpeechBubble(text, (int)(time_seconds_visible * 60));
        }

        public void AddSpeechBubble(string text, int frames_to_be_drawn)
        {
            CharacterController controller = GetCharacterControllerBaseClass();
            float horiz_offset = 0.12f;
            float vertOffset = -0.85f;
            // The two offsets combine to (0.12, 1.6, 0) from the character's position, because
            // 2.45 + (-0.85) = 1.6.
            Vector3 pos = controller.axes.GetPosition() + new Vector3(0 + horiz_offset, 2.45f + vertOffset, 0);
            HUDManager.AddSpeechBubble(text, pos, frames_to_be_drawn);
        }

        public void Energy_ResetEnergyToFullLife()
        {
            WorldCharacter character = GetWorldCharacterParent();
            int fullLifeGaugeAmount = character.Energy_GetFullLifeGaugeAmount();

            int newEnergy_Level = character.Energy_GetEnergyLevel();
            if (fullLifeGaugeAmount != newEnergy_Level)
            {
                return;
            }

            if (character.IsGoodie)
            {
                HUDManager.UpdatePlayerEnergyBar(character.PlayerScreenSide, newEnergy_Level, newEnergy_Level, fullLifeGaugeAmount);
            }
        }

        public void Energy_ReduceEnergy(int damage)
        {
            int initialEnergyDamageLevel, newEnergy_Level, fullLifeGaugeAmount;
            WorldCharacter character = GetWorldCharacterParent();
            fullLifeGaugeAmount = character.Energy_GetFullLifeGaugeAmount();
            // The old level is read before damage so the HUD gets both old and new levels. Only
            // goodies get a bar update here.
            initialEnergyDamageLevel = character.Energy_GetEnergyLevel();

            newEnergy_Level = character.Energy_TakeDamage(damage);

            if (character.IsGoodie)
            {
                HUDManager.UpdatePlayerEnergyBar(character.PlayerScreenSide, initialEnergyDamageLevel, newEnergy_Level, fullLifeGaugeAmount);
            }
        }

        /// <summary>
        /// Takes into account which character hit us.
        /// Updates the HUD.
        /// </summary>
        public void Energy_TakeDamage(CollisionMessage collision_info)
        {
            // Unlike Energy_ReduceEnergy, a non-goodie also gets an enemy energy bar, keyed by its
            // world ID and the attacker's ID.
            int initialEnergyDamageLevel, newEnergy_Level, fullLifeGaugeAmount;
            WorldCharacter character = GetWorldCharacterParent();
            fullLifeGaugeAmount = character.Energy_GetFullLifeGaugeAmount();
            initialEnergyDamageLevel = character.Energy_GetEnergyLevel();

            newEnergy_Level = character.Energy_TakeDamage(collision_info);
            
            if (character.IsGoodie)
            {
                HUDManager.UpdatePlayerEnergyBar(character.PlayerScreenSide, initialEnergyDamageLevel, newEnergy_Level, fullLifeGaugeAmount);
            }
            else
            {
                HUDManager.AddEnemyEnergyBar((int)character.CharactersWorldID, collision_info.AttackerID, initialEnergyDamageLevel, newEnergy_Level, fullLifeGaugeAmount);
            }
        }

        public void Energy_ReplenishEnergy(PickupItemType pickupType)
        {
            WorldCharacter character = GetWorldCharacterParent();
            character.Energy_ReplenishEnergy(pickupType);
            int fullLifeGaugeAmount = character.Energy_GetFullLifeGaugeAmount();
            int newEnergy_Level = character.Energy_GetEnergyLevel();
            // Passes the new level as both old and new values of the bar.
            HUDManager.UpdatePlayerEnergyBar(character.PlayerScreenSide, newEnergy_Level, newEnergy_Level, fullLifeGaugeAmount);
        }

        public void Energy_SetEnergyToJustAboveDead()
        {
            WorldCharacter character = GetWorldCharacterParent();
            character.Energy_SetEnergyToJustAboveDead();
            int fullLifeGaugeAmount = character.Energy_GetFullLifeGaugeAmount();
            int newEnergy_Level = character.Energy_GetEnergyLevel();
            HUDManager.UpdatePlayerEnergyBar(character.PlayerScreenSide, newEnergy_Level, newEnergy_Level, fullLifeGaugeAmount);
        }

        public bool Energy_IsDead()
        {
            WorldCharacter character = GetWorldCharacterParent();
            return character.Energy_IsDead();
        }

        public float Energy_GetEnergyLevel_ZeroToOne()
        {
            WorldCharacter character = GetWorldCharacterParent();
            return character.Energy_GetEnergyLevel_ZeroToOne();
        }

        public void Energy_DropCarriedItem()
        {
            WorldCharacter character = GetWorldCharacterParent();
            character.Energy_DropCarriedItem();
        }

        public void Scoring_AddScore(int amount)
        {
            WorldCharacter character = GetWorldCharacterParent();
            GamePlayers.IncreaseScore(character.PlayerScreenSide, amount);
        }

        private void RegisterDeath()
        {
            WorldCharacter character = GetWorldCharacterParent();
            World.LevelEvents.RecordEvent_CharacterDied(character.CharactersWorldID);
        }

        public void Energy_CharacterJustDied_DropItems_MarkForRemoval()
        {
            // Carried items are dropped and the death is recorded before the fade-out starts and
            // the personal area is switched off.
            Energy_DropCarriedItem();
            RegisterDeath();
            CharacterController controller = GetCharacterControllerBaseClass();
            controller.StartFadingOutThenMarkToBeRemovedFromWorld();
            controller.SetPersonalArea_Active(false);
        }

        public void UniversalProcessThrows_ShoulderThrow_HeadbuttThrow_FromGrabCoupling_2(GrabCoupling mes, bool isHeadbuttThrow, MoveIDs move_ID, int changeStateTo)
        {
            // Does nothing unless the grab coupling is still coupled.
            if (mes.IsCoupled == false)
            {
                return;
            }

            // Requests the new state first, then converts the coupling's throw angle into a
            // direction vector.
            RequestStateChange(changeStateTo, true);

            CharacterCollisionObject collisionObject = GetCharacterCollisionObject();
            CharacterController controller = GetCharacterControllerBaseClass();
            CollisionMessagesQueue mesQ = GetCharacterCollisionMessageQueue();

            Vector3 throw_direction = AIHelpers.CalculateDirectionVector(mes.throwDirection);

            if (!isHeadbuttThrow)
            {
                // A shoulder throw lifts the direction by 55 and a headbutt throw by 40. Both
                // queue a being-thrown message in this character's own queue, naming the opponent
                // and carrying a fresh individual move number.
                int throwVerticalIncremement = 55;               
                throw_direction = MiscHelpers.HitElevationHelper(ref throw_direction, throwVerticalIncremement);
                mesQ.AddMessageToQueue_BeingThrown(mes.OpponentWorldID, MiscHelpers.GenerateIndividualMoveNumber(), move_ID, throw_direction, false);                   
            }
            else
            {
                throw_direction = MiscHelpers.HitElevationHelper(ref throw_direction, 40);
                mesQ.AddMessageToQueue_BeingThrown(mes.OpponentWorldID, MiscHelpers.GenerateIndividualMoveNumber(), move_ID, throw_direction, true); 
            }

            // Decouples last, after the coupling's direction and opponent ID have been read.
            controller.grabCoupling.DeCouple();
        }

        private void UP_LaunchIntoAir(int attacker_worldItemID, int individual_move_number, MoveIDs move_Id, Vector3 direction, bool headbutt)
        {
            Vector3 knockDirection = new Vector3();
            ThrowerThrowerID = attacker_worldItemID;
            KnockDownPropertiesToTransfer = ChangeKnockDownPropertiesToAvoidDominoEffect(MiscMoveProperty.KnockDown);
            
            knockDirection = direction;
            SetVelocityVector(ref knockDirection, 8f);
            TurnToFaceHitDirection();
        }
      
        

        /// <summary>
        /// Leaves facing unchanged when the stick registers no direction.
        /// </summary>
        public void Nav_TurnToJoystickDirectionIfPossible()
        {
            CharacterInput input = GetPlayerCharacterInput();
            CharacterController controller = GetCharacterControllerBaseClass();

            if (input.IsStickRegisteringADirection)
            {
                controller.Nav_SetDirectionTheCharacterIsFacing(input.DirectionPointing);
            }
        }

       

        public void Nav_TurnToDirection(Vector3 dir)
        {
            CharacterController controller = GetCharacterControllerBaseClass();
            controller.Nav_SetDirectionTheCharacterIsFacing(ref dir);
        }

        public void Nav_TurnToDirection(float dir)
        {
            CharacterController controller = GetCharacterControllerBaseClass();
            controller.Nav_SetDirectionTheCharacterIsFacing(dir);
        }

        /// <summary>
        /// Returns a new default input when the state is not linked, so callers always receive an
        /// object.
        /// </summary>
        public CharacterInput GetPlayerCharacterInput()
        {
            if (parentCharacterMovesMachine == null)
            {
                return new CharacterInput();
            }

            if (parentCharacterMovesMachine.parentCharacterController == null)
            {
                return new CharacterInput();
            }

            return parentCharacterMovesMachine.parentCharacterController.HackPlayerInput.GetCharacterInput();
        }

        /// <summary>
        /// Falls back to PlayerIndex.One when there is no controller or no input source.
        /// </summary>
        public Microsoft.Xna.Framework.PlayerIndex Rumble_GetOurJoystickIndex()
        {
            if (parentCharacterMovesMachine.parentCharacterController == null)
            {
                return PlayerIndex.One;
            }

            if (parentCharacterMovesMachine.parentCharacterController.HackPlayerInput == null)
            {
                return PlayerIndex.One;
            }
            return parentCharacterMovesMachine.parentCharacterController.HackPlayerInput.GetPlayerIndex();
        }
      
        public void UpdateAI()
        {
            CharacterController controller = GetCharacterControllerBaseClass();
            controller.UpdateAI();
        }

        public void ClearLastHitsQueue()
        {
            GetCharacterCollisionMessageQueue().ClearLastHitsQueue();
        }

        

    }
}
