/*
 * Builds the Thrower's move machine. States are registered under ThrowerCharacterStates values
 * cast to int. Both construction and RefreshAllToStartUp request WalkAndStance, so the character
 * starts, and restarts, in that state.
 */
using EddsXNAPatternsV2.FiniteStateMachines;

namespace SkinningSample.CharacterSpecific
{	
	class ThrowerCharacterStateMachine : CharacterMovesMachine
	{
		
		/// <summary>
		/// This constructor builds our Finite State Machine
		/// </summary>
		public ThrowerCharacterStateMachine(CharacterController parent) : base(parent)
		{
			this.RequestStateChange((int)ThrowerCharacterStates.WalkAndStance);
		}
		
		/// <summary>
		/// Puts a reused character back at its start state by requesting a change, without
		/// rebuilding the machine.
		/// </summary>
		override public void RefreshAllToStartUp()
		{
			RequestStateChange((int)ThrowerCharacterStates.WalkAndStance);
		}
		
				
		
		/// <summary>
		/// These eleven states are the only IDs this class registers, each under its enum value
		/// cast to int.
		/// </summary>
		override protected void BuildDerivedStateMachine()
		{
			AddState(ThrowerCharacterStates.WalkAndStance,	new ThrowerWalkAndStanceState());
			AddState(ThrowerCharacterStates.KnockBack,		new ThrowerKnockBackState());
			AddState(ThrowerCharacterStates.KnockDown,	new ThrowerKnockDownState());
			AddState(ThrowerCharacterStates.Grabbed,		new ThrowerGrabbedState());
			AddState(ThrowerCharacterStates.Grabbing,		new ThrowerGrabbingState());
			AddState(ThrowerCharacterStates.Grounded,			new ThrowerGroundedState());
			AddState(ThrowerCharacterStates.GetUp,			new ThrowerGetUpState());
			AddState(ThrowerCharacterStates.KnockedDead,			new ThrowerKnockedDeadState());

			AddState(ThrowerCharacterStates.Blocking,				new ThrowerBlockState());
			AddState(ThrowerCharacterStates.Headbutt,			new ThrowerHeadbuttAttackState());
			AddState(ThrowerCharacterStates.Taunt,			new ThrowerTauntState());

		}
		
		
		
		/// <summary>
		/// requests a state change via the ENUM to integer mapping
		/// </summary>
		protected void RequestStateChange(ThrowerCharacterStates stateID)
		{
			base.RequestStateChange((int)stateID);
		}
		
		
		/// <summary>
		/// This typed wrapper only accepts ThrowerCharacterState instances, so states meant for
		/// other characters can't be registered through it.
		/// </summary>
		private void AddState(ThrowerCharacterStates stateID, ThrowerCharacterState state)
		{
			base.AddState((int)stateID, state);
		}
		
		
	}
}
