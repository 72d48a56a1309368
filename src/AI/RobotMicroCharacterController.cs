/*
 * Drives the thrower enemy's AI. Each frame, ThrowerAIPlayer first measures how far each human's
 * bearing from the thrower has swung. After a swing of over 60 degrees it forces the character's
 * Block flag off for five frames, and only then ticks its state machine. The machine starts in
 * Approach, which circles the human at a menace distance and strafes. From there, random chances
 * lead to Loiter, which idles for a random frame count, or to WalkInAndThrow, which closes in
 * sending grab attempts until a timer returns it to Approach.
 */
using SkinningSample.AI;
using SkinningSample.Particles;
using EddsXNAPatternsV2.GarbageFree;
using Microsoft.Xna.Framework;

namespace SkinningSample.AI
{
    // =================================================================================
    // =================================================================================
    public class ThrowerAIPlayer : AIPlayer
    {
        /// <summary>
        /// One ring of 30 recorded bearings per human player, cleared on refresh.
        /// </summary>
        GFCircularList humanAngle_P1, humanAngle_P2;

        /// <summary>
        /// Frames left with Block forced off. A large bearing swing sets it to 5 and it counts down
        /// once per frame; a new swing restarts the count rather than adding to it.
        /// </summary>
        public int blockAmountCounter;

        public ThrowerAIPlayer()
            :base()
        {
            SetStateMachine(new ThrowerAIStateMachine());

            humanAngle_P1 = new GFCircularList(30);
            humanAngle_P2 = new GFCircularList(30);

            blockAmountCounter = 0;
        }
        protected override void RefreshConstructDerived()
        {
            humanAngle_P1.Clear();
            humanAngle_P2.Clear();
            blockAmountCounter = 0;

        }
        protected override void DerivedUpdate()
        {
            if (this.aiStateMachine != null)
            {
                // Measuring before the state machine update means the Block flag for this frame
                // already reflects the newest human positions.
                MeasureChangeInHumansAngle();
               aiStateMachine.Update_Version2_ForAIMachine();
            }
        }

        /// <summary>
        /// Gives the bearing from this character to point on the ground plane, with both heights
        /// zeroed. Within 0.30 units (compared squared, so 0.09) no bearing is computed: it returns
        /// false and ang_out keeps whatever the caller passed in.
        /// </summary>
        protected bool GetAngleToPoint(Vector3 point, ref float ang_out)
        {
            CharacterController cont = this.aiStateMachine.GetTheCharacterWeHaveChargeOf();
            Vector3 my_point = cont.AIReport_GetPosition();

            float TooCloseCutoff = 0.30f;

            my_point.Y = 0;
            point.Y = 0;
            if (Vector3.DistanceSquared(my_point, point) < TooCloseCutoff * TooCloseCutoff)
                return false;
            

            float ang = AIHelpers.CalculateAngle(my_point, point);

            ang_out = ang;
            return true;
        }


        private void MeasureChangeInHumansAngle()
        {
            Vector3 p1 = AIWorld.AIQuery.GetHumanPlayerPosition(GameWorld.PlayerNumber.PlayerOne);
            Vector3 p2 = AIWorld.AIQuery.GetHumanPlayerPosition(GameWorld.PlayerNumber.PlayerTwo);

            MeasureChangeInHumansAngle(ref p1, this.humanAngle_P1);
            MeasureChangeInHumansAngle(ref p2, this.humanAngle_P2);

            // Runs once per frame after both humans are measured, so a swing by either player can
            // open the block window.
            Hack_SetCharacterControllerBlockAbility();
        }


        /// <summary>
        /// Records the bearing when one is available, then compares it with the list's end item
        /// through FindAngleDifference. If the human is inside the cutoff, nothing is added and ang
        /// stays 0, so the comparison uses 0.
        /// </summary>
        private void MeasureChangeInHumansAngle(ref Vector3 vv, GFCircularList record_Angle)
        {

            float ang = 0;

            bool b = GetAngleToPoint(vv, ref ang);
            if (b)
                record_Angle.AddItem(ang);

            float last_ang = record_Angle.GetEndItem();

            float ang_dif = EddsXNAPatternsV2.GeneralMathsHelpers.FindAngleDifference(last_ang, ang);

            // 60 degrees is about 1.047 radians; a larger difference sets blockAmountCounter to 5
            // rather than adding to it.
            float changeMaco = MathHelper.ToRadians(60);

            if (ang_dif > changeMaco)
            {
                blockAmountCounter = 5;
            }

        }

        /// <summary>
        /// Acts only on a ThrowerCharacterController, and rewrites Block every frame. Tracing a
        /// trigger: the counter is 5 on the frame it is set, so the frames with values 5, 4, 3, 2
        /// and 1 each decrement and write Block false, and the sixth frame writes Block true again.
        /// </summary>
        private void Hack_SetCharacterControllerBlockAbility()
        {
            CharacterSpecific.ThrowerCharacterController  maco = this.aiStateMachine.GetTheCharacterWeHaveChargeOf() 
                as CharacterSpecific.ThrowerCharacterController;
            if (maco == null)
                return;
            
             if (blockAmountCounter > 0)
             {
                 blockAmountCounter--;
                 maco.Block = false;
             }
             else
                 maco.Block = true;
        }

    }
    // ===========================================================
    // ===========================================================
    public class ThrowerAIStateMachine : AIStateMachine
    {
        public ThrowerAIStateMachine()
        {
        }

        /// <summary>
        /// Registers the three thrower states and starts in Approach; RefreshAllToStartUp sends the
        /// machine back there too.
        /// </summary>
        protected override void BuildDerivedStateMachine()
        {
            this.AddState((int)ThrowerAIStates.Approach, new ThrowerMenaceApproach());
            this.AddState((int)ThrowerAIStates.Loiter, new ThrowerLoiter());
            this.AddState((int)ThrowerAIStates.WalkInAndThrow, new ThrowerWalkInAndThrow());
            this.RequestStateChange((int)ThrowerAIStates.Approach);
        }

        protected override void RefreshAllToStartUp()
        {
            this.RequestStateChange((int)ThrowerAIStates.Approach);
        }

        protected override void SetDefaultState()
        {
        }
    }
    // ===========================================================
    // ===========================================================
    public class ThrowerMenaceApproach : GenericAIState
    {
        /// <summary>
        /// Ground spot on a circle around the human that this state walks to; PickTargetPoint
        /// recomputes it from the human's current position.
        /// </summary>
        Vector3 targetPoint;

        /// <summary>
        /// Radius of that circle, reset to 1.90 at the top of every update.
        /// </summary>
        float menaceDistance;
        /// <summary>
        /// Running bearing from the human to the thrower, nudged randomly at each arrival and kept
        /// wrapped.
        /// </summary>
        float currentAngleRelativeToVictim;


        /// <summary>
        /// 0 picks the first point, 1 walks straight to it, and 2 strafes around the human while
        /// facing them; EnterAI restarts at 0.
        /// </summary>
        int subStateStep;

        GFCircularList humanAngles;

        public ThrowerMenaceApproach()
            :base()
        {
            targetPoint = new Vector3();
            subStateStep = 0;

            this.menaceDistance = 1.90f;

            this.currentAngleRelativeToVictim = 0;

            humanAngles = new GFCircularList(30);

        }

        public override void EnterAI()
        {
            subStateStep = 0;
        }

        public override void UpdateAI()
        {
                menaceDistance = 1.90f;

                // Checked every update before anything else, so on average one call in 180 drops
                // into Loiter whatever the sub-step.
                if (EddsXNAPatternsV2.GenerateRandom.Chance_OneOutOf(180))
                {
                    RequestStateChange(ThrowerAIStates.Loiter, true);
                    return;
                }

                // grab!!!
                if (AI_HaveGotHumanTargetAndNotGrounded() && AI_IsHumanTargetWithinRange(this.menaceDistance + 0.5f) &&
                    EddsXNAPatternsV2.GenerateRandom.ChancePerSecond_OneOutOf(3))
                {
                    // The grab window is menaceDistance + 0.5 = 2.4 units, with a one-in-three per
                    // second chance; passing true asks for the next state to run at once, as with
                    // Loiter above.
                    RequestStateChange(ThrowerAIStates.WalkInAndThrow, true);
                    return;
                }

                if (subStateStep == 0)
                {
                    // Sub-step 0 runs once per entry. It takes the human-to-us bearing and places
                    // the first target around the human at that same bearing and 1.90 away.
                    this.currentAngleRelativeToVictim = AI_GetAngleFromHumanTargetToUs();

                    PickTargetPoint(this.currentAngleRelativeToVictim, this.menaceDistance);
                    subStateStep = 1;
                    this.AI_TurnTowardsAttacker();
                    this.SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1.0f);

                }
                else if (subStateStep == 1)
                {
                    AI_TurnTowardsPoint(targetPoint);
                    // Arrival within 0.2 units starts the strafe. The bearing shifts by a random
                    // amount within ±50 degrees, and the radius is picked from 1.40 to 2.40.
                    if (this.IsInTargetPointRange(0.2f))
                    {
                        subStateStep = 2;   // quick strafe
                        float ang_r = MathHelper.ToRadians(50);
                        this.currentAngleRelativeToVictim += 
                           EddsXNAPatternsV2.GenerateRandom.Float(-ang_r, ang_r);
                        this.currentAngleRelativeToVictim = EddsXNAPatternsV2.GeneralMathsHelpers.WrapAngle(
                            this.currentAngleRelativeToVictim);
                        float dist = EddsXNAPatternsV2.GenerateRandom.Float(
                            this.menaceDistance - 0.5f, this.menaceDistance + 0.5f);
                        PickTargetPoint(this.currentAngleRelativeToVictim, dist);
                        this.AI_TurnTowardsAttacker();

                    }
                    this.SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1.0f);

                }
                else if (subStateStep == 2)
                {	// try and keep him facing the victim, but strafe a bit

                	// too far away, so reset
                    if (this.AI_DistanceToHumanTarget() > 3.0f)
                        this.subStateStep = 0;

                    // Resetting to 0 above still lets this strafe frame finish; the new approach
                    // point is picked on the next update.
                    this.AI_TurnTowardsAttacker(200);

                    if (IsInTargetPointRange(0.20f))
                    {
                        // Each arrival during the strafe moves the bearing by
                        // FloatPositiveOrNegative with 15 and 50 degree bounds, and picks a
                        // tighter radius of 1.80 to 2.00.
                        this.currentAngleRelativeToVictim += EddsXNAPatternsV2.GenerateRandom.FloatPositiveOrNegative(
                            MathHelper.ToRadians(15), MathHelper.ToRadians(50));
                        this.currentAngleRelativeToVictim = EddsXNAPatternsV2.GeneralMathsHelpers.WrapAngle(this.currentAngleRelativeToVictim);
                        float dist = EddsXNAPatternsV2.GenerateRandom.Float(
                            this.menaceDistance - 0.10f, this.menaceDistance + 0.10f);
                        this.PickTargetPoint(this.currentAngleRelativeToVictim,
                             dist);
                    }
                    // Walking toward the target's bearing at 0.6 urgency while turning toward the
                    // human gives the sideways strafe.
                    float ang = this.AI_GetAngleToPoint(this.targetPoint);
                    this.SendAICommandMessage(AICharacterCommands.WalkAnyDirectionAtAGivenUrgency, ang
                        , 0.6f);

                }
            
        }

        /// <summary>
        /// Reads the human's position fresh on every call, so each new point follows a moving
        /// target.
        /// </summary>
        private void PickTargetPoint(float angleAround, float distanceAway)
        {
            CharacterController cont = this.GetCharacterControllerWeAreInChargeOf();

            this.targetPoint = AIWorld.AIQuery.GetHumanPlayerPosition(HumanTarget);

            Vector3 MacoPosition = cont.AIReport_GetPosition();
            {
                this.targetPoint = AIHelpers.FightingTactic_CalculatePointAroundPoint(this.targetPoint,
                    angleAround, distanceAway);
            }

        }

        /// <summary>
        /// Ground-plane test against targetPoint: both Y values are zeroed and the squared distance
        /// is compared with range squared, so 0.2 gives 0.04.
        /// </summary>
        private bool IsInTargetPointRange(float range)
        {
            CharacterController cont = this.GetCharacterControllerWeAreInChargeOf();

            Vector3 ME = cont.AIReport_GetPosition();
            Vector3 target = new Vector3(this.targetPoint.X, 0.0f, this.targetPoint.Z);
            ME.Y = 0;

            float dist;
            Vector3.DistanceSquared(ref ME, ref target, out dist);

            return (dist <= range * range);

        }

    }
    // ==================================================
    public class ThrowerLoiter : GenericAIState
    {

        int loiterTime = 30;

        public ThrowerLoiter()
            :base()
        {
        }

        public override void EnterAI()
        {
            // Idle length in frames, drawn between 15 and 120 on each entry.
            loiterTime = EddsXNAPatternsV2.GenerateRandom.Integer(15, 120);
        }

        public override void UpdateAI()
        {
            // Leaves only once the timer has run out and a human target is held that is not
            // grounded; otherwise it stays in Loiter.
            if (this.frameCounter > loiterTime && AI_HaveGotHumanTargetAndNotGrounded())
            {
                RequestStateChange(ThrowerAIStates.Approach);
            }
        }

    }

    // ======================================================
    public class ThrowerWalkInAndThrow : GenericAIState
    {
        int loiterTime = 30;

        int numberGrabAttempts = 0;
        public ThrowerWalkInAndThrow()
            :base()
        {
        }

        public override void EnterAI()
        {
            // About 1.5 to 1.75 seconds' worth of frames before returning to Approach.
            this.loiterTime = EddsXNAPatternsV2.GenerateRandom.Integer_NumberOfFramesFromSeconds(1.5f, 1.75f);
            this.numberGrabAttempts = 0;
        }

        public override void UpdateAI()
        {
            // Losing the target, or the target being grounded, sends the thrower to Loiter at
            // once.
            if (!AI_HaveGotHumanTargetAndNotGrounded())
            {
                RequestStateChange(ThrowerAIStates.Loiter);
                return;
            }

            // The first frame calls AI_TurnTowardsAttacker with no argument; later frames pass 90.
            if (this.frameCounter == 0)
                this.AI_TurnTowardsAttacker();
            else
                this.AI_TurnTowardsAttacker(90);

            this.SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1.0f);

            // Within 0.7 units a grab is requested on every frame, and each request is counted.
            if (AI_IsHumanTargetWithinRange(0.7f))
            {
                this.SendAICommandMessage(AICharacterCommands.AttemptGrab, 0);
                this.numberGrabAttempts++;
            }

            if (this.frameCounter > loiterTime )
            {
                RequestStateChange(ThrowerAIStates.Approach);
            }

        }

    }

}
