using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;

namespace SkinningSample.AI
{
    /// <summary>
    /// Holds an AI state machine and links it to the character it drives.
    /// </summary>
    public class AIPlayer
    { 
        // ==<  Variables  >==

        // State machine - this is the actual state machine state.
        protected AIStateMachine aiStateMachine;

        protected GlobalIdentifiers.CharacterNames aiName;
        public GlobalIdentifiers.CharacterNames AIName { get { return aiName; } }



        // ==<  Construction  >==
        public AIPlayer()
        {
            aiStateMachine = null;
            aiName = GlobalIdentifiers.CharacterNames.NotSet;
        }


        // Refresh construct
        internal void RefreshConstruct()
        {
            // Throws if no state machine has been set.
            aiStateMachine.Refresh();
            RefreshConstructDerived();
        }

        protected virtual void RefreshConstructDerived()
        {
        }


        

        // ==<  Update  >==
        public void Update()
        {
            DerivedUpdate();
        }


        /// <summary>
        /// Sets the state machine that drives this AI player.
        /// </summary>
        /// <param name="stateMachine">The AI state machine to use.</param>
        public void SetStateMachine(AIStateMachine stateMachine)
        {
            aiStateMachine = stateMachine;
        }

        // Set the state machines update.
        protected virtual void DerivedUpdate()
        {
            // Update the state machine
            if (aiStateMachine != null)
            {
                aiStateMachine.Update_Version2_ForAIMachine();
            }
        }

        // Set our character.
        public void SetTheCharacterWeHaveChargeOf(CharacterController character)
        {
            if (aiStateMachine != null)
            {
                aiStateMachine.SetTheCharacterWeHaveChargeOf(character);

                // The character is only linked back when a state machine exists; without one this
                // call does nothing.
                character.SetAIPlayerThatHasControl(this);
            }
        }


        // This function is chucked in to get an x/z position of the human target if we have one.
        public bool Hack_GetHumanTargetPosition(out Vector3 pos)
        {
            if (aiStateMachine != null && aiStateMachine.HaveGotHumanTarget)
            {
                Vector3 position = AIWorld.AIQuery.GetHumanPlayerPosition(aiStateMachine.HumanTarget);
                // Height is dropped so only the X/Z position is given.
                position.Y = 0;
                pos = position;
                return true;
            }
            else
            {
                // On false the output is the zero vector and must not be used as a position.
                pos = new Vector3();
                return false;
            }
        }


        // Only exists because the state machine is down one level and we need to make a query upwards.
        public void Hack_RequestStateChange(int state_id)
        {
            if (aiStateMachine != null)
            {
                aiStateMachine.RequestStateChange(state_id);
            }
        }
    }
}
