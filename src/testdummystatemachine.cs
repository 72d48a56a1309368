/*
 * Builds the test dummy's move machine on top of CharacterMovesMachine. BuildDerivedStateMachine
 * fills the table of states, and three entry points (first build, RefreshAllToStartUp and
 * ResetForNewInstance) each request DropDown and call ResetCertainVariables. States reach one
 * another only by requesting ids, so every id a state requests must be registered here. Each id is
 * bound to a single state object that is reused every time that state is entered.
 */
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
    /// TestDummyCharacterStates id, and the machine starts in DropDown.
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
            // Every reset starts in DropDown, the same state used at first build and for a new
            // instance.
            RequestStateChange((int)TestDummyCharacterStates.DropDown);
            this.ResetCertainVariables();
        }





        //--------------------------------------------

        protected override void BuildDerivedStateMachine()
        {
            // Each id maps to one state instance that keeps its own timelines and flags between
            // visits. TestDummyDashState, for example, depends on Jump, DashingUppercut,
            // WalkAndStance, KnockBack and KnockDown being registered.
            base.AddState((int)TestDummyCharacterStates.WalkAndStance, new TestDummyWalkAndStanceState());

            base.AddState((int)TestDummyCharacterStates.Punch, new TestDummyPunchState());
            base.AddState((int)TestDummyCharacterStates.PunchPart2, new TestDummyPunchComboPart2State());
            base.AddState((int)TestDummyCharacterStates.PunchPart3, new TestDummyPunchComboPart3State());
            base.AddState((int)TestDummyCharacterStates.PunchPart4, new TestDummyPunchComboPart4State());

            base.AddState((int)TestDummyCharacterStates.Jump, new TestDummyJumpState());

            base.AddState((int)TestDummyCharacterStates.Dash, new TestDummyDashState());

            base.AddState((int)TestDummyCharacterStates.SpecialPowerMove, new TestDummySpecialPowerMoveState());

            base.AddState((int)TestDummyCharacterStates.DashingUppercut, new TestDummyDashingUppercutMoveState());

            base.AddState((int)TestDummyCharacterStates.KnockBack, new TestDummyKnockBackState());
            base.AddState((int)TestDummyCharacterStates.KnockDown, new TestDummyKnockDownState());

            base.AddState((int)TestDummyCharacterStates.Grabbing, new TestDummyGrabbingState());
            base.AddState((int)TestDummyCharacterStates.Pickup, new TestDummyPickupState());
            base.AddState((int)TestDummyCharacterStates.Grabbed, new TesstDummyGrabbedState());


            base.AddState((int)TestDummyCharacterStates.CoOpJump, new TestDummyCoOpJump());
            base.AddState((int)TestDummyCharacterStates.Grounded, new TestDummyGroundedState());
            base.AddState((int)TestDummyCharacterStates.GetUp, new TestDummyGetUpState());
            base.AddState((int)TestDummyCharacterStates.KnockedDead, new TestDummyKnockedDeadState());
            base.AddState((int)TestDummyCharacterStates.DropDown, new TestDummyDropDownState());


            // AutoControl and the two Debug states are registered the same way as the gameplay
            // states, so any state can request them by id.
            base.AddState((int)TestDummyCharacterStates.AutoControl, new TestDummyAutoControlState());
            base.AddState((int)TestDummyCharacterStates.Debug_TestAnimationsClip, new TestDummyTestAnimationClipState());
            base.AddState((int)TestDummyCharacterStates.Debug_TestKnockDownAmounts, new TestDummyTestKnockDownAmountsClipState());



            // DropDown is requested only after every AddState call, so its id is already
            // registered.
            base.RequestStateChange((int)TestDummyCharacterStates.DropDown);
            this.ResetCertainVariables();
        }



        /// <summary>
        /// Same outcome as RefreshAllToStartUp, with the variable reset done before the state
        /// request rather than after it.
        /// </summary>
        public void ResetForNewInstance()
        {
            this.ResetCertainVariables();
            base.RequestStateChange((int)TestDummyCharacterStates.DropDown);
        }


        private void ResetCertainVariables()
        {
           
        }

    }
}
