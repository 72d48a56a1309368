/*
 * Pairs an AIPlayer with a Thug2AIStateMachine set at construction, and steps that machine once
 * per update while one is set.
 */
#define release

using Microsoft.Xna.Framework;


using SkinningSample;


namespace SkinningSample
{
    namespace AI
    {
        public class Thug2AIPlayer : AIPlayer
        {
            public Thug2AIPlayer()
            {
                SetStateMachine(new Thug2AIStateMachine());
            }

            protected override void DerivedUpdate()
            {
                if (aiStateMachine != null)
                {
                    aiStateMachine.Update_Version2_ForAIMachine();
                }
            }
        }
    }
}
