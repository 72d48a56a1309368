/*
 * Robot mayor AI states, each run once per frame by its state machine through UpdateAI, and each
 * steering the character only by sending command messages. RobotMayorAIState gives the states
 * typed access to their machine and character, plus an enum overload of RequestStateChange.
 * RobotMayorInitial turns the character to 270 degrees, walks it in for a fixed number of frames,
 * then hands over to WalkTowards. RobotMayorWalkTowards chases the human player and stomps when
 * the player stays close in front; on random timers it also kicks, jump kicks or switches to
 * StompingRun. RobotMayorGoToStumpStartPoint walks to a point near one side of the camera view,
 * turns to face the far side and then returns to WalkTowards.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using EddsXNAPatternsV2;

using SkinningSample.CharacterSpecific;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.GameWorld;

namespace SkinningSample.AI
{
    public class RobotMayorAIState : AIState
    {
        /// <summary>
        /// Returns null when the parent machine is not a RobotMayorAIStateMachine, because the as
        /// cast does not throw.
        /// </summary>
        protected RobotMayorAIStateMachine GetRobotMayorParentAIStateMachine()
        {
            return this.parentMachine as RobotMayorAIStateMachine;
        }

        /// <summary>
        /// Yields null in two ways: the parent machine is not a RobotMayorAIStateMachine, or the
        /// character it reports is not a RobotMayorCharacterController. Callers get no exception in
        /// either case.
        /// </summary>
        protected RobotMayorCharacterController GetCharacterController()
        {
            RobotMayorAIStateMachine robotmayorAISM = this.parentMachine as RobotMayorAIStateMachine;

            if (robotmayorAISM == null)
            {
                return null;
            }

            return robotmayorAISM.GetTheCharacterWeHaveChargeOf() as RobotMayorCharacterController;
        }

        /// <summary>
        /// Casts the enum to int so robot mayor states can be requested by name through the
        /// integer-based base method.
        /// </summary>
        public void RequestStateChange(RobotMayorAIStates stateID)
        {
            base.RequestStateChange((int)stateID);
        }

        public void RequestStateChange(RobotMayorAIStates stateID, bool runNextStateAfterThisOne)
        {
            base.RequestStateChange((int)stateID, runNextStateAfterThisOne);
        }

    }


    public class RobotMayorInitial : RobotMayorAIState
    {
        private const int SEC3 = (30 * 6); //3 seconds on
        private const int SEC2 = (30 * 4); //2
        private const int SEC1 = (30 * 2); //1


        public RobotMayorInitial()
        {
        }

        public override void EnterAI()
        {
        }

        public override void UpdateAI()
        {
            // With SEC2 at 30 * 4 = 120, the walk below lasts while frameCounter is under 120 +
            // 135 = 255.
            int buffeerr = SEC2;

            // The turn is sent only on the first frame in this state, with 270 degrees converted
            // to radians.
            if (frameCounter == 0)
            {
                this.SendAICommandMessage(AICharacterCommands.TurnToDirection, MathHelper.ToRadians(270f));
            }

            // Walking is requested every frame until frameCounter reaches 255. From then until the
            // switch below, the character gets no walk command.
            if (frameCounter < buffeerr + 135)
            {
                this.SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1f);
            }

            // 6 * 140 = 840, so WalkTowards is requested on every frame from 841 onwards.
            if (frameCounter > (6 * 140))
            {
                this.RequestStateChange(RobotMayorAIStates.WalkTowards);
            }
        }
    }

    public class RobotMayorWalkTowards : RobotMayorAIState
    {
        /// <summary>
        /// Consecutive frames with a human player inside the stomp range and angle. It is reset to
        /// zero on any frame without one.
        /// </summary>
        int counterAttackerInFront;
        /// <summary>
        /// A 30-frame cooldown started after each stomp attack. A new stomp waits while it is
        /// counting.
        /// </summary>
        CounterStopAtEnd donotStampCounter;
        /// <summary>
        /// Frames left until the next kick. DecideOnSpecialAttacks counts it down and refills it
        /// with 3 to 12 seconds' worth of frames.
        /// </summary>
        int coundownUntilNextAttack;
        /// <summary>
        /// A random 2.5 to 5.5 second timer. When it reaches its end, either a jump kick or a
        /// switch to StompingRun is chosen.
        /// </summary>
        CounterStopAtEnd nextJumpOrRunAttackAttackCounter;
    
        public RobotMayorWalkTowards()
        {
            this.counterAttackerInFront = 0;
            this.donotStampCounter = new CounterStopAtEnd(30);
            this.nextJumpOrRunAttackAttackCounter = new CounterStopAtEnd(30);

            this.coundownUntilNextAttack = 0;
        }

        /// <summary>
        /// Each entry clears the in-front count and the stomp cooldown and draws fresh random
        /// values for both special-attack timers, so nothing carries over from an earlier visit to
        /// this state.
        /// </summary>
        public override void EnterAI()
        {
            this.counterAttackerInFront = 0;
            this.donotStampCounter.Reset();

            this.SetNextAttackCountdown();
            this.RandomlyChooseNextAttackTimerAndStart();
        }

        public override void ExitAI()
        {
        }

        public override void UpdateAI()
        {
            float chaseTurningSpeed = 0.03f;

            CharacterController c = this.GetCharacterControllerWeAreInChargeOf();

            c.AIReport_GetPosition();

            Vector3 playerPosn = AIWorld.AIQuery.GetHumanPlayerPosition(this.HumanTarget);

            float currentDirection = c.AIReport_GetDirection();
            float targetDirection = c.AIReport_GetDirectionTowards(ref playerPosn);

            // Signed offset from the current heading to the heading toward the player, in the
            // range -pi to pi, so its sign says which way to turn.
            float angleOffsetToTarget = AIHelpers.CalculateAngleToPlusOrMinusPi(currentDirection,
                                                                                targetDirection);

            // Turns by at most 0.03 radians per frame. Inside the 0.1 radian dead zone no turn is
            // sent, so the heading is not nudged back and forth every frame. For example, an
            // offset of 0.5 sends currentDirection + 0.03 this frame.
            if (angleOffsetToTarget > 0.1f)
            {
                this.SendAICommandMessage(AICharacterCommands.TurnToDirection, currentDirection + chaseTurningSpeed);
            }
            else
            if (angleOffsetToTarget < -0.1f)
            {
                this.SendAICommandMessage(AICharacterCommands.TurnToDirection, currentDirection - chaseTurningSpeed);
            }

            float minDistanceToStopAndRunStomp = 2f;
            float minAngleAbsoluteToStopAndRunStomp = MathHelper.ToRadians(30f);

            // A player within 2 units, and within 30 degrees either side of the facing, counts as
            // in front.
            if (this.AI_IsAnyHumanPlayerWithinRangeAndWithinAngleRelativeToOurDirection(minDistanceToStopAndRunStomp,
                                                                                        minAngleAbsoluteToStopAndRunStomp) == true)
            {
                this.counterAttackerInFront++;

                // The stomp needs the player in front for more than 5 frames in a row, so the
                // sixth consecutive frame is the earliest it fires. The count keeps rising while
                // the player stays, so later stomps wait only on the cooldown.
                if (counterAttackerInFront > 5)
                {
                    if (this.donotStampCounter.IsCounting == false)
                    {
                        this.SendAICommandMessage(AICharacterCommands.Attack, 1f);

                        this.donotStampCounter.Reset();
                        this.donotStampCounter.Start();
                    }
                }
            }
            else
            {
                this.counterAttackerInFront = 0;
            }

            {
                
                // Walking forward at full urgency is requested every frame, whether or not a stomp
                // was sent.
                this.SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1f);
            }

            this.DecideOnSpecialAttacks();

            // The cooldown is advanced once per frame here, after the stomp check above has read
            // it.
            this.donotStampCounter.Update();
        }

        private void SetNextAttackCountdown()
        {
            // Converts a random time of 3 to 12 seconds into a frame count.
            this.coundownUntilNextAttack = GenerateRandom.Integer_NumberOfFramesFromSeconds(3f, 12f);
        }

        private void RandomlyChooseNextAttackTimerAndStart()
        {
            this.nextJumpOrRunAttackAttackCounter.Initialise(GenerateRandom.Integer_NumberOfFramesFromSeconds(2.5f, 5.5f));
            this.nextJumpOrRunAttackAttackCounter.Start();
        }

        /// <summary>
        /// The kick countdown runs first. On the frame it reaches zero, the kick is sent, the
        /// countdown is refilled and the method returns, so the jump-or-run timer skips its update
        /// on that frame.
        /// </summary>
        private void DecideOnSpecialAttacks()
        {
            if (this.coundownUntilNextAttack > 0)
            {
                this.coundownUntilNextAttack--;
            }
            else
            if (this.coundownUntilNextAttack == 0)
            {
                this.SendAICommandMessage(AICharacterCommands.Attack_Kick, 1f);

                this.SetNextAttackCountdown();

                return;
            }

            this.nextJumpOrRunAttackAttackCounter.Update();

            if (this.nextJumpOrRunAttackAttackCounter.IsAtEnd == true)
            {
                // On a successful random roll the state switches to StompingRun. Otherwise a jump
                // kick is sent and WalkTowards carries on.
                if (GenerateRandom.Chance_OneOutOf(2.5f) == true)
                {
                    this.RequestStateChange(RobotMayorAIStates.StompingRun);
                }
                else
                {
                    this.SendAICommandMessage(AICharacterCommands.Attack_JumpKick, 1f);
                }

                // The timer is restarted with a new random length in both cases, including after a
                // state change request.
                this.RandomlyChooseNextAttackTimerAndStart();
            }
        }
    }

    public class RobotMayorGoToStumpStartPoint : RobotMayorAIState
    {
        /// <summary>
        /// Frames spent in this state. After 600 the state gives up and returns to WalkTowards.
        /// </summary>
        int giveUpTimer;

        /// <summary>
        /// Set once the character gets near stompFromPoint, and kept true until the next EnterAI.
        /// It switches UpdateAI from walking to the start point to lining up with stompToPoint.
        /// </summary>
        bool gotToFromPoint;
        Vector3 stompFromPoint;
        Vector3 stompToPoint;

        public RobotMayorGoToStumpStartPoint()
        {
            this.giveUpTimer = 0;
            this.gotToFromPoint = false;
            this.stompFromPoint = new Vector3();
            this.stompToPoint = new Vector3();
        }

        public override void EnterAI()
        {
            this.giveUpTimer = 0;

            this.gotToFromPoint = false;

            this.ChooseStompFromPoint();
        }

        private void ChooseStompFromPoint()
        {
            // Horizontal fraction of the camera view: 0.1 is near the left and 1 - 0.1 = 0.9 is
            // near the right. Both edge points are taken at mid depth 0.5.
            float quarterUnitXFromFarLeftOrFarRightScreen = 0.1f;

            Vector3 nearerPosn = World.BG.GetPointWithinCurrentCameraView(quarterUnitXFromFarLeftOrFarRightScreen, 0.5f);
            Vector3 fartherPosn = World.BG.GetPointWithinCurrentCameraView(1f - quarterUnitXFromFarLeftOrFarRightScreen, 0.5f);

            // The end point's depth is either 0.2 or 0.8, chosen by comparing a random float with
            // 0.5.
            float depth = (GenerateRandom.Float() >= 0.5f ? 0.2f : 0.8f);

            CharacterController cc = this.GetCharacterControllerWeAreInChargeOf();

            // Squared distances give the same ordering as distances. The nearer edge point becomes
            // the start and the end goes on the opposite edge, so the run crosses the view.
            if(cc.AIReport_GetDistanceSquaredTo(ref nearerPosn) < cc.AIReport_GetDistanceSquaredTo(ref fartherPosn))
            {
                this.stompFromPoint = nearerPosn;
                this.stompToPoint = World.BG.GetPointWithinCurrentCameraView(1f - quarterUnitXFromFarLeftOrFarRightScreen, depth);
            }
            else
            {
                this.stompFromPoint = fartherPosn;
                this.stompToPoint = World.BG.GetPointWithinCurrentCameraView(quarterUnitXFromFarLeftOrFarRightScreen, depth);
            }
        }

        public override void UpdateAI()
        {
            float chaseTurningSpeed = 0.023f;

            CharacterController c = this.GetCharacterControllerWeAreInChargeOf();

            float currentDirection = c.AIReport_GetDirection();
            float targetDirection = 0f;

            // This is a squared distance, so the 0.25 * 2 = 0.5 threshold below means a real
            // distance of about 0.707.
            float distanceScreen = c.AIReport_GetDistanceSquaredTo(ref stompFromPoint);

            if (distanceScreen <= (0.25f * 2f))
            {
                this.gotToFromPoint = true;
            }

            if (this.gotToFromPoint == false)
            {
                targetDirection = c.AIReport_GetDirectionTowards(ref this.stompFromPoint);

                // A 0.1 radian tolerance applies while walking to the start. Once there, it
                // tightens to 0.02 for aiming at the end point.
                AIHelperRotationalDirection rotationalDirection = AIHelpers.ClosestRotationalDirection(currentDirection, targetDirection, 0.1f);

                if (rotationalDirection == AIHelperRotationalDirection.Left)
                {
                    SendAICommandMessage(AICharacterCommands.TurnToDirection, currentDirection + chaseTurningSpeed);
                }
                else
                if (rotationalDirection == AIHelperRotationalDirection.Right)
                {
                    SendAICommandMessage(AICharacterCommands.TurnToDirection, currentDirection - chaseTurningSpeed);
                }

                SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1f);
            }
            else
            {
                targetDirection = c.AIReport_GetDirectionTowards(ref this.stompToPoint);
                // While aiming at the end point, the character only creeps forward at urgency 0.1
                // as it turns.
                float moveSpeed = 0.1f;

                AIHelperRotationalDirection rotationalDirection = AIHelpers.ClosestRotationalDirection(currentDirection, targetDirection, 0.02f);

                if (rotationalDirection == AIHelperRotationalDirection.Left)
                {
                    SendAICommandMessage(AICharacterCommands.TurnToDirection, currentDirection + chaseTurningSpeed);
                    SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, moveSpeed);
                }
                else
                if (rotationalDirection == AIHelperRotationalDirection.Right)
                {
                    SendAICommandMessage(AICharacterCommands.TurnToDirection, currentDirection - chaseTurningSpeed);
                    SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, moveSpeed);
                }
                else
                {
                    // Once the character faces the end point within tolerance, Block is sent and
                    // control returns to WalkTowards.
                    SendAICommandMessage(AICharacterCommands.Block, 1f);

                    this.RequestStateChange(RobotMayorAIStates.WalkTowards);
                }
            }

            // The give-up check runs every frame in both phases. Once giveUpTimer passes 600, the
            // request repeats each frame and the counter stops at 601.
            if (this.giveUpTimer > 600)
            {
                this.RequestStateChange(RobotMayorAIStates.WalkTowards);
            }
            else
            {
                this.giveUpTimer++;
            }
        }
    }
}
