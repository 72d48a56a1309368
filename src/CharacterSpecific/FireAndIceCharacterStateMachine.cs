/*
 * Registers the Fire-and-Ice character's eight move states with the base move machine, each keyed
 * by its FireAndIceCharacterStates value cast to int, and starts the machine in WalkAndStance.
 * Building the machine and RefreshAllToStartUp both make the same WalkAndStance request, so a
 * refresh returns the character to its stance state.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;

namespace SkinningSample.CharacterSpecific
{
    class FireAndIceCharacterStateMachine : CharacterMovesMachine
    {
        public FireAndIceCharacterStateMachine(CharacterController parent)
            : base(parent)
        {
            
        }
        public override void RefreshAllToStartUp()
        {
            RequestStateChange(FireAndIceCharacterStates.WalkAndStance);
        }

        protected override void BuildDerivedStateMachine()
        {
            AddState((int)FireAndIceCharacterStates.WalkAndStance, new FireAndIceWalkAndStanceState());
            AddState((int)FireAndIceCharacterStates.KnockBack, new FireAndIceKnockBackState());
            AddState((int)FireAndIceCharacterStates.KnockDown, new FireAndIceKnockDownState());
            AddState((int)FireAndIceCharacterStates.Grounded, new FireAndIceGroundedState());
            AddState((int)FireAndIceCharacterStates.GetUp, new FireAndIceGetUpState());
            AddState((int)FireAndIceCharacterStates.KnockedDead, new FireAndIceKnockedDeadState());
            // The DashingAttack key is served by the dashing-uppercut state, so requesting
            // DashingAttack runs that move.
            AddState((int)FireAndIceCharacterStates.DashingAttack, new FireAndIceDashingUppercutMoveState());
            AddState((int)FireAndIceCharacterStates.SplashApart, new FireAndIceSplashApartState());
            
            RequestStateChange(FireAndIceCharacterStates.WalkAndStance);
        }

        /// <summary>
        /// Typed wrapper so callers can pass the enum instead of casting to int themselves.
        /// </summary>
        protected void RequestStateChange(FireAndIceCharacterStates stateID)
        {
            RequestStateChange((int)stateID);
        }

        void AddState(FireAndIceCharacterStates stateID, FireAndIceCharacterState state)
        {
            AddState((int)stateID, state);
        }
    }
}
