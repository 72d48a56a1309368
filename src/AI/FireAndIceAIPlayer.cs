/*
 * Wires an AI player to a FireAndIceAIStateMachine at construction and advances that machine each
 * derived update through its AI-specific update call.
 */
using System;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;

namespace SkinningSample.AI
{
    public class FireAndIceAIPlayer : AIPlayer
    {
        public FireAndIceAIPlayer() : base()
        {
            SetStateMachine(new FireAndIceAIStateMachine());
        }

        protected override void DerivedUpdate()
        {
            // Skips the update when no state machine has been set.
            if (this.aiStateMachine != null)
            {
                this.aiStateMachine.Update_Version2_ForAIMachine();
            }
        }

    }
}
