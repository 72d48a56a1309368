/*
 * Moves the woman AI around her human target in a menacing approach, with chances to block, kick,
 * strike back or go back to loitering. Each update first runs the exit checks in a fixed order: a
 * random drop to Loiter, a counter-attack if hit, then a block or jump kick when close. With no
 * target it drops to Loiter. Otherwise a three-step sub-state places and re-places a point on a
 * circle around the target. The shared angle and target point carry from one update to the next.
 */
using SkinningSample.GameWorld;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;

namespace SkinningSample.AI
{
    public class GenericMenaceApproach : GenericAIState
    {
        /// <summary>
        /// Point on a circle around the human target that the character walks to. PickTargetPoint
        /// rebuilds it whenever a sub-step needs a new spot.
        /// </summary>
        Vector3 targetPoint;
        /// <summary>
        /// Base radius of that circle. Step 1 picks within 0.5 of it (1.5 to 2.5) and step 2 within
        /// 0.1 (1.9 to 2.1).
        /// </summary>
        float menaceDistance;
        /// <summary>
        /// Angle around the target, kept between updates so each new point is offset from the last
        /// one rather than picked from scratch.
        /// </summary>
        float currentAngleRelativeToVictim;
        
        /// <summary>
        /// 0 picks a first point, 1 walks to it, and 2 circles while facing the target. EnterAI
        /// resets it to 0.
        /// </summary>
        int subStateStep;

        public GenericMenaceApproach()
        {
            targetPoint = new Vector3();
            subStateStep = 0;
            menaceDistance = 2.0f;
            currentAngleRelativeToVictim = 0;
        }

        public override void EnterAI()
        {
            // Step 1
            subStateStep = 0;
        }

        public override void UpdateAI()
        {
            // Checked first, so even partway through the approach a random draw can drop back to
            // loitering.
            if (GenerateRandom.Chance_OneOutOf(180))
            {
                RequestStateChange(GenericAIStates.Loiter);
                return;
            }

            // Being hit comes before the approach. She faces the attacker, strikes back and hands
            // over to WomanWaitToKick, which follows up with a kick.
            if (AI_CheckIfWeAreBeingAttacked())
            {
                AI_TurnTowardsAttacker();
                SendAICommandMessage(AICharacterCommands.Attack, 0);
                RequestStateChange(GenericAIStates.WomanWaitToKick);
                return;
            }

            // they good to be attacked?
            if (AI_HaveGotHumanTargetAndNotGrounded())
            {
                // Block
                if (AI_IsHumanTargetWithinRange(0.8f) &&
                    GenerateRandom.ChancePerSecond_OneOutOf(0.1f))
                {
                    // Block only at very close range (0.8) and on a small per-second chance.
                    // Returning skips the walk commands for this update.
                    AI_TurnTowardsAttacker();
                    SendAICommandMessage(AICharacterCommands.Block, 0);
                    return;
                }

                // Kick then
                if (AI_IsHumanTargetWithinRange(2.2f) &&
                    GenerateRandom.ChancePerSecond_OneOutOf(3))
                {
                    // The jump kick reaches further, anywhere within 2.2, and is drawn far more
                    // often per second. The block test runs first, so at close range it gets the
                    // first chance.
                    AI_TurnTowardsAttacker();
                    SendAICommandMessage(AICharacterCommands.Attack_JumpKick, 0);
                    return;
                }
            }
            else
            {
                // No usable target (none, or grounded) ends the approach.
                RequestStateChange(GenericAIStates.Loiter);                
                return;
            }

            // Menace approach
            if(subStateStep == 0)
            {
                // Pick a suitable walk point..
                currentAngleRelativeToVictim = AI_GetAngleFromHumanTargetToUs();
                // The first point lies at the character's current angle from the target at
                // menaceDistance, so it closes or opens the gap along the same line.
                PickTargetPoint(currentAngleRelativeToVictim, menaceDistance);

                // Advance
                subStateStep = 1;

                // Do walk a littleForward
                SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1);
            }     
            else if(subStateStep == 1)
            {
                // Step 1 steers straight at the point every update until it is within 0.2.
                AI_TurnTowardsPoint(targetPoint);

                if (IsInTargetPointRange(0.2f))
                {
                    subStateStep = 2;
                    // On arrival the angle swings by up to 50 degrees either way and the radius
                    // varies by 0.5. For example, angle 0 with draws of 0.4 rad and 2.3 gives a
                    // point 2.3 from the target at 0.4 rad.
                    float halfAngle = MathHelper.ToRadians(50f);

                    // Assumes we've moved towards the target point..
                    currentAngleRelativeToVictim += GenerateRandom.Float(-halfAngle, halfAngle);

                    float randomDistance = GenerateRandom.Float(menaceDistance - 0.5f, menaceDistance + 0.5f);

                    PickTargetPoint(currentAngleRelativeToVictim, randomDistance);
                }

                SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1);
            }  
            else if(subStateStep == 2)
            {
                // WHERE ARE THEY? : If they're out of range, reset to refind another angle
                if (AI_DistanceToHumanTarget() > 3.0)
                {
                    // Beyond 3.0 the target has moved off. The reset picks a fresh angle on the
                    // next update, while this update still finishes step 2.
                    subStateStep = 0;
                }

                // In step 2 the body keeps facing the target while the walk below heads for the
                // point, so she moves sideways around them.
                AI_TurnTowardsAttacker();

                if (IsInTargetPointRange(0.2f))
                {
                    // Find a new place to move to.
                    AI_DistanceToHumanTarget();
                    // Each arrival shifts the angle by 15 to 30 degrees to one side or the other.
                    // Wrapping keeps the value bounded as the shifts add up.
                    currentAngleRelativeToVictim += GenerateRandom.FloatPositiveOrNegative(
                        MathHelper.ToRadians(15),
                        MathHelper.ToRadians(30));

                    currentAngleRelativeToVictim = EddsXNAPatternsV2.GeneralMathsHelpers.WrapAngle(
                        currentAngleRelativeToVictim);

                    float randomDistance = GenerateRandom.Float(
                        menaceDistance - 0.1f, 
                        menaceDistance + 0.1f);
                    
                    PickTargetPoint(currentAngleRelativeToVictim, randomDistance);
                }

                // do a low walk towards the new target poinnt
                float angle = AI_GetAngleToPoint(targetPoint);
                // Walks in the direction of the point relative to the character, at urgency 0.6
                // rather than the 1 used in steps 0 and 1.
                SendAICommandMessage(AICharacterCommands.WalkAnyDirectionAtAGivenUrgency,
                    angle, 0.6f);
            }    
        }

        private void PickTargetPoint(float angleAround, float distanceAway)
        {
            CharacterController cc = GetCharacterControllerWeAreInChargeOf();
            // The target's position is the centre. The helper then places the point distanceAway
            // from it at angleAround.
            targetPoint = AIWorld.AIQuery.GetHumanPlayerPosition(HumanTarget);
            Vector3 ourPos = cc.AIReport_GetPosition();
            targetPoint = AIHelpers.FightingTactic_CalculatePointAroundPoint(
                targetPoint, angleAround, distanceAway);

            // Goto Poin tangle from our position
            float ignore = 0;
            AIHelpers.CalculateAngle(ourPos, targetPoint, 0.5f, ref ignore);
        }

        private bool IsInTargetPointRange(float range)
        {
            CharacterController cc = GetCharacterControllerWeAreInChargeOf();
            Vector3 ourPos = cc.AIReport_GetPosition();
            // Heights are zeroed on both sides so only ground distance counts. Comparing squared
            // values (0.2 becomes 0.04) avoids a square root.
            Vector3 targetPos = new Vector3(targetPoint.X, 0, targetPoint.Z);
            ourPos.Y = 0;

            float distance;
            Vector3.DistanceSquared(ref ourPos, ref targetPos, out distance);

            return distance <= (range * range);
        }

        private void TurnTowardsAttacker()
        {
            CharacterController cc = GetCharacterControllerWeAreInChargeOf();
            Vector3 ourPos = cc.AIReport_GetPosition();
            Vector3 humanPos = AIWorld.AIQuery.GetHumanPlayerPosition(HumanTarget);
            humanPos.Y = 0;
            float rotation = AIHelpers.CalculateAngle(ourPos, humanPos);
            SendAICommandMessage(AICharacterCommands.TurnToDirection, rotation);
        }

        private void TurnTowardsPoint(Vector3 point)
        {
            CharacterController cc = GetCharacterControllerWeAreInChargeOf();
            Vector3 ourPos = cc.AIReport_GetPosition();
            float rotation = AIHelpers.CalculateAngle(ourPos, point);
            SendAICommandMessage(AICharacterCommands.TurnToDirection, rotation);
        }

        private void TurnTowardsHumanTargetWalkTowardsTargetPoint(Vector3 point)
        {
            CharacterController cc = GetCharacterControllerWeAreInChargeOf();
            Vector3 ourPos = cc.AIReport_GetPosition();
            float rotation = AIHelpers.CalculateAngle(ourPos, point);
            SendAICommandMessage(AICharacterCommands.TurnToDirection, rotation);
        }
    }
}
