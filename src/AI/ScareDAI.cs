/*
 * Drives an AI enemy that circles to the back of its human target and kicks once it has stayed
 * there. The state machine holds two states: a short random loiter and the circling state. The
 * circling state runs a numbered sub-step sequence: step 0 picks a point around the target, step 1
 * walks to it, step 2 keeps stepping around toward the target's back, and steps 3 and 4 amble to a
 * random nearby point after a kick before returning to step 2. Each update first checks for a
 * target, then nudges the shared targetPoint out of the humans' line of sight, then refreshes the
 * target's facing and angle, and only then runs the sub-step. The sub-steps therefore read values
 * from this frame.
 */
namespace SkinningSample.AI
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    using EddsXNAPatternsV2.FiniteStateMachines;

    using Microsoft.Xna.Framework.Input;

    using SkinningSample.HUD;
    using SkinningSample.GameWorld;
    using SkinningSample.Gamer;

    using EddsXNAPatternsV2;

    public class ScareDAIPlayer : AIPlayer
    {
        public ScareDAIPlayer()
        {
            this.SetStateMachine(new ScareDAIStateMachine());
        }
    }


    public class ScareDAIStateMachine : AIStateMachine
    {
        public ScareDAIStateMachine()
        {

        }


        /// <summary>
        /// Registers the circling state under ID 2 and the loiter state under ID 1, and starts in
        /// the circling state. RefreshAllToStartUp returns to that same state.
        /// </summary>
        protected override void BuildDerivedStateMachine()
        {
            base.AddState(2, new ScareDCircleToBehind());
            base.AddState(1, new ScareDLoiter());
            base.RequestStateChange(2);
        }


        protected override void RefreshAllToStartUp()
        {
            base.RequestStateChange(2);
        }


        protected override void SetDefaultState()
        {
        }
    }


    public class ScareDLoiter : GenericAIState
    {
        int loiterTime;


        public ScareDLoiter()
        {
            this.loiterTime = 0;
        }


        public override void EnterAI()
        {
            // Each entry draws a new wait between a quarter second and one second, converted to
            // frames.
            loiterTime = GenerateRandom.Integer_NumberOfFramesFromSeconds(0.25f, 1.00f);
        }

        /// <summary>
        /// Wait for our first state loiter to finish, then send us to the circle to behind AI
        /// </summary>
        public override void UpdateAI()
        {
            // Once the state's frame counter passes the drawn wait, control goes back to circling.
            if (base.frameCounter > loiterTime)
            {
                base.RequestStateChange(ScareDAIStates.CircleToBehind);
            }
        }
    }


    public class ScareDCircleToBehind : GenericAIState
    {
        /// <summary>
        /// This is the point the AI walks toward. Every sub-step reads or replaces it, and the
        /// sidestep check can shift it.
        /// </summary>
        Vector3 targetPoint;

        int subStateStep;

        /// <summary>
        /// This is the radius kept around the human target, 2 units. Step 1 varies it by up to 0.5
        /// either way, giving 1.5 to 2.5.
        /// </summary>
        float menaceDistance;
        float currentAngle_HumanTarget_to_Us;
        float humanTargetDirectionFacing;

        int numFramesDirectlyBehindTarget;
        int ambleCountdown;

        /// <summary>
        /// Both walk_urgency_1 and isDirectlyBehind are set by PickTargetPoint_BehindTarget and
        /// read in step 2.
        /// </summary>
        float walk_urgency_1;
        bool isDirectlyBehind;




        public ScareDCircleToBehind()
        {
            this.targetPoint = new Vector3();

            subStateStep = 0;
            menaceDistance = 2.0f;
            currentAngle_HumanTarget_to_Us = 0.0f;
            humanTargetDirectionFacing = 0.0f;

            numFramesDirectlyBehindTarget = 0;
            ambleCountdown = 0;
            walk_urgency_1 = 0.0f;

            isDirectlyBehind = false;
        }



        /// <summary>
        /// Entry resets the sub-step to 0, so every entry starts by picking a fresh point. The
        /// angle fields are not reset because each update refreshes them.
        /// </summary>
        public override void EnterAI()
        {
            subStateStep = 0;
            numFramesDirectlyBehindTarget = 0;
            walk_urgency_1 = 0.0f;
            isDirectlyBehind = false;

            ambleCountdown = 0;
        }



        public override void UpdateAI()
        {
            // If this check fails, the AI falls back to loitering and nothing else runs this
            // frame.
            if (!this.AI_HaveGotHumanTargetAndNotGrounded())
            {
                base.RequestStateChange(ScareDAIStates.Loiter);
                return;
            }
            // The check passes on the sixth counted frame behind the target. Since it runs before
            // the sub-step dispatch, step 3 starts in this same update.
            if (numFramesDirectlyBehindTarget > 5)
            {
                SendAICommandMessage(AICharacterCommands.Attack_Kick, 0.0f);
                numFramesDirectlyBehindTarget = 0;
                subStateStep = 3;
            }

            // This shifts whatever point is current now. A point picked later in this frame is not
            // checked until the next update.
            this.MoveAwayFromHumanPlayersWhenBeingFaced();

            //--------------------------------------------------
            this.GetEnvironmentalData();




            if (subStateStep == 0)
            {
                this.PickTargetPoint(currentAngle_HumanTarget_to_Us, menaceDistance);
                subStateStep = 1;

                SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 0.8f);
            }
            else if (subStateStep == 1)
            {
                AI_TurnTowardsPoint(targetPoint);

                // Within 0.4 units of the side point, the AI switches to circling behind the
                // target at a random distance from 1.5 to 2.5.
                if (IsInTargetPointRange(0.4f))
                {
                    subStateStep = 2;

                    float randDist = GenerateRandom.Float(menaceDistance - 0.5f, menaceDistance + 0.5f);
                    this.PickTargetPoint_BehindTarget(randDist);
                }
                SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1.0f);
            }
            else if (subStateStep == 2)
            {
                // Beyond 3 units the AI restarts from step 0 on the next update. The rest of step
                // 2 still runs this frame.
                if (AI_DistanceToHumanTarget() > 3.0f)
                {
                    this.subStateStep = 0;
                }
                AI_TurnTowardsAttacker();

                const float green_within_dist = 0.4f;
                // Reaching the current point picks the next step around. That new point usually
                // lies farther away, so the check below then walks toward it, at the urgency the
                // pick chose.
                if (IsInTargetPointRange(green_within_dist))
                {
                    PickTargetPoint_BehindTarget(menaceDistance);
                }



                if (!IsInTargetPointRange(green_within_dist))
                {
                    float walkAngle = AI_GetAngleToPoint(targetPoint);

                    SendAICommandMessage(AICharacterCommands.WalkAnyDirectionAtAGivenUrgency, walkAngle, walk_urgency_1);
                }


                // Frames are counted only while the latest pick judged the AI to be behind the
                // target. The counter is reset only by the kick or by leaving step 4.
                if (AI_HaveGotHumanTargetAndNotGrounded())
                {
                    if (isDirectlyBehind)
                    {
                        numFramesDirectlyBehindTarget++;

                    }
                }
            }
            else if (subStateStep == 3)
            {
                // The amble target lies up to 0.5 units away in X and Z. Its time limit is 0.3 to
                // 0.8 seconds of frames.
                PickRandomAmbleTargetPoint();
                ambleCountdown = GenerateRandom.Integer_NumberOfFramesFromSeconds(0.30f, 0.80f);

                float walkAngle = AI_GetAngleToPoint(targetPoint);

                SendAICommandMessage(
                    AICharacterCommands.WalkAnyDirectionAtAGivenUrgency, //ask to walk
                    walkAngle,   //this direction
                    0.3f
                    );

                subStateStep = 4;
            }
            else if (subStateStep == 4)
            {
                float walkAngle = AI_GetAngleToPoint(targetPoint);

                SendAICommandMessage(
                    AICharacterCommands.WalkAnyDirectionAtAGivenUrgency, //ask to walk
                    walkAngle,                    //this direction
                    0.3f
                    );

                ambleCountdown--;

                // Ambling ends on timeout or on reaching within 0.2 units. Both cases resume
                // circling with a cleared behind-counter.
                if (ambleCountdown <= 0 ||
                    IsInTargetPointRange(0.2f))
                {
                    this.subStateStep = 2;
                    this.numFramesDirectlyBehindTarget = 0;
                    PickTargetPoint_BehindTarget(menaceDistance);
                }
            }
        }



        void GetEnvironmentalData()
        {
            this.humanTargetDirectionFacing = AI_GetDirectionTheHumanTargetIsFacing(); //around Y so far
            this.currentAngle_HumanTarget_to_Us = AI_GetAngleFromHumanTargetToUs();
        }




        /// <summary>
        /// Since |= always evaluates its right side, player two is checked even when player one has
        /// already moved the point.
        /// </summary>
        bool MoveAwayFromHumanPlayersWhenBeingFaced()
        {
            bool two = this.MoveAwayFromHumanPlayersWhenBeingFaced(PlayerNumber.PlayerOne);
            two |= this.MoveAwayFromHumanPlayersWhenBeingFaced(PlayerNumber.PlayerTwo);

            return two;
        }
        /// <summary>
        /// Probes 1.5 units ahead of the human along their facing. If targetPoint lies within 0.6
        /// of that probe, it is pushed 1 unit further along the facing and Z-clamped. Example: a
        /// human at the origin facing +X gives a probe at (1.5,0,0). A target at (1.2,0,0.3) is
        /// 0.18 squared away, below 0.36, so it moves to (2.2,0,0.3).
        /// </summary>
        bool MoveAwayFromHumanPlayersWhenBeingFaced(PlayerNumber player)
        {
            CharacterController human;

            float ourVisibilitySphere = 1.0f;
            float enemyFOVDist = 1.5f;
            float enemyFOVRadius = 0.6f;

            if (AIWorld.AIQuery.TryToGetHumanPlayer(player, out human))
            {
                Vector3 enemyPos = human.AIReport_GetPosition();
                Vector3 humanDir = human.AIReport_GetDirectionVector();

                enemyPos = enemyPos + (humanDir * enemyFOVDist);
                float dist_sqr;
                Vector3.DistanceSquared(ref enemyPos, ref this.targetPoint, out dist_sqr);


                if (dist_sqr < enemyFOVRadius * enemyFOVRadius)
                {
                    this.targetPoint += (humanDir * ourVisibilitySphere);
                    GameWorld.World.BG.RestrictPointToPlayAreaZDepth(ref this.targetPoint);
                    return true;
                }
                return false;
            }
            return false;
        }



        /// <summary>
        /// Places the point distanceAway from the human at angleAround. The result is clamped to
        /// the play area's Z depth.
        /// </summary>
        void PickTargetPoint(float angleAround, float distanceAway)
        {
            CharacterController us = this.GetCharacterControllerWeAreInChargeOf();

            this.targetPoint = AIWorld.AIQuery.GetHumanPlayerPosition(HumanTarget);
            this.targetPoint = AIHelpers.FightingTactic_CalculatePointAroundPoint(targetPoint, angleAround, distanceAway);

        }
        void PickRandomAmbleTargetPoint()
        {
            CharacterController us = this.GetCharacterControllerWeAreInChargeOf();

            Vector3 ourPos = us.AIReport_GetPosition();
            ourPos.X += GenerateRandom.FloatPositiveOrNegative(0.5f);
            ourPos.Z += GenerateRandom.FloatPositiveOrNegative(0.5f);

            GameWorld.World.BG.RestrictPointToPlayAreaZDepth(ref ourPos);

            this.targetPoint = ourPos;
        }



        /// <summary>
        /// The back direction is the target's facing minus pi. Asked with a 10 degree tolerance,
        /// the helper gives the shorter turn from our current angle around the target to that back.
        /// The AI steps 15 degrees that way at urgency 0.6, or holds its angle at 0.2 when already
        /// within tolerance. The helper may choose the other way when a circle of distanceAway
        /// around the target crosses the Z lines checked in CircleLineCollision.
        /// </summary>
        bool PickTargetPoint_BehindTarget(float distanceAway)
        {
            CharacterController us = this.GetCharacterControllerWeAreInChargeOf();

            Vector3 targetPos = AIWorld.AIQuery.GetHumanPlayerPosition(HumanTarget);
            Vector3 ourPos = us.AIReport_GetPosition();


            float targetFacingAngle = GeneralMathsHelpers.WrapAngle(humanTargetDirectionFacing - MathHelper.Pi); //to get their back, rotate by 180degrees

            Color strongColour = Color.Orange;


            float angleAround;
            AIHelperRotationalDirection rotDir = AIHelpers.FightingTactic_ClosestRotationalDirection(targetPos, currentAngle_HumanTarget_to_Us, targetFacingAngle, MathHelper.ToRadians(10), distanceAway);


            if (AIHelperRotationalDirection.Left == rotDir)
            {
                strongColour = Color.Orange;
                angleAround = GeneralMathsHelpers.WrapAngle(currentAngle_HumanTarget_to_Us + MathHelper.ToRadians(15));
                walk_urgency_1 = 0.6f;
            }
            else if (AIHelperRotationalDirection.Right == rotDir)
            {
                strongColour = Color.Purple;
                angleAround = GeneralMathsHelpers.WrapAngle(currentAngle_HumanTarget_to_Us - MathHelper.ToRadians(15));
                walk_urgency_1 = 0.6f;
            }
            else
            {
                angleAround = currentAngle_HumanTarget_to_Us;
                walk_urgency_1 = 0.2f;
            }


            // A wider 30 degree tolerance decides whether the AI counts as directly behind the
            // target.
            if (AIHelperRotationalDirection.Neither == AIHelpers.FightingTactic_ClosestRotationalDirection(targetPos, currentAngle_HumanTarget_to_Us, targetFacingAngle, MathHelper.ToRadians(30), distanceAway))
            {
                this.isDirectlyBehind = true;
            }
            else
            {
                this.isDirectlyBehind = false;
            }


            Vector3 tpoint;
            // The target point is updated in both cases. The return value only reports whether Z
            // clamping was needed.
            if (AIHelpers.FightingTactic_CalculatePointAroundPoint(targetPos, angleAround, distanceAway, out tpoint))
            {
                this.targetPoint = tpoint;
                return true;
            }
            this.targetPoint = tpoint;
            return false;
        }


        /// <summary>
        /// Heights are dropped from both points, so only the X and Z distance is compared against
        /// the range.
        /// </summary>
        bool IsInTargetPointRange(float range)
        {
            CharacterController us = this.GetCharacterControllerWeAreInChargeOf();
            Vector3 ourPos = us.AIReport_GetPosition();

            Vector3 bossPos = new Vector3(targetPoint.X, 0.0f, targetPoint.Z);
            ourPos.Y = 0.0f;

            float dist;
            Vector3.DistanceSquared(ref ourPos, ref bossPos, out dist);
            return dist <= range * range;
        }

    }

}
