/*
 * Drives a robot that walks steadily at its human target. It turns a fixed small step per update
 * toward the target, stamps when a player stays close in front, and jump-kicks on a random timer.
 * It falls back to Idle as soon as there is no target. Two stop-at-end counters share the work:
 * one is a cooldown between stamps, the other counts down to the next special attack and gets a
 * fresh random length each time it fires.
 */
using SkinningSample.GameWorld;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;

namespace SkinningSample.AI
{
    public class RobotWalkTowards : RobotAIState
    {
        // refactor note: use an enum if i use more states.. to have clearer state
        int counterAttackerInFront;
        /// <summary>
        /// Cooldown after a stamp. While it counts, no new stamp is sent.
        /// </summary>
        EddsXNAPatternsV2.CounterStopAtEnd donotStampCounter;
        /// <summary>
        /// Frames until the next jump kick. It is set to a random span of 2.5 to 5.5 seconds on
        /// entry and after each kick.
        /// </summary>
        EddsXNAPatternsV2.CounterStopAtEnd nextFlameAttackCounter;

        public RobotWalkTowards():base()
        {
            counterAttackerInFront = 0;
            donotStampCounter = new EddsXNAPatternsV2.CounterStopAtEnd(30);
            nextFlameAttackCounter = new EddsXNAPatternsV2.CounterStopAtEnd(30);
        }

        public override void EnterAI()
        {
            counterAttackerInFront = 0;
            donotStampCounter.Reset();
            RandomlyChooseNextAttackTimerAndStart();
            
        }

        public override void UpdateAI()
        {
            if (!HaveGotHumanTarget)
            {
                RequestStateChange(RobotAIStates.Idle);
                return;
            }

            // Face towards attacker always.
            float rotateSpeed = 0.023f;

            CharacterController cc = GetCharacterControllerWeAreInChargeOf();
            Vector3 ourPos = cc.AIReport_GetPosition();

            Vector3 humanPos = AIWorld.AIQuery.GetHumanPlayerPosition(HumanTarget);
            float ourDir = cc.AIReport_GetDirection();
            float humanDir = cc.AIReport_GetDirectionTowards(ref humanPos);

            // Inside ±0.1 rad no turn is sent. Outside it the heading moves 0.023 rad per update,
            // so turning through π takes about 137 updates.
            float diff = AIHelpers.CalculateAngleToPlusOrMinusPi(ourDir, humanDir);
            if (diff > 0.1f)
            {
                SendAICommandMessage(AICharacterCommands.TurnToDirection, ourDir + rotateSpeed);
            }
            else if (diff < -0.1f)
            {
                SendAICommandMessage(AICharacterCommands.TurnToDirection, ourDir - rotateSpeed);
            }
            float dist = 2.0f;
            float range = MathHelper.ToRadians(30.0f);
            // A player within 2.0 and 30 degrees of the facing must be seen on more than five
            // updates in a row (six) before a stamp. Leaving the cone resets the count.
            if (AI_IsAnyHumanPlayerWithinRangeAndWithinAngleRelativeToOurDirection(dist, range))
            {
                ++counterAttackerInFront;
                if(counterAttackerInFront > 5 && !donotStampCounter.IsCounting)
                {
                    SendAICommandMessage(AICharacterCommands.Attack, 1);
                    donotStampCounter.Reset();
                    donotStampCounter.Start();
                }
            }
            else
            {
                counterAttackerInFront = 0;
            }

            SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1);

            DecideOnSpecialAttacks();
            // The cooldown advances once per update, after the stamp decision.
            donotStampCounter.Update();
        }

        private void DecideOnSpecialAttacks()
        {
            nextFlameAttackCounter.Update();
            if (nextFlameAttackCounter.IsAtEnd)
            {
                SendAICommandMessage(AICharacterCommands.Attack_JumpKick, 1);
                RandomlyChooseNextAttackTimerAndStart();
            }
        }

        private void RandomlyChooseNextAttackTimerAndStart()
        {
            nextFlameAttackCounter.Initialise(
                GenerateRandom.Integer_NumberOfFramesFromSeconds(2.5f, 5.5f));
            nextFlameAttackCounter.Start();
        }
    }
}
