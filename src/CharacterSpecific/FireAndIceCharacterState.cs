/*
 * Base class for the fire and ice character's states. It turns typed state IDs into the parent
 * machine's integer requests, reads the character's collision message queue to choose a reaction,
 * and finds the opposing elemental in the world. Collision handling comes in two parts that a
 * state can combine. The FI_UniversalCollisionMessagesDispatcher methods choose a state to switch
 * to, and FireAndIce_HandleHitMessages applies velocity, facing and sound for the first Hit
 * message and returns a priority. In both, a message carrying the FireAndIce flag outranks any
 * knockdown or knockback.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;

using SkinningSample.GameWorld;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.Collision;

namespace SkinningSample.CharacterSpecific
{
    class FireAndIceCharacterState : CharacterMovesState
    {
		/// <summary>
		/// Holds parentMachine cast to the fire and ice machine. It is null until
		/// SetDerivedClassesParentLink runs, or if the cast fails, and GetCharacterController then
		/// returns null.
		/// </summary>
		protected FireAndIceCharacterStateMachine derivedParentLink;
		protected bool IsFireElementalCharacter 
		{
			get{return this.GetCharactersName() == CharacterNames.FireAndIce_Fire;}
		}
		protected bool IsIceElementalCharacter
		{
			get{return this.GetCharactersName() == CharacterNames.FireAndIce_Ice;}
		}

		// Define an override to say where the base.parentLink should go.
		protected override void SetDerivedClassesParentLink()
        {
			// We must change the type away from the base class's CharacterMovesMachine to something more specific
			// so the FireAndIceCharacterAlways has access to Fire And Ice specific variables.
			this.derivedParentLink = (base.parentMachine as FireAndIceCharacterStateMachine);
        }

		/// <summary>
		/// The typed ID is cast to int because the parent machine takes integer IDs. Without a
		/// parent machine the request is silently dropped.
		/// </summary>
		public void RequestStateChange(FireAndIceCharacterStates stateID)
		{
			if (base.parentMachine != null)
			{
				base.parentMachine.RequestStateChange( (int)stateID );
			}
		}

		/// <summary>
		/// Same as the overload above, but passes runNextState through to the parent machine.
		/// </summary>
		public void RequestStateChange(FireAndIceCharacterStates stateID, bool runNextState)
		{
			if (base.parentMachine != null)
			{
				base.parentMachine.RequestStateChange( (int)stateID, runNextState );
			}
		}

		/// <summary>
		///  Returns null if nothing is set.
		/// </summary>
		public FireAndIceCharacterController GetCharacterController()
		{
			if (derivedParentLink == null) {
				return null;
			}

			if (derivedParentLink.parentCharacterController == null) {
				return null;
			}

			// The as cast also yields null when the controller is of another CharacterController
			// type.
			return (derivedParentLink.parentCharacterController as FireAndIceCharacterController);
		}

		/// <summary>
		/// Returns true only when a state change was requested.
		/// </summary>
		public bool FI_UniversalCollisionMessagesDispatcher_General(FireAndIceCharacterStates knockDown_StateId, FireAndIceCharacterStates knockBack_StateId)
		{
			return this.FireAndIce_CollisionMessagesDispatcher_General((int)knockDown_StateId, (int)knockBack_StateId);
		}

		public bool FI_UniversalCollisionMessagesDispatcher_KnockDownOnly(FireAndIceCharacterStates knockDown_StateId)
		{
			// Passing 0 turns off the knockback branch, because the dispatcher treats an ID of 0
			// as "no state".
			return this.FireAndIce_CollisionMessagesDispatcher_General((int)knockDown_StateId, 0);
		}

		private bool FireAndIce_CollisionMessagesDispatcher_General(int knockDown_StateId, int knockBack_StateId)
		{
			bool messageFound = false;
			bool messageKnockDownFound = false;
			bool messageKnockBackFound = false;
			bool messageFireAndIceFound = false;

			CollisionMessagesQueue queue = this.GetCharacterCollisionMessageQueue();
			// Only flags are gathered here, and the decision is made after the loop. A knockdown
			// therefore wins even if a knockback message comes earlier in the queue.
			foreach (CollisionMessage message in queue.GetQueue())
			{
				if (message.miscProperty.IsFlagSet( MiscMoveProperty.FireAndIce) == true)
				{
					messageFireAndIceFound = true;
					// Stops scanning at the first FireAndIce message, so that message does not
					// record an attacker. SplashApart then overrides any flags already found.
					break;
				}
				// ---------------------------------------------------------
				//	Check for KnockDown
				// ---------------------------------------------------------
				if (message.miscProperty.IsFlagSet( MiscMoveProperty.KnockDown) == true)	{
					messageKnockDownFound = true;
					// When several messages qualify, the last one scanned sets the recorded
					// attacker ID.
					this.SetLastAttackersID(message.AttackerID);
				}
				// ---------------------------------------------------------
				//	Check for KnockBack
				// ---------------------------------------------------------
				if (message.miscProperty.IsFlagSet( MiscMoveProperty.KnockBack) == true)	{
					messageKnockBackFound = true;
					this.SetLastAttackersID(message.AttackerID);

				}

			}

			if (messageFireAndIceFound)
			{
				// SplashApart is requested regardless of the two IDs passed in.
				this.RequestStateChange(FireAndIceCharacterStates.SplashApart,true);
				messageFound = true;
			}
			else
			{
				// Example: the queue holds a KnockBack message, then a KnockDown message, and the
				// call is KnockDownOnly(KnockDown). The knockdown branch requests KnockDown and
				// the method returns true. If the queue held only the KnockBack message, it would
				// return false, since its ID is 0.
				if ((messageKnockDownFound) && (knockDown_StateId != 0))
				{
					// Knock Down Me State, eats all other (Hit, KnockBack) states that may be present.
					this.RequestStateChange(knockDown_StateId,true);
					messageFound = true;
				}
				else if ((messageKnockBackFound) && (knockBack_StateId != 0))
				{
					this.RequestStateChange(knockBack_StateId,true);
					messageFound = true;
				}
			}

			return messageFound;
		}

		private void SetLastAttackersID(int attacker_id)
		{
			this.GetCharacterController().lastAttackerID_ToHitUs = attacker_id;
		}

        /// <summary>
        /// Returns the opposite elemental's position flattened onto the ground. If this character
        /// is neither elemental, it returns the zero vector.
        /// </summary>
        public Vector3 GetOpposingElementalsPosition()
        {
            Vector3 position = new Vector3();

            CharacterNames cname = this.GetWorldCharacterParent().CharactersName;
            if (cname == CharacterNames.FireAndIce_Fire)
            {
                position = World.GetWorldCharacterPosition(CharacterWorldIDs.FireAndIce_Ice);
            }
            else if (cname == CharacterNames.FireAndIce_Ice)
            {
                position = World.GetWorldCharacterPosition(CharacterWorldIDs.FireAndIce_Fire);
            }

            // Y is zeroed so callers get a ground-plane position whatever the partner's height.
            position.Y = 0f;

            return position;
        }

		/// <summary>
		/// Gives false and a null out value when the world reports no controller, when the
		/// controller is not a FireAndIceCharacterController, or when this character is neither
		/// elemental.
		/// </summary>
		public bool GetOpposingElementalsCharacterController(out FireAndIceCharacterController chControllerOut)
		{
			bool found = false;
			CharacterController controller = null;

			CharacterNames cname = this.GetWorldCharacterParent().CharactersName;
			if (cname == CharacterNames.FireAndIce_Fire)
			{
				found = World.GetWorldCharacterController(CharacterWorldIDs.FireAndIce_Ice,out controller);
			}
			else if (cname == CharacterNames.FireAndIce_Ice)
			{
				found = World.GetWorldCharacterController(CharacterWorldIDs.FireAndIce_Fire,out controller);
			}

			if (found)
			{
				if ((controller as FireAndIceCharacterController) != null)
				{
					chControllerOut = (controller as FireAndIceCharacterController);
					return true;
				}
			}

			chControllerOut = null;
			return false;
		}

		/// <summary>
		/// Maps Fire to Ice and Ice to Fire. Any other name gives NotSet.
		/// </summary>
		public CharacterNames GetOpposingElementalName(CharacterNames cname)
		{
			if (cname == CharacterNames.FireAndIce_Fire)	{
				return CharacterNames.FireAndIce_Ice;
			} else if (cname == CharacterNames.FireAndIce_Ice)	{
				return CharacterNames.FireAndIce_Fire;
			}

			return CharacterNames.NotSet;
		}

		/// <summary>
		/// Same mapping as GetOpposingElementalName, but yields world IDs.
		/// </summary>
		public CharacterWorldIDs GetOpposingElementalId(CharacterNames cname)
		{
			if (cname == CharacterNames.FireAndIce_Fire)	{
				return CharacterWorldIDs.FireAndIce_Ice;
			} else if (cname == CharacterNames.FireAndIce_Ice)	{
				return CharacterWorldIDs.FireAndIce_Fire;
			}

			return CharacterWorldIDs.NotSet;
		}

		/// <summary>
		/// Success is simply whether the world returned a non-null character. For a non-elemental,
		/// wc stays null.
		/// </summary>
		public bool GetOpposingElementalWorldCharacter(out WorldCharacter worldCharacterOut)
		{
			CharacterNames cname = this.GetWorldCharacterParent().CharactersName;
			WorldCharacter wc = null;

			if(cname == CharacterNames.FireAndIce_Fire)	{
				wc = World.GetWorldCharacter(CharacterWorldIDs.FireAndIce_Ice);
			} else if (cname == CharacterNames.FireAndIce_Ice)	{
				wc = World.GetWorldCharacter(CharacterWorldIDs.FireAndIce_Fire);
			}

			worldCharacterOut = wc;

			return (wc != null);
		}

        /// <summary>
        /// Convenience overload: the caller's move properties are left untouched
        /// (allowChangeMoveProperties is false), and the thrower ID is a discarded local.
        /// </summary>
        public UPHandleHitPriority FireAndIce_HandleHitMessages(int knockDownSound, float knockDownForceMult,
			int knockBackSound, float knockBackForceMult, bool allowDamage, bool processKnockDownAsKnockBack)
        {
			MiscMoveProperty changeMoveProperties = MiscMoveProperty.None;
			int if_Thrown_ThrowerID = 0;
            return this.FireAndIce_HandleHitMessages(knockDownSound, knockDownForceMult, knockBackSound, knockBackForceMult, allowDamage, processKnockDownAsKnockBack, ref changeMoveProperties, false, ref if_Thrown_ThrowerID);
        }

		public UPHandleHitPriority FireAndIce_HandleHitMessages(int knockDownSound, float knockDownForceMult,
			int knockBackSound, float knockBackForceMult,
			bool allowDamage, bool processKnockDownAsKnockBack, ref MiscMoveProperty changeMoveProperties, bool allowChangeMoveProperties,
			ref int if_Thrown_ThrowerID)
        {

			// Need to check all the messages before deciding what to do with them.  Dont want to be in a knockback state
			// only to find out later there is still messages to be processed that call for something more important
			// like a knockdown or grab.  Also we only check the most recent message.  , and do not tell the world we have
			//  gotten hit again after getting comfirmation from atleast one attacker that we got hit.
			// Only process the first message of each type.
			//
			UPHandleHitPriority hitPriority = UPHandleHitPriority.NoResponse;

			// Get the queue information.
			CollisionMessagesQueue queue = this.GetCharacterCollisionMessageQueue();
			LinkedList<CollisionMessage> list = queue.GetQueue();

			// Unlike the dispatcher, this loop never breaks. A FireAndIce message sets the flag,
			// but the first Hit message is still processed before the override below.
			bool forceFireIceCollisionHack = false;
			bool firstInstanceOfHitFound = false;

			// --------------------------------
			// Search for a fire and ice, and process the first hit.
			foreach (CollisionMessage message in list)
			{
				if (message.miscProperty.IsFlagSet( MiscMoveProperty.FireAndIce))	{
					forceFireIceCollisionHack = true;
				}

				if ((message.messageType == CollisionMessageTypeEnum.Hit) && (firstInstanceOfHitFound == false))
				{
					// The damage is zeroed on the queued message object itself before
					// Energy_TakeDamage receives it.
					message.damageAmount = 0;		// No Damage
					this.Energy_TakeDamage(message);
					hitPriority = this.FireAndIce_UP_Handle_MessageType_Hit(message, ref changeMoveProperties, allowChangeMoveProperties);

					// Only the first Hit message in the queue is acted on; later Hit messages this
					// frame are ignored.
					firstInstanceOfHitFound = true;
				}
			}
			// --------------------------------



			// --------------------------------
			//	override
			if (forceFireIceCollisionHack) {
				// FireAndIceCollisionHack replaces whatever priority the Hit produced.
				hitPriority = UPHandleHitPriority.FireAndIceCollisionHack;
			}
			// --------------------------------

            return hitPriority;
        }

		/// <summary>
		/// KnockDown is tested before KnockBack. A Hit with neither flag plays no sound and returns
		/// NoResponse.
		/// </summary>
		protected UPHandleHitPriority FireAndIce_UP_Handle_MessageType_Hit(CollisionMessage message, ref MiscMoveProperty move_properties, bool changeMoveProperties)
        {
			UPHandleHitPriority hitPriority = UPHandleHitPriority.NoResponse;

			// ----------------------------------
			if (message.miscProperty.IsFlagSet( MiscMoveProperty.KnockDown))
			{
				AudioManager.PlaySound(SoundNames.Hit1);
				this.FireAndIce_UP_Handle_MessageType_Hit_KnockDown(message, ref move_properties, changeMoveProperties);
				hitPriority = UPHandleHitPriority.KnockDown;
			}
			// ----------------------------------
			else if (message.miscProperty.IsFlagSet( MiscMoveProperty.KnockBack))
			{
				AudioManager.PlaySound(SoundNames.Hit1);
				hitPriority = this.FireAndIce_UP_Handle_MessageType_Hit_KnockBack(message);
			}
			// ----------------------------------

            return hitPriority;
        }

		private void FireAndIce_UP_Handle_MessageType_Hit_KnockDown(CollisionMessage message, ref MiscMoveProperty move_properties, bool changeMoveProperties)
        {
			Vector3 hitDir = new Vector3();
			// With this flag, the push goes away from the attacker rather than along the message's
			// knockDirection.
			if (message.miscProperty.IsFlagSet(MiscMoveProperty.KDFlag_DirectionAwayFromSource))
			{
				Vector3 attackerPos = World.GetWorldCharacterPosition(message.AttackerID);
				Vector3 myPos = this.GetCharacterControllerBaseClass().AIReport_GetPosition();

				// Example: attacker at (0,0,0) and this character at (3,1,4). After Y is flattened
				// and the vector normalized, the direction is (0.6,0,0.8), which is then raised by
				// the Medium elevation.
				hitDir = myPos - attackerPos;	// hit direction is my position minus attacker's position.
				hitDir.Y = 0.0f;
				// A zero-length direction, with both characters at the same X and Z, cannot be
				// normalized, so UnitY is used instead.
				if (GeneralMathsHelpers.SafeNormalize(ref hitDir) == false)
				{
					// There is no sensible hit direction. We just pick an arbitrary direction.
					hitDir = Vector3.UnitY;
				}

				// User wants hit direction (he is going to override whatever we give him based on his subclassed personality)
				hitDir = MiscHelpers.HitElevationHelper(ref hitDir,HitElevations.GetHitElevation(HitElevationDescription.Medium));
			}
			else
			{
				hitDir = message.knockDirection;
			}

			// Start knockdown
			this.SetVelocityVector(ref hitDir, message.knockAmount);

			// move_properties is written only when the caller allows it. Otherwise the ref
			// argument keeps its value.
			if (changeMoveProperties)
			{
				move_properties = FireAndIce_ChangeKnockDownPropertiesToAvoidDominoEffect(message.miscProperty);
			}

			// facing controls must be overwritten.
			this.TurnToFaceHitDirection();
        }

		private UPHandleHitPriority FireAndIce_UP_Handle_MessageType_Hit_KnockBack(CollisionMessage message)
		{
			// Defaults to HitBack and becomes HitBackDead only if energy is already exhausted
			// after the push.
			UPHandleHitPriority hitPriority = UPHandleHitPriority.HitBack;

			Vector3 hitDir = message.knockDirection;		// hit direction.

			this.AddToVelocityVector(ref hitDir, message.knockAmount);

			// set object's target = -hitDir
			this.Nav_TurnToDirection(-hitDir);

			if (this.Energy_IsDead())
			{
				hitPriority = UPHandleHitPriority.HitBackDead;
			}

			return hitPriority;
		}

		/// <summary>
		/// Three cases. A transfer flag passes the properties on unchanged. A NoFurther flag strips
		/// KnockDown and KnockBack and adds MakeSureWeOveride. Otherwise NoFurther is added.
		/// Example: plain KnockDown becomes KnockDown|NoFurther, and a second pass leaves
		/// NoFurther|MakeSureWeOveride with no knock flags, so the chain ends.
		/// </summary>
		private MiscMoveProperty FireAndIce_ChangeKnockDownPropertiesToAvoidDominoEffect(MiscMoveProperty moveProperty)
		{
			MiscMoveProperty newProperty;
			if (moveProperty.IsFlagSet(MiscMoveProperty.KDFlag_TransferKnockDownAbility))
			{
				newProperty = moveProperty;
			}
			else if (moveProperty.IsFlagSet(MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions))
			{
				MiscMoveProperty removeThese = MiscMoveProperty.KnockDown | MiscMoveProperty.KnockBack;
				newProperty = (moveProperty.RemoveFlag( removeThese)) | MiscMoveProperty.MakeSureWeOveride;
			}
			else
			{
				newProperty = moveProperty | MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions;
			}

			return newProperty;
		}

    }
}
