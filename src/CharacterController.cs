/*
 * Provides the shared per-character logic for a fighting game: world placement and facing,
 * collision-volume upkeep, pill effects, fade-out and flash counters, animation blending, and the
 * queries and commands an AI uses. Subclasses supply the state machine, the animation and
 * collision setup, and the per-frame animation update through the abstract methods. Each frame,
 * Update drives either the human or the AI branch through the move state machine, then moves the
 * personal-area volumes and ticks the counters. Update_TransformAnimationAndCollision then places
 * the full collision volumes and updates animation. HACK_DRAW reads the alpha, flash and colour
 * values those counters produce. The constructor or Refresh must run first, and a collision object
 * must be attached before any update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

using EddsXNAPatternsV2;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.CharacterSpecific;
using SkinningSample.Collision;
using SkinningSample.GameWorld;
using SkinningSample.AI;
using SkinningSample.Background;

namespace SkinningSample
{
    /// <summary>
    /// Abstract Character Controller
    /// </summary>
    public abstract class CharacterController
    {
    #region FIELDS
        /// <summary>
        /// params
        /// </summary>
        private CharacterNames charactersName;
        /// <summary>
        /// Chooses the branch in Update: Human or AI each run the move state machine, and NotSet
        /// skips it while still updating the collision volumes and counters.
        /// </summary>
        public PlayerControllerType playerType;

        /// <summary>
        /// Animation Model Controller
        /// </summary>
        public AnimModelController animModelController;
        /// <summary>
        /// Set by the subclass during the animation and collision setup;
        /// InitialiseCharacterSpecific_Animation_CollisionDetection and the draw methods
        /// dereference it.
        /// </summary>
        protected BGameAnimModel animModel;
        /// <summary>
        /// When non-null after subclass setup,
        /// InitialiseCharacterSpecific_Animation_CollisionDetection loads this texture onto
        /// animModel.
        /// </summary>
        protected String customTextureName;

        /// <summary>
        /// Collision Object
        /// </summary>
        public CharacterCollisionObject characterCollisionObject;

        /// <summary>
        /// Links To World Character
        /// </summary>
        private WorldCharacter worldCharacterParent;
        /// <summary>
        /// Used for Special Characters
        /// </summary>
        public WorldCharacterSpecialProperty specialCharacterProperty;

        /// <summary>
        /// Links To AI Controller
        /// </summary>
        private AIPlayer aIPlayerController;

        /// <summary>
        /// Current AXES
        /// </summary>
        public Axes3D axes;	//made public for XBox360 port

        /// <summary>
        /// Variables controlling direction and facing.
        /// </summary>
        public float directionFacing;	//made public for XBox360 port
        /// <summary>
        /// Reset to zero by the constructor and Refresh; nothing else in this class reads or writes
        /// these walk fields.
        /// </summary>
        public float directionSpeed;
        public bool useIndependentWalkDirection;
        public float independentWalkDirection;

        /// <summary>
        /// Vector of the direction and magnitude the character is currently being pushed, via a hit.
        /// </summary>
        public Vector3 globalHitVelocityVector;	//made public for XBox360 port

        /// <summary>
        /// Used when overriding next transition states
        /// </summary>
        public MiscMoveProperty knockDownPropertiesToTransfer;
        /// <summary>
        /// Cleared to zero by the constructor and Refresh and otherwise not read or written here.
        /// </summary>
        public int throwerThrowerID;

        /// <summary>
        /// AI Sets and Clears these
        /// </summary>
        private CharacterMessageQueue AICommandMessages;
        /// <summary>
        /// Allocated once in the constructor and cleared by Refresh, so the same instances are
        /// reused across refreshes.
        /// </summary>
        private CharacterMessage MoveConnectionMessages;

        /// <summary>
        /// Collated Collision Messages for looking at.
        /// </summary>
        private CharacterMessage HitsBeingTakenMessages;

        /// <summary>
        /// Character Moves State Machine.
        /// </summary>
        protected CharacterMovesMachine moveStates;

        /// <summary>
        /// Attached Human Player.
        /// </summary>
        public PlayerInput HackPlayerInput;	//made public for XBox360 port

        /// <summary>
        /// Grab Controller
        /// </summary>
        public GrabCoupling grabCoupling;

        /// <summary>
        /// Animations
        /// </summary>
        private AnimClip lastAnimClipPlayed;
        /// <summary>
        /// Captured from the clip's timeline when BlendAnimClipsOverwrite stores the clip.
        /// </summary>
        private float lastAnimClipPlayedPosition;  // 0 to 1

        /// <summary>
        /// Fading In and Wind Up Texture Cycle
        /// </summary>
        public float fadeOutAlpha;	//made public for XBox360 port
        /// <summary>
        /// Derived each frame in UpdateFlashAndDeathCounters as the hit-flash alpha times 0.3, then
        /// handed to the model as WhiteAddition.
        /// </summary>
        public float whiteFlash;	//made public for XBox360 port
        /// <summary>
        /// Reset to zero and copied to the model in HACK_DRAW; nothing in this class changes it
        /// otherwise.
        /// </summary>
        public float textureCycle;	//made public for XBox360 port
        public FlashWhiteCounter hitFlashCounter;
        public TextFader pillStateFlashCounter;
        /// <summary>
        /// RGB tint chosen by TakePill for each effect and zeroed when the effect clears. HACK_DRAW
        /// sends it to the model as SpecialFlashColour.
        /// </summary>
        private Vector3 pillStateFlashColour;

        /// <summary>
        /// Counter For How Many Frames Until Character Marked To Be Removed From World.
        /// </summary>
        public CounterStopAtEnd TimeTillRemovalCounter;

        /// <summary>
        /// Current Pill Effect - Drunkeness And Rage Etc
        /// </summary>
        private CounterStopAtEnd pillEffectTimer;
        /// <summary>
        /// Only one effect is active at a time; TakePill clears any current effect before storing
        /// the new one.
        /// </summary>
        private PillEffect pillEffect;

        /// <summary>
        /// Called last in Refresh, after every shared field has been reset, so overrides see a
        /// clean base state.
        /// </summary>
        public abstract void RefreshConstruct(WorldCharacterSpecialProperty special);
        /// <summary>
        /// Runs from the base constructor, before the derived constructor body, so the override can
        /// rely only on base fields assigned before that call and on its own field initialisers.
        /// </summary>
        protected abstract void InitialiseCharacterSpecific_StateMachine();
        
        /// <summary>
        /// Expected to assign animModel and animModelController. The public wrapper calls it and
        /// then applies any custom texture.
        /// </summary>
        protected abstract void InitialiseCharacterSpecific_AnimationAndCollisionDetection();

        /// <summary>
        /// Declared for subclasses, but no member of this class calls it.
        /// </summary>
        protected abstract void CharacterSpecificUpdate();
        /// <summary>
        /// Called from Update_TransformAnimationAndCollision after the collision volumes are moved
        /// into world space.
        /// </summary>
        protected abstract void UpdateAnimControllers();

    #endregion

    #region PROPERRTIES
        /// <summary>
        /// Turns true once a removal countdown started by
        /// StartFadingOutThenMarkToBeRemovedFromWorld reaches its end.
        /// </summary>
        public bool MarkedForDeletion { get { return TimeTillRemovalCounter.IsAtEnd; } }
        public bool IsRaging { get { return pillEffect == PillEffect.Powerful; } }
        public bool IsDrunken { get { return pillEffect == PillEffect.Drunk; } }
        /// <summary>
        /// Compares against TestDummyCharacterStates IDs whatever the concrete subclass is, and
        /// returns false until a state machine exists.
        /// </summary>
        public bool IsDroppingDownFromSkyNewLife
        {
            get
            {
                if (moveStates == null)
                    return false;
                int id = moveStates.GetCurrentStateID();
                return id == (int)TestDummyCharacterStates.DropDown;
            }
        }

        /// <summary>
        /// True for the four knocked-down, lying, getting-up and dead state IDs, again using
        /// TestDummyCharacterStates numbering.
        /// </summary>
        public bool IsHumanGrounded
        {
            get
            {
                if (moveStates == null)
                    return false;
                int id = moveStates.GetCurrentStateID();
                return id == (int)TestDummyCharacterStates.KnockDown ||
                       id == (int)TestDummyCharacterStates.Grounded ||
                       id == (int)TestDummyCharacterStates.GetUp ||
                       id == (int)TestDummyCharacterStates.KnockedDead;
            }
        }

        /// <summary>
        /// Uses LeroyCharacterStates numbering, so the ID test only has that meaning when the state
        /// machine uses those IDs.
        /// </summary>
        public bool HackOnlyLeroy_IsInWalkStance
        {
            get
            {
                if (moveStates == null)
                    return false;
                int id = moveStates.GetCurrentStateID();
                return id == (int)LeroyCharacterStates.WalkAndStance;
            }
        }
    #endregion

    #region INITIALIZE
        /// <summary>
        /// Puts every field into a known start state. The subclass state machine is built partway
        /// through, so fields assigned after InitialiseStateMachine, such as the message queues,
        /// grabCoupling and counters, are still unset while that override runs.
        /// </summary>
        public CharacterController(CharacterNames name, WorldCharacterSpecialProperty special)
        {
            charactersName = name;
            playerType = PlayerControllerType.NotSet;
            specialCharacterProperty = special;

            animModelController = null;
            animModel = null;
            customTextureName = null;

            characterCollisionObject = null;
            worldCharacterParent = null;
            aIPlayerController = null;

            axes = new Axes3D();

            directionFacing = 0;
            directionSpeed = 0;
            useIndependentWalkDirection = false;
            independentWalkDirection = 0;

            globalHitVelocityVector = Vector3.Zero;

            knockDownPropertiesToTransfer = MiscMoveProperty.None;

            throwerThrowerID = 0;

            moveStates = null;

            HackPlayerInput = null;

            // Builds moveStates through the subclass override; the null assigned above stays only
            // if the override does not set it.
            InitialiseStateMachine();

            HackPlayerInput = null;

            AICommandMessages = new CharacterMessageQueue();
            MoveConnectionMessages = new CharacterMessage();
            HitsBeingTakenMessages = new CharacterMessage();

            grabCoupling = new GrabCoupling();

            lastAnimClipPlayed = null;
            lastAnimClipPlayedPosition = 0;

            fadeOutAlpha = 1.0f;
            whiteFlash = 0;
            textureCycle = 0;
            hitFlashCounter = new FlashWhiteCounter();
            // Flash fader constructed with (10, 10); pill effects start and stop it, and its Alpha
            // drives the colour cycle in HACK_DRAW.
            pillStateFlashCounter = new TextFader(10, 10);
            pillStateFlashColour = Vector3.Zero;

            // Created with length 10 but not started, so MarkedForDeletion stays false until the
            // fade-out is started explicitly.
            TimeTillRemovalCounter = new CounterStopAtEnd(10);

            // Zero-length and not started; TakePill sets a real length and starts it.
            pillEffectTimer = new CounterStopAtEnd(0);
            pillEffect = PillEffect.NoEffect;
        }

        /// <summary>
        /// Reuses an existing controller for a new life. It mirrors the constructor but resets the
        /// kept objects (animation controller, axes, state machine, queues) instead of reallocating
        /// them, so animModelController and moveStates must already be non-null.
        /// </summary>
        internal void Refresh(WorldCharacterSpecialProperty special)
        {
            playerType = PlayerControllerType.NotSet;
            specialCharacterProperty = special;

	        // Dereferenced without a check; the subclass animation setup must have run before any
	        // Refresh.
	        animModelController.Refresh();

            // Detaching the collision object, world parent and AI means the caller must attach
            // them again before the next Update, which uses the collision object unguarded.
            characterCollisionObject = null;
            worldCharacterParent = null;
            aIPlayerController = null;

            axes.Reset();

            directionFacing = 0;
            directionSpeed = 0;
            useIndependentWalkDirection = false;
            independentWalkDirection = 0;

            globalHitVelocityVector = Vector3.Zero;

            knockDownPropertiesToTransfer = MiscMoveProperty.None;

            throwerThrowerID = 0;

            HackPlayerInput = null;
            moveStates.RefreshCharacterMovesMachine();

            HackPlayerInput = null;

            AICommandMessages.ClearQueue();
            MoveConnectionMessages.Clear();
            HitsBeingTakenMessages.Clear();

            grabCoupling.ClearMessages();

            lastAnimClipPlayed = null;
            lastAnimClipPlayedPosition = 0;

            fadeOutAlpha = 1.0f;
            whiteFlash = 0;
            textureCycle = 0;
            // Counters are recreated rather than reset, returning flash, fade and pill timing to
            // the same starting values the constructor uses.
            hitFlashCounter = new FlashWhiteCounter();
            pillStateFlashCounter = new TextFader(10, 10);
            pillStateFlashColour = Vector3.Zero;

            TimeTillRemovalCounter = new CounterStopAtEnd(10);

            pillEffectTimer = new CounterStopAtEnd(0);
            pillEffect = PillEffect.NoEffect;

            RefreshConstruct(special);

        }

        public void Clear()
        {
            /* Not Used */
        }
    #endregion

    #region GET AND SET
        private PlayerControllerType PlayerType { get { return playerType; } }
        public CharacterNames CharactersName { get { return charactersName; } }

        public void SetHumanPlayer(PlayerInput player) { HackPlayerInput = player; }

        public void SetCharacterCollisionObject(CharacterCollisionObject obj) { characterCollisionObject = obj; }
        public CharacterCollisionObject GetCharacterCollisionObject() { return characterCollisionObject; }
        /// <summary>
        /// Requires a collision object; unlike the SetCurrentCollisionClip overloads, there is no
        /// null check.
        /// </summary>
        public CollisionMessagesQueue GetCharacterCollisionMessageQueue() { return characterCollisionObject.GetCollisionMessagesQueue(); }

        /// <summary>
        /// Passes the parent to grabCoupling too, so grab handling can refer to the owning world
        /// character.
        /// </summary>
        public void SetWorldCharacterParent(WorldCharacter parent) { worldCharacterParent = parent; grabCoupling.SetWorldCharacterParent(parent); }
        public WorldCharacter GetWorldCharacterParent() { return worldCharacterParent; }
        /// <summary>
        /// Both ID getters read referenceNumber from the parent, so they require
        /// SetWorldCharacterParent to have been called with a non-null parent.
        /// </summary>
        public int GetWorldCharacterIDInteger() { return worldCharacterParent.referenceNumber; }
        public CharacterWorldIDs GetWorldCharacterID() { return (CharacterWorldIDs)worldCharacterParent.referenceNumber; }

        /// <summary>
        /// Public entry for the subclass animation and collision setup. After the override runs, a
        /// custom texture name replaces the model's texture, and FireAndIce controllers also get
        /// their model flag set first.
        /// </summary>
        public void InitialiseCharacterSpecific_Animation_CollisionDetection()
        {
            //hack_mode
            InitialiseCharacterSpecific_AnimationAndCollisionDetection();
            if (customTextureName != null)
            {
                if (this is FireAndIceCharacterController)
                    animModel.hack_isFireIceModel = true;
                animModel.xnaTexture = AnimationModelManager.LoadTexture(customTextureName);
            }
            //hack_mode_end
        }

        public void SetPersonalArea_Active(bool status)
        {
            if (characterCollisionObject == null)
                return;
            characterCollisionObject.PersonalArea_Active(status);
        }
        /// <summary>
        /// Every SetCurrentCollisionClip overload forwards to the collision object and silently
        /// does nothing when none is attached, so calls made before attachment or after Refresh are
        /// dropped.
        /// </summary>
        public void SetCurrentCollisionClip(CharacterCollisionClip collisionClip)
        {
            if (characterCollisionObject == null)	// traps critical null error
                return;
            characterCollisionObject.SetCurrentCollisionClip(collisionClip);
        }
        public void SetCurrentCollisionClip(int individual_move_number, CharacterCollisionClip collisionClip)
        {
            if (characterCollisionObject == null)	// traps critical null error
                return;
            characterCollisionObject.SetCurrentCollisionClip(individual_move_number, collisionClip);
        }
        public void SetCurrentCollisionClip(int individual_move_number, MiscMoveProperty override_MiscMoveProperty, Vector3 pos_or_dir, CharacterCollisionClip collisionClip)
        {
            if (characterCollisionObject == null)	// traps critical null error
                return;
            characterCollisionObject.SetCurrentCollisionClip(individual_move_number, override_MiscMoveProperty, pos_or_dir, collisionClip);
        }
        public void SetCurrentCollisionClip(int individual_move_number, MiscMoveProperty override_MiscMoveProperty, CharacterCollisionClip collisionClip)
        {
            if (characterCollisionObject == null)	// traps critical null error
                return;
            characterCollisionObject.SetCurrentCollisionClip(individual_move_number, override_MiscMoveProperty, collisionClip);
        }
        public void SetCurrentCollisionClip(int individual_move_number, MiscMoveProperty override_MiscMoveProperty, int doNotCollideWithCharacterID, CharacterCollisionClip collisionClip)
        {
            if (characterCollisionObject == null)	// traps critical null error
                return;
            characterCollisionObject.SetCurrentCollisionClip(individual_move_number, override_MiscMoveProperty, doNotCollideWithCharacterID, collisionClip);
        }
        public void SetCurrentCollisionClip_ToNull()
        {
            if (characterCollisionObject == null)	// traps critical null error
                return;
            characterCollisionObject.SetCurrentCollisionClip_ToNull();
        }
        
        public void ClearGrabAndGrabbableStatus()
        {
            // Called at the start of each human and AI update, so grab abilities are switched off
            // every frame and must be re-enabled during that frame's state update to stay on.
            grabCoupling.SetAbilityToGrabAndBeGrabbed(false, false);
        }

        /// <summary>
        /// Treats any height below 0.01 as standing on the ground. For example, a Y of 0.005 zeroes
        /// the hit velocity and returns true, while a Y of 0.02 leaves the velocity as it is and
        /// returns false.
        /// </summary>
        public bool ClearHitVelocityIfOnGround()
        {
            float yPosition = axes.GetPosition().Y;
            if (yPosition < 0.01f)
            {
                globalHitVelocityVector = Vector3.Zero;
                return true;
            }
            return false;
        }
    #endregion

    #region GENERAL FUNCTIONS
        private void InitialiseStateMachine()
        {
            InitialiseCharacterSpecific_StateMachine();
        }

        public void HandleInput()
        {
            // HACK - controller human player
            HackPlayerInput.Update();
        }

        /// <summary>
        /// Only takes effect for a character with a human input attached. In that case it passes
        /// the same flag on to the collision object's rage-mode state as well.
        /// </summary>
        public void SetDrunkenInputState(bool drunk)
        {
            if (HackPlayerInput != null)
            {
                HackPlayerInput.SetDrunkenInputState(drunk);
                characterCollisionObject.SetRageModeState(drunk);
            }
        }

        public void SetRageModeState(bool rage)
        {
            if (characterCollisionObject != null)
                characterCollisionObject.SetRageModeState(rage);
        }

        /// <summary>
        /// Clamps depth into the range 0 to the background play-area width and writes the position
        /// back. For example, with a width of 10, a Z of 12 becomes 10 and a Z of -1 becomes 0. X
        /// and Y are left unchanged.
        /// </summary>
        public void RestrictToBackgroundDefaultHandler()
        {
            Vector3 v = axes.GetPosition();
            float backgroundPlayAreaWidth = World.BG.GetBackgroundPlayAreaWidth();
            if (v.Z > backgroundPlayAreaWidth)
                v.Z = backgroundPlayAreaWidth;
            if (v.Z < 0)
                v.Z = 0.0f;
            axes.SetPosition(ref v);
        }

        /// <summary>
        /// The camera helper adjusts the point in place using a 0.5 margin; the position is written
        /// back only when it reports a change.
        /// </summary>
        public void RestrictToCameraFrustum(BackgroundStageCamera bgsc)
        {
            Vector3 v = axes.GetPosition();
            if (bgsc.RestrictPointToLeftAndRightPlane(ref v, 0.5f))
                axes.SetPosition(ref v);
        }

        public void AttemptingGrab(bool attempting, Vector3 world_direction)
        {
            if (characterCollisionObject == null)
                return;
            characterCollisionObject.AttemptingGrab(attempting, ref world_direction);
        }

        /// <summary>
        /// Hack code
        /// </summary>
        private void DecodeInput()
        {    
        }
        /// <summary>
        /// Returns a freshly constructed input with default contents and is not called within this
        /// class.
        /// </summary>
        private CharacterInput GetCurrentJoypadInput()
        {
            CharacterInput input = new CharacterInput();

            return input;
        }
#endregion

    #region UPDATE
        /// <summary>
        /// Per-frame logic pass: it runs the player-type branch, then moves only the personal-area
        /// volumes, then ticks flash and removal counters. The full collision volumes and animation
        /// are updated separately in Update_TransformAnimationAndCollision.
        /// </summary>
        internal void Update()
        {
            if (PlayerType == PlayerControllerType.Human)
                UpdateHumanPlayer();
            else if (PlayerType == PlayerControllerType.AI)
                UpdateAIPlayer();

            UpdateJustPersonalAreaWorldSpaceVolumes();
            UpdateFlashAndDeathCounters();
        }

        internal void Update_TransformAnimationAndCollision()
        {
            UpdateCollsionObjectIntoWorldSpace();
            UpdateAnimControllers();
        }

        /// <summary>
        /// Forwards the per-frame reset to the collision object, which must be attached.
        /// </summary>
        public void ResetBeforeUpdate()
        {
            characterCollisionObject.ResetBeforeUpdate();
        }

        /// <summary>
        /// The order matters here. Pill timers update before input so a drunk state reaches the
        /// input reader this frame. Grab abilities and ground hit velocity are cleared before the
        /// state machine runs, so the state machine sees a fresh frame. Invincibility is applied
        /// last so the state machine cannot override it.
        /// </summary>
        private void UpdateHumanPlayer()
        {
            UpdatePillCountersAndState();

            HandleInput();

            ClearGrabAndGrabbableStatus();

            ClearHitVelocityIfOnGround();

            moveStates.Update_ForMoveStates();

            Hack_Invicibility();
        }
        /// <summary>
        /// Only affects TestDummy controllers with an active InvincibleGetUp pill. While its timer
        /// counts, it passes (true, false) to the grab coupling and keeps collision invincibility
        /// on, after the per-frame clear and state update.
        /// </summary>
        private void Hack_Invicibility()
        {
            TestDummyCharacterController tdcc = this as TestDummyCharacterController;
            if (tdcc == null)
                return;
            if (pillEffectTimer.IsCounting)
            {
                if (pillEffect == PillEffect.InvincibleGetUp)
                {
                    tdcc.grabCoupling.SetAbilityToGrabAndBeGrabbed(true, false);
                    tdcc.characterCollisionObject.SetInvicibilityState(true);
                }
            }
        }
        /// <summary>
        /// Same as the human branch but without pill handling, input reading or the invincibility
        /// step. AI decisions come from UpdateAI, which runs separately.
        /// </summary>
        private void UpdateAIPlayer()
        {
            ClearGrabAndGrabbableStatus();

            ClearHitVelocityIfOnGround();

            moveStates.Update_ForMoveStates();
        }

        /// <summary>
        /// Builds the world matrix from the current axes and moves only the personal-area volumes,
        /// so those volumes follow the position as it stands at this point in Update.
        /// </summary>
        private void UpdateJustPersonalAreaWorldSpaceVolumes()
        {
            /* Transform Collision Object Into WorldSpace */
            CharacterCollisionObject cc = GetCharacterCollisionObject();
            Matrix m;
            axes.GetAxes(out m);
            cc.UpdateJustPersonalAreaWorldSpaceVolumes(ref m);
        }

        /// <summary>
        /// Same matrix source as above, but this call updates all world-space collision volumes.
        /// </summary>
        private void UpdateCollsionObjectIntoWorldSpace()
        {
            /* Transform Collision Object Into WorldSpace */
            CharacterCollisionObject cc = GetCharacterCollisionObject();
            Matrix m;
            axes.GetAxes(out m);
            cc.UpdateWorldSpaceVolumes(ref m);
        }

        /// <summary>
        /// Both derived values are recomputed each frame. Fade alpha follows removal progress only
        /// while counting: a Position of 0.25 gives an alpha of 0.75. At full hit-flash alpha,
        /// whiteFlash is 0.3.
        /// </summary>
        private void UpdateFlashAndDeathCounters()
        {
            pillStateFlashCounter.Update_ContinuousFlash();

            hitFlashCounter.Update();
            TimeTillRemovalCounter.Update();
            if (TimeTillRemovalCounter.IsCounting)
                fadeOutAlpha = 1 - TimeTillRemovalCounter.Position;
            whiteFlash = hitFlashCounter.Alpha * 0.3f;
        }

        public string Hack_GetState()
        {
            return moveStates.DebugHelper_GetCurrentStatesClassName();
        }

        /// <summary>
        /// Records the clip and its current timeline fraction as the blend source for later calls.
        /// A null clip is ignored and leaves the previous record intact.
        /// </summary>
        public void BlendAnimClipsOverwrite(AnimClip anim_clip)
        {
            if (anim_clip != null)
            {
                lastAnimClipPlayedPosition = anim_clip.timeline.PositionInPercentage0To1;
                lastAnimClipPlayed = anim_clip;
                animModelController.BlendAnimClipsOverwrite(anim_clip);
            }
        }
        /// <summary>
        /// Strength is clamped to 0..1 first. At 0.999 or above, the clip simply overwrites the
        /// current one. Below that, it blends from the last overwritten clip, or overwrites when
        /// there is none. The blend path does not update lastAnimClipPlayed, so repeated blends
        /// keep starting from the same source. For example, 1.5 clamps to 1 and overwrites, while
        /// 0.5 with a stored clip blends.
        /// </summary>
        public void BlendAnimClips_BlendWithLastAnim(AnimClip anim_clip, float strength)
        {
            strength = GeneralMathsHelpers.Clamp0To1(strength);
            if (strength < 0.999f)
            {
                if (anim_clip != null)
                {
                    if (lastAnimClipPlayed != null)
                    {
                        animModelController.BlendAnimClipsOverwrite(lastAnimClipPlayed, anim_clip, strength);
                    } else
                    {
                        BlendAnimClipsOverwrite(anim_clip);
                    }
                }
            }
            else
            {
                BlendAnimClipsOverwrite(anim_clip);
            }
        }
        /// <summary>
        /// IsAtEnd is tested before Update, so effects are cleared on the frame after the timer
        /// reaches its end. While the timer is still counting, drunk or rage state is re-asserted
        /// every frame.
        /// </summary>
        private void UpdatePillCountersAndState()
        {
            if (pillEffectTimer.IsCounting)
            {
                if (pillEffectTimer.IsAtEnd)
                {
                    ClearPillStateAndItsEffects();
                }
                else
                {
                    if (pillEffect == PillEffect.Drunk)
                    {
                        SetDrunkenInputState(true);
                    }
                    else if (pillEffect == PillEffect.Powerful)
                    {
                        SetRageModeState(true);
                    }
                }
            }

            pillEffectTimer.Update();
        }

        /// <summary>
        /// Any active effect is cleared first, including its input, rage and flash state. Drunk and
        /// Powerful then run for 600 timer units and InvincibleGetUp for 60, each with its own
        /// tint. The flash fader and timer are started for whatever effect was passed.
        /// </summary>
        public void TakePill(PillEffect effect)
        {
            if (pillEffect != PillEffect.NoEffect)
            {
                ClearPillStateAndItsEffects();
                if (pillEffect == PillEffect.DeathPill)
                {
                    return;
                }
            }


            pillEffect = effect;

            int timeMilliseconds = 600;
            if (pillEffect == PillEffect.Drunk)
            {
                pillStateFlashColour = new Vector3(0.1f, 0.9f, 0.3f);
                pillEffectTimer.Initialise(timeMilliseconds);
            }
            else if (pillEffect == PillEffect.Powerful)
            {
                pillStateFlashColour = new Vector3(1.0f, 0.2f, 0);
                pillEffectTimer.Initialise(timeMilliseconds);
            }
            else if (pillEffect == PillEffect.InvincibleGetUp)
            {
                pillStateFlashColour = new Vector3(0, 0, 1.0f);
                pillEffectTimer.Initialise(60);
            }
            pillStateFlashCounter.Start();
            pillEffectTimer.Start();
        }

        /// <summary>
        /// Resets the effect and turns off the drunk input and rage states. The drunk reset only
        /// reaches characters with human input.
        /// </summary>
        private void ClearPillStateAndItsEffects()
        {
            pillEffect = PillEffect.NoEffect;

            SetDrunkenInputState(false);
            SetRageModeState(false);

            pillStateFlashCounter.Stop();
            pillStateFlashColour = Vector3.Zero;
        }
#endregion

    #region DRAW
        /// <summary>
        /// Pushes this frame's fade, texture cycle, pill tint and white flash into the model before
        /// drawing with the current skin transforms and the background camera's matrices. The pill
        /// colour cycle is scaled to at most 0.4 of the fader alpha.
        /// </summary>
        public void HACK_DRAW()
        {
            Matrix[] skinTransforms = animModelController.GetSkinTransforms();
            Matrix view = World.BG.GetViewMatrix();
            Matrix projection = World.BG.GetProjectionMatrix();


            animModel.AlphaOutput = fadeOutAlpha;
            animModel.TextureCycle = textureCycle;
            animModel.SpecialColourCycle = pillStateFlashCounter.Alpha * 0.4f;
            animModel.SpecialFlashColour = pillStateFlashColour;
            animModel.WhiteAddition = whiteFlash;

            animModel.Draw(view, projection, skinTransforms);
        }

        public void DrawIntoShadowMap()
        {
            Matrix[] skinTransforms = animModelController.GetSkinTransforms();
            Matrix lightViewProjection = Renderer.GetLightViewProjectionMatrix();

            // Passes the removal counter's progress so the shadow can follow the fade-out.
            animModel.DrawShadow(ref lightViewProjection, skinTransforms, TimeTillRemovalCounter.Position);
        }

        /// <summary>
        /// Replaces the idle 10-length counter with a 20-length countdown. Update then lowers
        /// fadeOutAlpha as it runs, and MarkedForDeletion becomes true at its end.
        /// </summary>
        public void StartFadingOutThenMarkToBeRemovedFromWorld()
        {
            TimeTillRemovalCounter.Initialise(20);
            TimeTillRemovalCounter.Start();
        }
#endregion

    #region AI CODE
        /// <summary>
        /// Wraps the angle, stores it as the facing, and replaces the axes' rotation with a pure Y
        /// rotation, so any other rotation on the axes is discarded.
        /// </summary>
        public void Nav_SetDirectionTheCharacterIsFacing(float angle)
        {
            angle = GeneralMathsHelpers.WrapAngle(angle);
            directionFacing = angle;
            Matrix m;
            Matrix.CreateRotationY(angle, out m);
            axes.SetRotation(ref m);
        }
        /// <summary>
        /// Stores the angle from the direction vector without the wrap the float overload applies.
        /// </summary>
        public void Nav_SetDirectionTheCharacterIsFacing(ref Vector3 dir)
        {
            float angle = AIHelpers.CalculateAngle(dir);
            directionFacing = angle;
            Matrix m;
            Matrix.CreateRotationY(angle, out m);
            axes.SetRotation(ref m);
        }

        public void Nav_FaceCharacter(int id)
        {
            Vector3 dest = World.GetWorldCharacterPosition(id);
            Nav_FaceCharacter(ref dest);
        }
        public void Nav_FaceCharacter(CharacterController opponent)
        {
            Vector3 opponentPos = opponent.axes.GetPosition();
            Nav_FaceCharacter(ref opponentPos);
        }
        /// <summary>
        /// Turns to face a world point. It takes the angle from the current position to the point,
        /// wraps it, and sets it as the facing and Y rotation.
        /// </summary>
        public void Nav_FaceCharacter(ref Vector3 pos)
        {
            Vector3 axesPos = axes.GetPosition();
            float angle = AIHelpers.CalculateAngle(ref axesPos, ref pos);
            angle = GeneralMathsHelpers.WrapAngle(angle);
            directionFacing = angle;
            Matrix m;
            Matrix.CreateRotationY(angle, out m);
            axes.SetRotation(ref m);
        }

        /// <summary>
        /// These two report methods return nothing useful: one has an empty body, and the other
        /// always yields 0 and false.
        /// </summary>
        public void AIReport_FramesSinceStartOfCurrentMovesState()
        {

        }
        public bool AIReport_PercentageThroughCurrentMovesStateIfApplicable(out float percentage)
        {
            percentage = 0;
            return false;
        }
        public int AIReport_CurrentMovesStateID()
        {
            return moveStates.GetCurrentStateID();
        }
        public CharacterMessageQueue AIReport_GetAICommands()
        {
            return AICommandMessages;
        }
        /// <summary>
        /// Exposes the live list inside the queue, not a copy, so callers see and can change this
        /// frame's commands.
        /// </summary>
        public LinkedList<CharacterMessage> AIReport_GetAICommandsQueue()
        {
            return AICommandMessages.GetQueue();
        }

        public void AIReport_SendMessage(AICharacterCommands aiCommand, float floatSetting1)
        {
            AICommandMessages.AddMessageToQueue(aiCommand, floatSetting1);
        }
        public void AIReport_SendMessage(AICharacterCommands aiCommand, float floatSetting1, float floatSetting2)
        {
            AICommandMessages.AddMessageToQueue(aiCommand, floatSetting1, floatSetting2);
        }
        public Vector3 AIReport_GetPosition()
        {
            return axes.GetPosition();
        }
        /// <summary>
        /// Derives the heading from the forward (Z) axis with Atan2(X, Z). A forward axis of
        /// (0,0,1) gives 0 and one of (1,0,0) gives pi/2, before wrapping.
        /// </summary>
        public float AIReport_GetDirection()
        {
            Vector3 axesZAxis = axes.GetZAxis();
            float angle = (float)Math.Atan2(axesZAxis.X, axesZAxis.Z);
            angle = GeneralMathsHelpers.WrapAngle(angle);
            return angle;
        }
        public float AIReport_GetDirectionTowards(ref Vector3 pos)
        {
            Vector3 axesPos = axes.GetPosition();
            float angle = AIHelpers.CalculateAngle(ref axesPos, ref pos);
            angle = GeneralMathsHelpers.WrapAngle(angle);
            return angle;
        }
        /// <summary>
        /// Returns true with the angle to the point when the helper reports success with the given
        /// distance tolerance. Otherwise it returns false and gives back the current heading, so
        /// the caller can keep facing the same way.
        /// </summary>
        public bool AIReport_GetDirectionTowards(ref Vector3 pos, float distanceTolerance, out float dirTowards)
        {
            Vector3 currentPosition = AIReport_GetPosition();
            float currentDirection = AIReport_GetDirection();
            float facing = 0;
            if (AIHelpers.CalculateAngle(currentPosition, pos, distanceTolerance, ref facing))
            {
                dirTowards = facing;
                return true;
            }
            dirTowards = currentDirection;
            return false;
        }

        public float AIReport_GetDistanceSquaredTo(ref Vector3 pos)
        {
            Vector3 axesPos = axes.GetPosition();
            float dist;
            Vector3.DistanceSquared(ref axesPos, ref pos, out dist);
            return dist;
        }
        public Vector3 AIReport_GetDirectionVector()
        {
            return axes.GetZAxis();
        }
        /// <summary>
        /// Local offset (0,0,d) converted to world space, so a positive distance lies ahead along
        /// the forward axis.
        /// </summary>
        public Vector3 AIReport_GetPositionDirectlyInFront(float amountMetresInFront)
        {
            Vector3 v = axes.ConvertToWorldCoordinates(new Vector3(0, 0, amountMetresInFront));
            return v;
        }

        public Vector3 AIReport_GetPositionToTheRight(float amountMetresToRight)
        {
            Vector3 v = axes.ConvertToWorldCoordinates(new Vector3(amountMetresToRight, 0, 0));
            return v;
        }

        /// <summary>
        /// Angle is measured in the character's local XZ plane from the right axis. An angle of 0
        /// with 2 metres gives local (2,0,0), directly to the right; pi/2 gives (0,0,2), directly
        /// ahead.
        /// </summary>
        public Vector3 AIReport_GetPositionAround(float angleAround, float amountOutMetres)
        {
            angleAround = GeneralMathsHelpers.WrapAngle(angleAround);

            float x = (float)Math.Cos(angleAround) * amountOutMetres;
            float z = (float)Math.Sin(angleAround) * amountOutMetres;
            Vector3 v = axes.ConvertToWorldCoordinates(new Vector3(x, 0, z));
            return v;
        }

        /// <summary>
        /// Uses the sign of the dot product of the forward axis with the offset to the point. A
        /// point exactly level at the side gives 0 and counts as not behind.
        /// </summary>
        public bool AIReport_IsPointBehindCharacter(Vector3 point)
        {
            Vector3 vecToCheck = point - axes.GetPosition();
            float dp = Vector3.Dot(axes.GetZAxis(), vecToCheck);
            return (dp < 0);
        }

        /// <summary>
        /// Scans this frame's collision messages and returns true at the first one flagged
        /// KnockDown or KnockBack. Other hit types do not count.
        /// </summary>
        public bool AIReport_AnyHitTaken()
        {
            CollisionMessagesQueue q = GetCharacterCollisionMessageQueue();
            foreach (CollisionMessage msg in q.GetQueue())
            {
                if (EnumHelper.IsFlagSet(msg.miscProperty, MiscMoveProperty.KnockDown))
                    return true;
                if (EnumHelper.IsFlagSet(msg.miscProperty, MiscMoveProperty.KnockBack))
                    return true;
            }
            return false;
        }

        private void ClearAIMessages()
        {
            AICommandMessages.ClearQueue();
        }
        internal void SetAIPlayerThatHasControl(AIPlayer aIPlayer)
        {
            aIPlayerController = aIPlayer;
        }

        public void Hack_RequestAIStateChange(int state_id)
        {
            if (aIPlayerController != null)
            {
                aIPlayerController.Hack_RequestStateChange(state_id);
            }
        }
        /// <summary>
        /// Clears the command queue before the AI runs, so commands last only for the frame in
        /// which they were sent. While character updates are paused, only the RobotLev1 and
        /// RobotMayor characters keep running their AI.
        /// </summary>
        public void UpdateAI()
        {
            if (aIPlayerController == null)
            {
                return;
            }

            // Clear Character AI Messages for this frame
            AICommandMessages.ClearQueue();   // not sure if this should be done here.

            // Update AI
            if (World.PausedCharacterUpdate == false)
            {
                aIPlayerController.Update();
            }
            else
            {
				// Paused-world exception: the AI still updates for these two character names only.
				if (charactersName == (SkinningSample.GlobalIdentifiers.CharacterNames.RobotLev1) ||
					charactersName == (SkinningSample.GlobalIdentifiers.CharacterNames.RobotMayor))
                {
                    aIPlayerController.Update();
                }
            }
        }

        #endregion
    }
}
