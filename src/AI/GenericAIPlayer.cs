/*
 * Gives each AI player its own new GenericAIStateMachine when it is built, so no two instances
 * share machine state.
 */
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample.GameWorld;

using Microsoft.Xna.Framework;


namespace SkinningSample.AI
{
    public class GenericAIPlayer : AIPlayer
    {
        public GenericAIPlayer()
        {
            SetStateMachine(new GenericAIStateMachine());
        }
    }
}
