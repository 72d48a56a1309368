/*
 * Builds robot AI on the generic AI state framework: RobotAIState gives derived states typed
 * access to their owning RobotAIStateMachine and its robot controller, and RobotInitial scripts
 * the robot's opening sequence frame by frame. RobotInitial turns once, walks for its first 300
 * frames, shows three dialogue lines at fixed frames, then orders a jump-kick and hands over to
 * the walk-towards state.
 */
namespace SkinningSample.AI
{
    using EddsXNAPatternsV2;
    using EddsXNAPatternsV2.FiniteStateMachines;
    using SkinningSample.HUD;

    /// <summary>
    /// More specialist of the FSMState specifically for AI States. AI States are States through and through. Except of course they have AI.
    /// We also have a reference to an AIStateMachine and not a FSM so we may utilize and grasp our concept of
    /// targets.
    /// </summary>
    public class RobotAIState : AIState
    {
        /// <summary>
        /// Because of the as cast, this returns null when the parent machine is not a
        /// RobotAIStateMachine, so callers must check the result.
        /// </summary>
        protected RobotAIStateMachine GetLeroyParentAIStateMachine()
        {
            return this.parentMachine as RobotAIStateMachine;
        }

        /// <summary>
        /// Uses the same cast, so a parent machine of another type yields null here rather than an
        /// exception.
        /// </summary>
        protected RobotCharacterController GetRobotCharacterController()
        {
            RobotAIStateMachine machine = this.parentMachine as RobotAIStateMachine;
            if (machine != null)
            {
                return machine.GetRobotCharacterController();
            }
            return null;
        }


        /// <summary>
        /// Converts the typed robot state ID to the int ID that the base state machine works with.
        /// </summary>
        public void RequestStateChange(RobotAIStates stateID)
        {
            base.RequestStateChange((int)stateID);
        }
    }


    public class RobotInitial : RobotAIState
    {
        const int SEC3 = 180;
        const int SEC2 = 120;
        const int SEC1 = 60;
        const int SEC_ReadDi = 180;

        const int SEC_DiaBreak = 30;
        const int RDT_T1 = 280;
        const int RDT_T2 = 200;
        const int RDT_T3 = 240;

        int framesToGoAwayFor;

        public RobotInitial()
        {
            this.framesToGoAwayFor = SEC_DiaBreak;
        }


        public override void EnterAI()
        {
            this.framesToGoAwayFor = GenerateRandom.Integer(10, 50);
        }


        public override void UpdateAI()
        {

            // Schedule: the lines appear at frames 300, 610 and 840, and the attack starts after
            // frame 1110. Each later time is the previous start plus the RDT value passed with
            // that line plus 30 frames, e.g. 300 + 280 + 30 = 610.
            int StartIn = 300;

            if (this.frameCounter == 0)
            {
                SendAICommandMessage(AICharacterCommands.TurnToDirection, 4.712389f);
            }
            else if (this.frameCounter == StartIn)
            {
                HUDManager.WriteToTextBar(HUDElementRectangle.RobotBigHead, "ha ha ha, end of the line\r\nThe Mayor doesn't want\r\nanyone messing in his\r\nbusiness", RDT_T1);
            }
            else if (this.frameCounter == StartIn + SEC_DiaBreak + RDT_T1)
            {
                HUDElementRectangle elem = HUDElementRectangle.ZackHeadBig;

                if (Gamer.GamePlayers.PlayerOne.IsPlayingGame)
                {
                    elem = HUDElementRectangle.IanHeadBig;
                }

                HUDManager.WriteToTextBar(elem, "The Mayor.... \nHe should be helping!", RDT_T2);
            }
            else if (this.frameCounter == StartIn + RDT_T1 + RDT_T2 + SEC1)
            {
                HUDManager.WriteToTextBar(HUDElementRectangle.RobotBigHead, "Imma gonna havta\nterminate yo' ass", RDT_T3);
            }
            if (this.frameCounter < StartIn)
            {
                SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1.0f);
            }
            int fc = this.frameCounter;
            int fgaf = this.framesToGoAwayFor;

            // From here on, the jump-kick command and the state change request are both sent on
            // every update that still runs in this state.
            if (this.frameCounter > StartIn + RDT_T1 + RDT_T2 + RDT_T3 + 90)
            {
                SendAICommandMessage(AICharacterCommands.Attack_JumpKick, 1.0f);

                RequestStateChange(RobotAIStates.WalkTowards);
            }
        }
    }
}
