/*
 * Base class for test dummy move states. It links each state to its TestDummyStateMachine and
 * gives typed access to the controller and to the older player input. It turns
 * TestDummyCharacterStates values into int ids for state requests. It also offers helpers for the
 * power move, get-up invincibility and joypad rumble on the dummy's own joystick index.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample;
using SkinningSample.Input;
using SkinningSample.GlobalIdentifiers;


namespace SkinningSample
{
    class TestDummyState : CharacterMovesState
    {
        protected TestDummyStateMachine derivedParentLink;


        protected override void SetDerivedClassesParentLink()
        {
            // Uses an as cast, so a parent of any other type leaves the link null and both getters
            // below return null.
            derivedParentLink = parentMachine as TestDummyStateMachine;
        }



        // Get logic:
        // WARNING WARNING using PlayerInput class, which are deprecated and will be removed

        public PlayerInput GetPlayerInput_old()
        {
            // Each missing link returns null instead of throwing.
            if (derivedParentLink == null)
                return null;

            if (derivedParentLink.parentCharacterController == null)
                return null;

            return derivedParentLink.parentCharacterController.HackPlayerInput;
        }

        public CharacterInput GetPlayerCharacterInput_old()
        {
            // Needs both the link and the controller to be present, because the result of
            // GetPlayerInput_old is used directly.
            return GetPlayerInput_old().GetCharacterInput();
        }


        public TestDummyCharacterController GetTestDummyCharacterController()
        {
            if (derivedParentLink == null)
                return null;

            if (derivedParentLink.parentCharacterController == null)
                return null;

            return derivedParentLink.parentCharacterController as TestDummyCharacterController;
        }


        public void RequestStateChange(TestDummyCharacterStates stateID)
        {
            if (parentMachine != null)
            {
                parentMachine.RequestStateChange((int)stateID);
            }
        }


        public void RequestStateChange(TestDummyCharacterStates stateID, bool runNextState)
        {
            if (parentMachine != null)
            {
                parentMachine.RequestStateChange((int)stateID, runNextState);
            }
        }



        //   ==<  Power move...  >==

        public bool TryToPerformPowerMove()
        {
            // Energy must be strictly above 0.06 of full. At 0.06 or below, the move is refused
            // and false is returned.
            if (Energy_GetEnergyLevel_ZeroToOne() > 0.06f)
            {
                RequestStateChange((int)TestDummyCharacterStates.SpecialPowerMove);
                return true;
            }
            else
                return false;
        }



        //   ==<  Invincibility >==

        public void SetInvincibilityForGetUpAndDropDown()
        {
            CharacterController con = GetCharacterControllerBaseClass();
            // Invincibility is given as a pill effect taken by the controller.
            con.TakePill(PillEffect.InvincibleGetUp);
        }




        // ==<  Rumble  >==

        public void Rumble_AddForce(float left, float right)
        {
            // Every rumble call looks up the joystick index again rather than storing it.
            PlayerIndex player = Rumble_GetOurJoystickIndex();
            Joypads.Rumble_AddForce(player, left, right);
        }

        public void Rumble_SetForce(float left, float right)
        {
            PlayerIndex player = Rumble_GetOurJoystickIndex();
            Joypads.Rumble_SetForce(player, left, right);
        }

        public void Rumble_Stop()
        {
            PlayerIndex player = Rumble_GetOurJoystickIndex();
            // Stopping means setting both the left and right force to zero.
            Joypads.Rumble_SetForce(player, 0, 0);
        }
    }
}
