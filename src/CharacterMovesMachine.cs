/*
 * Abstract base for a character's moves state machine, holding the controller it drives.
 * RefreshCharacterMovesMachine first clears the current state, then calls the subclass's
 * RefreshAllToStartUp, so each subclass rebuilds its start-up setup from a machine with no state
 * set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using EddsXNAPatternsV2.FiniteStateMachines;

namespace SkinningSample
{
    public abstract class CharacterMovesMachine : FSMFiniteStateMachine
    {
        public CharacterController parentCharacterController;

        public abstract void RefreshAllToStartUp();

        public CharacterMovesMachine(CharacterController parent)
        {
            this.parentCharacterController = parent;
        }

        public void RefreshCharacterMovesMachine()
        {
            // first reset the state machine
            this.ResetToNoStateSet();

            this.RefreshAllToStartUp();
        }
    }

}
