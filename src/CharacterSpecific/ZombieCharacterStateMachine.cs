using EddsXNAPatternsV2.FiniteStateMachines;

namespace SkinningSample.CharacterSpecific
{
    internal class ZombieCharacterStateMachine : CharacterMovesMachine
    {
        #region P U B L I C  -----------M E T H O D S --------------

        public ZombieCharacterStateMachine(CharacterController parent) : base( parent )
        {
            // The machine begins in WalkAndStance both on construction and on RefreshAllToStartUp.
            RequestStateChange (ZombieCharacterStates.WalkAndStance);
        }
        #endregion


        //---------------P R O T E C T E D   M E T H O D S ------------------
        #region P R O T E C T E D   ------- M E T H O D S -----------

        public override void RefreshAllToStartUp()
        {
            RequestStateChange(ZombieCharacterStates.WalkAndStance);
        }

        protected override void  BuildDerivedStateMachine()
        {
            // The zombie state enum is cast to int for the base machine, so each id here needs a
            // matching state added before any request for it.
            AddState ( ZombieCharacterStates.WalkAndStance, new  ZombieWalkAndStanceState() );
            AddState ( ZombieCharacterStates.KnockBack,     new  ZombieKnockBackState() );
            AddState ( ZombieCharacterStates.Grounded,      new  ZombieGroundedState() );
            AddState ( ZombieCharacterStates.KnockedDead,   new  ZombieKnockedDeadState() );
            AddState(ZombieCharacterStates.LurchingAttack, new ZombieLurchingAttackState());
            AddState(ZombieCharacterStates.GroundAttack, new ZombieGroundAttackState());
        }

        #endregion
        //------------P R I V A T E   -------- M E T H O D S -----------------
        #region P R I V A T E    ------ M E T H O D S -------------

        /// <summary>
        /// Moving to state ...
        /// </summary>
        /// <param name="stateID"></param>
        protected void  RequestStateChange(ZombieCharacterStates stateID)
        {
 	         base.RequestStateChange((int)stateID);
        }

        void  AddState(ZombieCharacterStates stateID, ZombieCharacterState state)
        {
 	         base.AddState((int)stateID, state);
        }


        #endregion

    }


}
