/*
 * Circles the blocker around its human target in three sub-steps. Step 0 picks a point at
 * menaceDistance from the target along the current bearing from the target to us. Step 1 runs to
 * that point. Step 2 sidesteps between randomly shifted points while facing the target, shrinking
 * the circle each time a point is reached. Before any step runs, a target within 1.0 units
 * triggers an attack, and a failed AI_HaveGotHumanTargetAndNotGrounded check sends the state to
 * Loiter. subStateStep and menaceDistance are reset on each entry.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.GarbageFree;
using SkinningSample.GameWorld;



namespace SkinningSample.AI
{
    public class BlockerMenaceApproach : GenericAIState
    {
        Vector3 targetPoint;

        /// <summary>
        /// Radius of the circle around the target; it starts at 1.9 and ReduceMenaceDistance never
        /// lets it go below 0.7.
        /// </summary>
        float menaceDistance;
        /// <summary>
        /// Bearing from the target to the current point, wrapped after each random shift.
        /// </summary>
        float currentAngleRelativeToVictim;

        /// <summary>
        /// 0 picks a point, 1 runs to it, 2 sidesteps around the target; any other value makes
        /// UpdateAI do nothing past the attack check.
        /// </summary>
        int subStateStep = 0;

        GFCircularList humanAngles;

        public BlockerMenaceApproach()
        {
            targetPoint = new Vector3();
            subStateStep = 0;
            menaceDistance = 1.9f;
            currentAngleRelativeToVictim = 0.0f;
            humanAngles = new GFCircularList(30);
        }

        public override void EnterAI()
        {
            subStateStep = 0;
            menaceDistance = 1.9f;
        }

        public override void UpdateAI()
        {
            if (AI_HaveGotHumanTargetAndNotGrounded())
            {
                float distToVictim = 1.0f;
                if (AI_IsHumanTargetWithinRange(distToVictim))
                {
                    AI_TurnTowardsAttacker();
                    SendAICommandMessage(AICharacterCommands.Attack, 1.0f);
                    return;
                }
            }
            else
            {
                RequestStateChange(BlockerAIStates.Loiter, true);
                return;
            }

            // STEP 0 ///  PICK TARGET POINT
            if (subStateStep == 0)
            {
                currentAngleRelativeToVictim = AI_GetAngleFromHumanTargetToUs();
                PickTargetPoint(currentAngleRelativeToVictim, menaceDistance);

                subStateStep = 1;
                AI_TurnTowardsAttacker();
                SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1.0f);
                return;
            }

            // STEP 1 /// RUN TO POINT
            if (subStateStep == 1)
            {
                AI_TurnTowardsPoint(targetPoint);

                if (IsInTargetPointRange(0.2f))
                {
                    subStateStep = 2;

                    // On arrival the next point lies up to 50 degrees either side of the old
                    // bearing, at menaceDistance plus or minus 0.5; on a first pass that is 1.4 to
                    // 2.4 units away.
                    float angleShiftOffset = MathHelper.ToRadians(50.0f);
                    currentAngleRelativeToVictim += GenerateRandom.Float(-angleShiftOffset, angleShiftOffset);
                    float shortDistance = GenerateRandom.Float(menaceDistance - 0.5f, menaceDistance + 0.5f);

                    currentAngleRelativeToVictim = GeneralMathsHelpers.WrapAngle(currentAngleRelativeToVictim);

                    PickTargetPoint(currentAngleRelativeToVictim, shortDistance);

          
                    AI_TurnTowardsAttacker();
                    
                }
                SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1.0f);
                return;
            }

            // STEP 2  /// LOITER, AND SNIPE
            if (subStateStep == 2)
            {
                
                // Beyond 3.0 units the circle is rebuilt from step 0 on the next update, but the
                // rest of step 2 still runs this update.
                if (AI_DistanceToHumanTarget() > 3.0f)
                {
                    subStateStep = 0;   // reset
                }


                AI_TurnTowardsAttacker(200.0f);
                if (IsInTargetPointRange(0.2f))
                {
                    // Each arrival turns the bearing by 15 to 50 degrees in either direction and
                    // tightens the circle; here the radius jitter is only plus or minus 0.1.
                    currentAngleRelativeToVictim += GenerateRandom.FloatPositiveOrNegative(MathHelper.ToRadians(15.0f), MathHelper.ToRadians(50.0f));
                    ReduceMenaceDistance();

                    currentAngleRelativeToVictim = GeneralMathsHelpers.WrapAngle(currentAngleRelativeToVictim);

                    float shortDistance = GenerateRandom.Float(menaceDistance - 0.1f, menaceDistance + 0.1f);
                    PickTargetPoint(currentAngleRelativeToVictim, shortDistance);
                }

                // Walking in any direction toward the point while turned toward the attacker makes
                // the blocker sidestep around it at urgency 0.6.
                float angWalk = AI_GetAngleToPoint(targetPoint);
                SendAICommandMessage(AICharacterCommands.WalkAnyDirectionAtAGivenUrgency, angWalk, 0.6f);
                return;
            }
            return;
        }

        /// <summary>
        /// Shrinks by 0.2 per arrival in step 2: 1.9, 1.7, 1.5, 1.3, 1.1, 0.9, then about 0.7,
        /// where the clamp holds it.
        /// </summary>
        void ReduceMenaceDistance()
        {
            menaceDistance -= 0.2f;
            if (menaceDistance < 0.7f)
            {
                menaceDistance = 0.7f;
            }
        }

        /// <summary>
        /// The point is built around the human target's current position, so each new pick follows
        /// a target that has moved.
        /// </summary>
        void PickTargetPoint(float angleAround, float distanceAway)
        {
            CharacterController charController = GetCharacterControllerWeAreInChargeOf();
            targetPoint = AIWorld.AIQuery.GetHumanPlayerPosition(HumanTarget);

            Vector3 myPos = charController.AIReport_GetPosition();

            targetPoint = AIHelpers.FightingTactic_CalculatePointAroundPoint(targetPoint, angleAround, distanceAway);
        }

        /// <summary>
        /// Compares on the XZ plane using squared distances; a range of 0.2 accepts a squared
        /// distance up to 0.04.
        /// </summary>
        bool IsInTargetPointRange(float range)
        {
            CharacterController charController = GetCharacterControllerWeAreInChargeOf();
            Vector3 charPos = charController.AIReport_GetPosition();
            Vector3 target = new Vector3(targetPoint.X, 0.0f, targetPoint.Z);

            charPos.Y = 0.0f;

            float dist;
            Vector3.DistanceSquared(ref charPos, ref target, out dist);

            return (dist <= range * range);
        }

    }
}
