/*
 * Drives an attacking thug through three steps. First it picks a point slightly off the line to
 * its human target. Then it walks there while turning toward it. Once close, it faces the
 * attacker, waits a short delay, kicks if the target is still near, and hands over to wandering.
 * The step, delay and front-check counters are reset both in the constructor and in EnterAI, so
 * entering the state starts again at step 0. Losing the target switches to loitering from any
 * step.
 */
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;

namespace SkinningSample.AI
{
    public class Thug1Attack : Thug1AIState
    {
        // FIELDS ///////////////////////////////

        private Vector3   targetPoint;
        /// <summary>
        /// 0 picks the point and starts walking, 1 walks toward it, 2 waits and then attacks.
        /// </summary>
        private int       subStateStep;
        /// <summary>
        /// Counts updates spent in step 2; step 1 zeroes it every update, so the count starts when
        /// step 2 begins.
        /// </summary>
        private int       hitDelay;
        /// <summary>
        /// Passed by reference to the front check on every update, so its value carries from frame
        /// to frame.
        /// </summary>
        private int       hack_HumanInFront;

        // METHODS //////////////////////////////
        
        public Thug1Attack()
        {
            subStateStep = 0;
            hitDelay = 0;
            hack_HumanInFront = 0;
        }
        public override void EnterAI()
        {
            subStateStep = 0;
            hitDelay = 0;
            hack_HumanInFront = 0;
        }
        public override void UpdateAI()
        {
            // Checked before the step logic so a lost target ends the attack at any step.
            if(!HaveGotHumanTarget)
            {
                this.RequestStateChange(Thug1AIStates.Loiter);
                return;
            }

            // HACK - sorts glitchy out of position leroy kick bug:
            if(HackForLeroyKick_AttackIfHumanIsInFront(ref hack_HumanInFront))
            {
                // When the front check returns true, the rest of this update is skipped.
                return;
            }

            const float walk_SpeedRatio = 0.9f;
            if (subStateStep == 0)
            {
                // Pi/8 is 22.5 degrees, so the random offset lies within plus or minus 22.5
                // degrees, a 45 degree arc in all.
                const float halfOfEightPercentOfCircle = MathHelper.Pi/8.0f;
                float angleAround = GenerateRandom.Float(-halfOfEightPercentOfCircle, halfOfEightPercentOfCircle);
                PickTargetPoint(angleAround, 1.3f);
                subStateStep = 1;
                // Walking starts in the same update the point is chosen; step 1 takes over from
                // the next update.
                SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, walk_SpeedRatio);
                return;
            }
            else if (subStateStep == 1)
            {
                const float turn_SpeedRatio = 0.25f;
                AI_TurnTowardsPoint(targetPoint, turn_SpeedRatio);
                // The range test starts at 0.3 because PickTargetPoint cleared AuxBools[0].
                if (WithinRangeOfTarget())
                {
                    subStateStep = 2;
                }
                // The walk command is resent on every step 1 update, including the one that
                // reaches range.
                SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, walk_SpeedRatio);
                hitDelay = 0;
            }
            else if(subStateStep == 2)
            {
                AI_TurnTowardsAttacker();
                hitDelay++;
                // With the count starting at 1, the kick decision comes on the 21st update in step
                // 2.
                if (hitDelay > 20)
                {
                    // hackerey to sort out glitch
                    if(AI_IsHumanTargetWithinRange(2.0f))
                    {
                        // The kick is only sent if the target is within 2.0; otherwise the state
                        // changes without attacking.
                        SendAICommandMessage(AICharacterCommands.Attack_Kick, 1.0f);
                    }

                    this.RequestStateChange(Thug1AIStates.Wander);
                }
            }


        }
        /// <summary>
        /// Reads our position and the target's, asks the helper for a point at the given angle and
        /// distance, stores it in targetPoint and turns to face it.
        /// </summary>
        void PickTargetPoint(float angleAround, float distanceAway)
        {
            CharacterController ccLookingAfter = GetCharacterControllerWeAreInChargeOf();
            targetPoint = AIWorld.AIQuery.GetHumanPlayerPosition(HumanTarget);
            Vector3 ourPosition = ccLookingAfter.AIReport_GetPosition();
            
            // Clearing the flag makes the next range check use the close range of 0.3.
            AuxBools[0] = false;
            targetPoint = AIHelpers.FightingTactic_CalculatePointAroundPoint(ourPosition, targetPoint, angleAround, distanceAway);
            float compassDirection = AIHelpers.CalculateAngle(ourPosition, targetPoint);
            SendAICommandMessage(AICharacterCommands.TurnToDirection, compassDirection);
        }
        /// <summary>
        /// Uses AuxBools[0] as a stay-in-range flag. After one check passes at 0.3, later checks
        /// allow 0.5. For example, at 0.4 away the check fails when the flag is false and passes
        /// when it is true.
        /// </summary>
        bool WithinRangeOfTarget()
        {
            const float closeRange = 0.3f;
            const float farRange = 0.5f;
            float finalRange = AuxBools[0] == false ? closeRange : farRange;
            bool result = AI_IsPointWithinRange(targetPoint, finalRange);
            AuxBools[0] = result;
            return result;
        }
    }
}
