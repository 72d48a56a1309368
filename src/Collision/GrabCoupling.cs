using System.Linq;
using SkinningSample.GameWorld;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.Collision
{
	/// <summary>
	/// New 30 May 2008
	/// </summary>
	public class GrabCoupling
	{

		#region P R I V A T E  -------- F I E L D S -------------

		/// <summary>
		/// The WorldCharacter to be updated after update
		/// </summary>
		WorldCharacter parentWorldCharacter;
		/// <summary>
		/// Both sides of a coupling point at each other; DeCouple clears the two links together so
		/// neither is left pointing at a released opponent.
		/// </summary>
		GrabCoupling opponentCoupling;

		/// <summary>
		/// set by the Grabber Character itself.~
		/// </summary>
		bool isCoupled;
		GrabCouplingRelationship couplingRelationship;

		bool isAbleToGrab;
		bool isGrabbable;

		/// <summary>
		/// Takes the value of "which button direction is held on throw"
		/// taken from the grabber against the throwee and then used.
		/// </summary>
		public float throwDirection;

		/// <summary>
		/// WHY isn't this immediatley buried by collision clips?  I guess it 
		/// gets passed in as an argument now.
		/// </summary>
		public MoveIDs moveID;

		GrabCouplingMessage message;

		#endregion 

		#region P U B L I C    -------- P R O P E R T I E S ---------
		
		/// <summary>
		/// True if coupled to an opponent
		/// Could be either the grabber or the being grabbed
		/// </summary>
		public bool IsCoupled
		{
			get { return isCoupled; } 
		}

		/// <summary>
		/// True only if not already coupled, but able
		/// </summary>
		public bool IsAbleToGrab
		{
			// Being coupled blocks grabbing whatever the flag says, so a fighter already holding
			// or held cannot start a second grab.
			get { return (isAbleToGrab && (!isCoupled)); }
		}

		/// <summary>
		/// True if grabbable and not already coupled
		/// </summary>
		public bool IsGrabbable
		{
			get { return (isGrabbable && (!isCoupled)); }
		}


		public bool HaveBeenGrabbed
		{
			get 
			{ 
				bool returnVal = false;
				if ( couplingRelationship == GrabCouplingRelationship.Grab_ee )
				{
					if ( isCoupled == true )
					{
						returnVal = true;
					}
				}
				return returnVal;
			}
		}
		
		public bool HaveGrabbedSomeone
		{
			get 
			{ 
				bool returnVal = false;
				if ( couplingRelationship == GrabCouplingRelationship.Grabber )
				{
					if ( isCoupled == true )
					{
						returnVal = true;
					}
				}
				return returnVal;
			}
		}

		public CharacterController OpponentCharacterController
		{
			get
			{
				// These opponent properties dereference opponentCoupling with no null check, so
				// they are only usable while IsCoupled is true.
				return opponentCoupling.parentWorldCharacter.characterController;
			}
		}

		public WorldCharacter OpponentWorldCharacter
		{
			get
			{
				return opponentCoupling.parentWorldCharacter;
			}
		}
		
		public int OpponentWorldID
		{
			get
			{
				return opponentCoupling.parentWorldCharacter.referenceNumber;
			}
		}

		#endregion 

		#region P U B L I C    -------- M E T H O D S -------------

		/// <summary>
		/// Constructor
		/// </summary>
		public GrabCoupling()
		{
			this.parentWorldCharacter = null;
			this.opponentCoupling = null;
			this.isCoupled = false;
			this.isAbleToGrab = false;
			this.isGrabbable = false;
			this.couplingRelationship = GrabCouplingRelationship.NotSet;
			this.message = GrabCouplingMessage.NotSet;
			this.throwDirection = 0f;
			this.moveID = MoveIDs.NotSet;
		}

		public static void Couple( WorldCharacter grabber_Character, WorldCharacter grab_ee_Character )
		{
			GrabCoupling grabbers_gc = grabber_Character.characterController.grabCoupling;
			GrabCoupling grab_ees_gc = grab_ee_Character.characterController.grabCoupling;

			// A pair is only linked if both are free; otherwise the call does nothing and leaves
			// both unchanged, with no result to say so.
			if ( ( grabbers_gc.isCoupled == false ) && 
				( grab_ees_gc.isCoupled == false ) )
			{
				grabbers_gc.opponentCoupling = grab_ees_gc;
				grabbers_gc.isCoupled = true;
				grabbers_gc.couplingRelationship = GrabCouplingRelationship.Grabber;
				grabbers_gc.isAbleToGrab = false;
				grabbers_gc.isGrabbable = false;
				grabbers_gc.message = GrabCouplingMessage.NotSet;
				grabbers_gc.throwDirection = 0f;
				grabbers_gc.moveID = MoveIDs.NotSet;
				
				
				grab_ees_gc.opponentCoupling = grabbers_gc;
				grab_ees_gc.isCoupled = true;
				grab_ees_gc.couplingRelationship = GrabCouplingRelationship.Grab_ee;
				grab_ees_gc.isAbleToGrab = false;
				grab_ees_gc.isGrabbable = false;
				grab_ees_gc.message = GrabCouplingMessage.NotSet;
				grab_ees_gc.throwDirection = 0f;
				grab_ees_gc.moveID = MoveIDs.NotSet;

				//a character grabbed by another one doesn't have
				//a personal area zone in contention with the character
				//that has grabbed it.
				grab_ee_Character.SetPersonalArea_Active (false);

			}

		}

		public void DeCouple()
		{
			//a character which is not longer associated with another
			//has its personalarea back on again.
			parentWorldCharacter.SetPersonalArea_Active(true);

			// Messages, throw direction and move id are left as they were; only the link,
			// relationship and grab flags are cleared.
			if ( this.opponentCoupling != null )
			{
				GrabCoupling og = this.opponentCoupling;

				og.isCoupled = false;
				og.couplingRelationship = GrabCouplingRelationship.NotSet;
				og.opponentCoupling = null;
				og.isAbleToGrab = false;
				og.isGrabbable = false;

				opponentCoupling.parentWorldCharacter.SetPersonalArea_Active(true);
			}
			this.isCoupled = false;
			this.couplingRelationship = GrabCouplingRelationship.NotSet;
			this.opponentCoupling = null;
			this.isAbleToGrab = false;
			this.isGrabbable = false;
		}
		
		public void SendMessageToOpponent( GrabCouplingMessage throw_message )
		{
			if ( opponentCoupling != null )
			{
				// A message is written into the opponent's coupling and is read later by the
				// opponent through GetMessage; it stays until overwritten.
				opponentCoupling.message = throw_message;
			}
		}

		public void SendMessageToOpponent( GrabCouplingMessage throw_message, float direction, MoveIDs move_id )
		{
			if ( opponentCoupling != null )
			{
				opponentCoupling.message = throw_message;
				opponentCoupling.throwDirection = direction;
				opponentCoupling.moveID = move_id;
			}
		}

		public void ClearMessages()
		{
		}



		public GrabCouplingMessage GetMessage()
		{
			return message;
		}

		public void SetAbilityToGrabAndBeGrabbed(  bool able_to_grab, bool able_to_be_grabbed )
		{
			isAbleToGrab = able_to_grab;
			isGrabbable = able_to_be_grabbed;
		}
		
		
		public void SetAbilityToBeGrabbed(  bool able_to_be_grabbed )
		{
			isGrabbable = able_to_be_grabbed;
		}
		
		public void SetAbilityToGrab(  bool able_to_grab )
		{
			isAbleToGrab = able_to_grab;
		}

		/// <summary>
		/// Code that should be performed prior to Update
		/// </summary>
		internal void ResetBeforeUpdate()
		{
			// Both abilities are switched off each frame, so a state must grant them again during
			// its Update for a grab to be possible.
			SetAbilityToGrabAndBeGrabbed( false, false );
		}

		internal void SetWorldCharacterParent(WorldCharacter parent)
		{
			parentWorldCharacter = parent;
		}
		#endregion 

		#region I N L I N E   M E T H O D S ------------------------

		internal bool IsOpponentAGoodie()
		{
			//has to be a world character to be a goodie
			//duh, Im probably missing the point about this when I come to this.

			//Need to answer the question is the owner of this CharacterController a goodie
			// OR IS THE CURRENT GRAB COUPLING OPPONENT

			if ( opponentCoupling == null ) return false;
			if ( opponentCoupling.parentWorldCharacter == null ) return false;

			return ( opponentCoupling.parentWorldCharacter.IsGoodie );


		}



		#endregion 


	}
}
