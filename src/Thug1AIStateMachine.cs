/*
 * Thug1AIPlayer installs a Thug1AIStateMachine and runs its Version2 update on each DerivedUpdate.
 * The machine registers Wander, Attack and Loiter, keyed by the int value of Thug1AIStates. It
 * starts in Wander and returns to Wander on refresh.
 */
using EddsXNAPatternsV2;

namespace SkinningSample
{
    namespace AI
    {
        public class Thug1AIPlayer : AIPlayer
        {
            public Thug1AIPlayer()
            {
                SetStateMachine(new Thug1AIStateMachine());
            }

            protected override void DerivedUpdate()
            {
                // Guards the update in case no state machine is set.
                if (aiStateMachine != null)
                {
                    aiStateMachine.Update_Version2_ForAIMachine();
                }
            }
        }


        public class Thug1AIStateMachine : AIStateMachine
        {
            protected override void BuildDerivedStateMachine()
            {
                AddState((int)Thug1AIStates.Wander, new Thug1Wander());
                AddState((int)Thug1AIStates.Attack, new Thug1Attack());
                AddState((int)Thug1AIStates.Loiter, new Thug1Loiter());

                RequestStateChange((int)Thug1AIStates.Wander);
            }

            protected override void RefreshAllToStartUp()
            {
                RequestStateChange((int)Thug1AIStates.Wander);
            }

            protected override void SetDefaultState()
            {

            }

        }
    }
}
