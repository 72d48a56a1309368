/*
 * Runs the zombie state machine through its version-2 update each frame, skipping the call while
 * no machine is set.
 */
namespace SkinningSample.AI
{
    public class ZombieAIPlayer : AIPlayer
    {
        public ZombieAIPlayer()
        {
            SetStateMachine(new ZombieAIStateMachine());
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
