/*
 * Finite state machine for the woman character. It registers eleven woman-specific state objects
 * with the CharacterMovesMachine base under their WomanCharacterStates IDs, and it starts in
 * WalkAndStance and returns there on restart. Enum-typed overloads of RequestStateChange and
 * AddState cast the ID to int before passing it to the base.
 */
using EddsXNAPatternsV2.FiniteStateMachines;

namespace SkinningSample.CharacterSpecific
{	
	class WomanCharacterStateMachine : CharacterMovesMachine
	{
		
		/// <summary>
		/// This constructor builds our Finite State Machine
		/// </summary>
		public WomanCharacterStateMachine(CharacterController parent) : base(parent)
		{
			// Requested after the base constructor has run. RefreshAllToStartUp requests the same
			// state, so a restarted machine begins where a new one does.
			this.RequestStateChange((int)WomanCharacterStates.WalkAndStance);
		}
		
		override public void RefreshAllToStartUp()
		{
			RequestStateChange((int)WomanCharacterStates.WalkAndStance);
		}
		
		
		
		override protected void BuildDerivedStateMachine()
		{
			AddState(WomanCharacterStates.WalkAndStance,	new WomanWalkAndStanceState());
			AddState(WomanCharacterStates.KnockBack,		new WomanKnockBackState());
			AddState(WomanCharacterStates.KnockDown,	new WomanKnockDownState());
			AddState(WomanCharacterStates.Grabbed,		new WomanGrabbedState());
			AddState(WomanCharacterStates.Grounded,			new WomanGroundedState());
			AddState(WomanCharacterStates.GetUp,			new WomanGetUpState());
			AddState(WomanCharacterStates.KnockedDead,			new WomanKnockedDeadState());

			AddState(WomanCharacterStates.BackFlip,				new WomanBackFlipState());
			AddState(WomanCharacterStates.TurningKickAttack,			new WomanTurningKickState());
			// The second turning kick has its own state class and ID, separate from
			// TurningKickAttack.
			AddState(WomanCharacterStates.TurningKickAttack2,			new WomanTurningKickState2());
			AddState(WomanCharacterStates.Slap,			new WomanSlapState());
		}
		
		

		protected void RequestStateChange(WomanCharacterStates stateID)
		{
			base.RequestStateChange((int)stateID);
		}
		
		
		private void AddState(WomanCharacterStates stateID, WomanCharacterState state)
		{
			base.AddState((int)stateID, state);
		}
		
		
	}
}
