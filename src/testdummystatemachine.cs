using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.CollisionPrimitives;
using EddsXNAPatternsV2.FiniteStateMachines;

namespace SkinningSample
{
    /// <summary>
    /// Move state machine for the test dummy. Every state is registered under its
    /// TestDummyCharacterStates id, and the machine starts in DropState.
    /// </summary>
    class TestDummyStateMachine : CharacterMovesMachine
    {
        public int gameData;  // What the AI uses to remember the actions it has taken

        public AnimClip walkClip;

        public TestDummyStateMachine(CharacterController parent)
            : base(parent)
        {
            gameData = 0;
        }

        public override void RefreshAllToStartUp()
        {
            // Every reset starts in DropState, the same state used at first build and for a new
            // instance.
            RequestStateChange((int)TestDummyCharacterStates.DropState);
            this.ResetCertainVariables();
        }





        //--------------------------------------------

        protected override void BuildDerivedStateMachine()
        {
            // Each id gets exactly one state; the ids named in RequestStateChange must all be
            // registered here.
            base.AddState((int)TestDummyCharacterStates.WalkAndStance, new TestDummyWalkAndStanceState());

            base.AddState((int)TestDummyCharacterStates.PunchMove, new TestDummyPunchState());
            base.AddState((int)TestDummyCharacterStates.PunchComboPart2ndPunch, new TestDummyPunchComboPart2State());
            base.AddState((int)TestDummyCharacterStates.PunchComboPart3rdPunch, new TestDummyPunchComboPart3State());
            base.AddState((int)TestDummyCharacterStates.PunchComboPart4thPunch, new TestDummyPunchComboPart4State());

            base.AddState((int)TestDummyCharacterStates.JumpMove, new TestDummyJumpState());

            base.AddState((int)TestDummyCharacterStates.Dash_Move, new TestDummyDashState());

            base.AddState((int)TestDummyCharacterStates.FullVoltBlast, new TestDummySpecialPowerMoveState());

            base.AddState((int)TestDummyCharacterStates.Dashing_Uppercut_Move, new TestDummyDashingUppercutMoveState());

            base.AddState((int)TestDummyCharacterStates.KnockBack, new TestDummyKnockBackState());
            base.AddState((int)TestDummyCharacterStates.KnockDown, new TestDummyKnockDownState());

            base.AddState((int)TestDummyCharacterStates.Loner_Attack_Move_One, new TestDummyGrabbingState());
            base.AddState((int)TestDummyCharacterStates.Thrown, new TestDummyPickupState());
            base.AddState((int)TestDummyCharacterStates.Grabbed_State, new TesstDummyGrabbedState());


            base.AddState((int)TestDummyCharacterStates.TwoPlayerJump, new TestDummyCoOpJump());
            base.AddState((int)TestDummyCharacterStates.Grounded, new TestDummyGroundedState());
            base.AddState((int)TestDummyCharacterStates.GetUp, new TestDummyGetUpState());
            base.AddState((int)TestDummyCharacterStates.KnockedDead, new TestDummyKnockedDeadState());
            base.AddState((int)TestDummyCharacterStates.DropState, new TestDummyDropDownState());


            base.AddState((int)TestDummyCharacterStates.AutoControlState, new TestDummyAutoControlState());
            base.AddState((int)TestDummyCharacterStates.TestAnimationClip, new TestDummyTestAnimationClipState());
            base.AddState((int)TestDummyCharacterStates.TestKnockDownAmountsClip, new TestDummyTestKnockDownAmountsClipState());



            // Set the first state only after every state has been added, so the requested state
            // exists.
            base.RequestStateChange((int)TestDummyCharacterStates.DropState);
            this.ResetCertainVariables();
        }



        /// <summary>
        /// Used when a pooled or reused dummy is brought back. It resets the machine the same way
        /// as at start-up.
        /// </summary>
        public void ResetForNewInstance()
        {
            this.ResetCertainVariables();
            base.RequestStateChange((int)TestDummyCharacterStates.DropState);
        }


        private void ResetCertainVariables()
        {
           
        }

    }
}
