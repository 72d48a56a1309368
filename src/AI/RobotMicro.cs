/*
 * Wires up the robot mayor AI: the player object owns a RobotMayorAIStateMachine and ticks it
 * through Update_Version2_ForAIMachine on each derived update. The machine registers three states,
 * with the StompingRun id mapped to the RobotMayorGoToStumpStartPoint state, and both building and
 * refresh request Initial.
 */
namespace SkinningSample.AI
{
    // Calls all the states
    public class RobotMayorAIPlayer : AIPlayer
    {
        public RobotMayorAIPlayer()
            :base()
        {
            this.SetStateMachine(new RobotMayorAIStateMachine());
        }

        protected override void DerivedUpdate()
        {
            if (this.aiStateMachine != null)
            {
               // Ticking is skipped while no machine is set, so the player does nothing on that
               // frame.
               aiStateMachine.Update_Version2_ForAIMachine();
            }
        }
    }

    public class RobotMayorAIStateMachine : AIStateMachine
    {
        public RobotMayorAIStateMachine()
        {
        }
        protected override void BuildDerivedStateMachine()
        {
            // Starts and restarts in Initial.
            this.AddState((int)RobotMayorAIStates.Initial, new RobotMayorInitial());
            this.AddState((int)RobotMayorAIStates.WalkTowards, new RobotMayorWalkTowards());
            this.AddState((int)RobotMayorAIStates.StompingRun, new RobotMayorGoToStumpStartPoint());
            this.RequestStateChange((int)RobotMayorAIStates.Initial);
        }

        protected override void RefreshAllToStartUp()
        {
            this.RequestStateChange((int)RobotMayorAIStates.Initial);
        }

        protected override void SetDefaultState()
        {
        }
    }

}
