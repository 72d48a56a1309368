/*
 * Defines the base AI state that drives one character through a finite state machine, plus a small
 * set of generic states (loiter, approach, attack, go away) built on it. The parent machine calls
 * Enter, Update and Exit. These are sealed so that the frame counter and auxiliary flags are
 * always reset and advanced, and subclasses hook in through EnterAI, UpdateAI and ExitAI. Each
 * state reads the world through its character controller and AIQuery, then acts only by sending
 * command messages to the controller. States hand control to each other by requesting a change on
 * the parent machine, using enum IDs cast to int.
 */
using System;
using System.Linq;
using EddsXNAPatternsV2;
using static SkinningSample.AI.AIWorld;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SkinningSample.GameWorld;
using Microsoft.Xna.Framework.Graphics;

namespace SkinningSample.AI
{    
    /// <summary>
    /// Base for every AI state. It tracks how many updates have run since the state was entered and
    /// offers queries and commands relative to the controlled character and the current human
    /// target.
    /// </summary>
    public class AIState : EddsXNAPatternsV2.FiniteStateMachines.FSMState
    {
        /// <summary>
        /// Counts UpdateAI calls since the last Enter. It is incremented after UpdateAI, so the
        /// first UpdateAI after entering sees 0, the second sees 1, and so on.
        /// </summary>
        protected int frameCounter;

        /// <summary>
        /// Per-state scratch flags for subclasses. They are cleared on every Enter, so they never
        /// carry over between visits to a state.
        /// </summary>
        protected Bits32 AuxBools;
        /// <summary>
        /// Target information lives on the parent machine and is shared by all of its states. These
        /// properties need the parent to be an AIStateMachine, because otherwise
        /// GetParentAIStateMachine yields null and the access throws.
        /// </summary>
        public bool HaveGotHumanTarget { get { return GetParentAIStateMachine().HaveGotHumanTarget; } }
        public PlayerNumber HumanTarget { get { return GetParentAIStateMachine().HumanTarget; } }
        public bool HaveChangedTarget { get { return GetParentAIStateMachine().HaveChangedTarget; } }
        /// <summary>
        /// Assumes 60 updates per second, so for example 90 frames reads as 1.5 seconds.
        /// </summary>
        public float TimeInStateSeconds { get { return frameCounter / 60f; } }

        public AIState ()
	    {
            frameCounter = 0; 
	    }

        /// <summary>
        /// Sealed so the reset of the counter and flags cannot be skipped. It runs before EnterAI,
        /// so subclass setup already sees frameCounter at 0.
        /// </summary>
        public sealed override void Enter()
        {
            frameCounter = 0;
            AuxBools.Clear();

            EnterAI();
        }

        public sealed override void Exit()
        {
            ExitAI();
        }

        public virtual void EnterAI() { }
        public virtual void ExitAI() { }

        /// <summary>
        /// Runs the subclass logic first and then advances the counter. Frame checks inside
        /// UpdateAI therefore refer to the number of updates already completed in this state.
        /// </summary>
        public sealed override void Update()
        {
            UpdateAI();
            frameCounter++;
        }

        public virtual void UpdateAI() { }

        protected AIStateMachine GetParentAIStateMachine()
        {
            // The "as" cast yields null when the parent is a different machine type, rather than
            // throwing.
            return parentMachine as AIStateMachine;
        }

        /// <summary>
        /// Returns null when there is no AI parent machine. The send helpers tolerate that, but the
        /// AI_ query helpers dereference the result directly and need a controller to exist.
        /// </summary>
        protected CharacterController GetCharacterControllerWeAreInChargeOf()
        {
            CharacterController charc = null;
            AIStateMachine ai = parentMachine as AIStateMachine;
            if (ai != null)
            {
                charc = ai.GetTheCharacterWeHaveChargeOf();
            }
            return charc;
        }

        /// <summary>
        /// Silently drops the command when no controller is available.
        /// </summary>
        public void SendAICommandMessage(AICharacterCommands aiCommand, float fdata)
        {
            CharacterController c = GetCharacterControllerWeAreInChargeOf();
            if (c != null)
            {
                c.AIReport_SendMessage(aiCommand, fdata);
            }
        }

        public void SendAICommandMessage(AICharacterCommands aiCommand, float fdata1, float fdata2)
        {
            CharacterController c = GetCharacterControllerWeAreInChargeOf();
            if (c != null)
            {
                c.AIReport_SendMessage(aiCommand, fdata1, fdata2);
            }
        }

        protected bool IsFrameCounterEqualTo(int frame)
        {
            return frameCounter == frame;
        }

        protected bool IsFrameCounterGreaterThan(int frame)
        {
            return frameCounter > frame;
        }

        protected bool IsFrameCounterLessThan(int frame)
        {
            return frameCounter < frame;
        }

        protected bool IsFrameCounterBetweenInclusive(int frameLowerBoundary, int frameUpperBoundary)
        {
            return (frameCounter >= frameLowerBoundary && frameCounter <= frameUpperBoundary);
        }

        protected bool IsFrameCounterBetweenExclusive(int frameLowerBoundary, int frameUpperBoundary)
        {
            return (frameCounter > frameLowerBoundary && frameCounter < frameUpperBoundary);
        }

        /// <summary>
        /// True on frame 0 and then every num frames, so num 30 fires at 0, 30, 60 and so on. A num
        /// of 0 makes the integer modulo throw DivideByZeroException.
        /// </summary>
        protected bool IsFrameCounterAMultipleOf(int num)
        {
            return (frameCounter % num) == 0;
        }    

        protected Vector3 AI_GetOurPosition()
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();
            return charc.AIReport_GetPosition();
        }

        protected float AI_GetOurDirection()
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();
            return charc.AIReport_GetDirection();
        }        

        /// <summary>
        /// Leaves humanPos untouched when it returns false, so callers should initialise it before
        /// the call.
        /// </summary>
        protected bool AI_TryToGetHumanPosition(PlayerNumber player, ref Vector3 humanPos)
        {
            if (AI_IsPlayerAliveAndNotGrounded(player))
            {   // Returns false if the player was dying or not in the game                
                humanPos = AIQuery.GetHumanPlayerPosition(player);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares squared distance on the ground plane, with both Y values zeroed, which avoids a
        /// square root. For example, range 1.5 accepts any squared distance up to 2.25. The target
        /// is taken by value, so zeroing its Y does not affect the caller.
        /// </summary>
        protected bool AI_IsPointWithinRange(Vector3 target, float range)
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();

            Vector3 pos = charc.AIReport_GetPosition();
            target.Y = 0;
            pos.Y = 0;

            float distsqd;
            Vector3.DistanceSquared(ref pos, ref target, out distsqd);
            return distsqd <= (range * range);
        }

        /// <summary>
        /// Same ground-plane squared test, but centred on a point amountInfront ahead of our facing
        /// rather than on our own position.
        /// </summary>
        protected bool AI_IsPointWithinCircleInfrontOfUs(Vector3 target, float amountInfront, float radius)
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();

            Vector3 pos = charc.AIReport_GetPositionDirectlyInFront(amountInfront); 
            target.Y = 0;
            pos.Y = 0;

            float distsqd;
            Vector3.DistanceSquared(ref pos, ref target, out distsqd);
            return distsqd <= (radius * radius);
        }

        /// <summary>
        /// Uses HumanTarget without checking whether that player is alive or grounded, unlike
        /// AI_IsHumanWithinRange.
        /// </summary>
        protected bool AI_IsHumanTargetWithinRange(float range)
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();

            Vector3 pos = charc.AIReport_GetPosition();
            Vector3 humanPos = AIQuery.GetHumanPlayerPosition(HumanTarget);

            pos.Y = 0;
            humanPos.Y = 0;

            float distsqd;
            Vector3.DistanceSquared(ref pos, ref humanPos, out distsqd);
            return distsqd <= (range * range);
        }

        protected bool AI_IsAnyHumanPlayerWithinRange(float range)
        {
            if (AI_IsHumanWithinRange(PlayerNumber.PlayerOne, range)) { return true; }
            if (AI_IsHumanWithinRange(PlayerNumber.PlayerTwo, range)) { return true; }
            return false;
        }

        /// <summary>
        /// Both player positions are fetched first. Each player then counts only if alive and not
        /// grounded, within range and within the angle, and the &amp;&amp; chain stops at the first
        /// failed test.
        /// </summary>
        protected bool AI_IsAnyHumanPlayerWithinRangeAndWithinAngleRelativeToOurDirection(float range, float angle_PlusAndMinus)
        {
            Vector3 pos1 = new Vector3(), pos2 = new Vector3();
            bool playerOneIsAlive = AI_TryToGetHumanPosition(PlayerNumber.PlayerOne, ref pos1);
            bool playerTwoIsAlive = AI_TryToGetHumanPosition(PlayerNumber.PlayerTwo, ref pos2);   
     
            if (playerOneIsAlive && AI_IsPointWithinRange(pos1, range) && AI_IsPointWithinAngleRelativeToOurDirection(pos1, angle_PlusAndMinus))
            { 
                return true; 
            }
            if (playerTwoIsAlive && AI_IsPointWithinRange(pos2, range) && AI_IsPointWithinAngleRelativeToOurDirection(pos2, angle_PlusAndMinus))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false for a player who is missing or grounded before any distance is measured,
        /// then does the same flattened squared-distance test as AI_IsPointWithinRange.
        /// </summary>
        protected bool AI_IsHumanWithinRange(PlayerNumber player, float range)
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();

            Vector3 pos = charc.AIReport_GetPosition();

            if (!AI_IsPlayerAliveAndNotGrounded(player))
            {   // Returns false if the player was dying or not in the game
                return false; 
            }

            Vector3 humanPos = AIQuery.GetHumanPlayerPosition(player);

            pos.Y = 0;
            humanPos.Y = 0;

            float distsqd;
            Vector3.DistanceSquared(ref pos, ref humanPos, out distsqd);
            return distsqd <= (range * range);
        }

        /// <summary>
        /// Converts the absolute bearing to the point into a signed offset from our facing within
        /// plus or minus pi. The test is strict, so an offset exactly equal to angle_PlusAndMinus
        /// fails.
        /// </summary>
        protected bool AI_IsPointWithinAngleRelativeToOurDirection(Vector3 enemyPos, float angle_PlusAndMinus)
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();
            charc.AIReport_GetPosition();

            float ourDirection = charc.AIReport_GetDirection();
            float angle = charc.AIReport_GetDirectionTowards(ref enemyPos);
            float angleAsPlusMinusPi = AIHelpers.CalculateAngleToPlusOrMinusPi(ourDirection, angle);
            float fabsAngleAsPlusMinusPi = Math.Abs(angleAsPlusMinusPi);

            return fabsAngleAsPlusMinusPi < angle_PlusAndMinus;
        }        

        protected float AI_GetAngleToHumanTargetFromUs()
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();

            Vector3 pos = charc.AIReport_GetPosition();
            Vector3 humanPos = AIQuery.GetHumanPlayerPosition(HumanTarget);
            humanPos.Y = 0;

            float angle = AIHelpers.CalculateAngle(pos, humanPos); 
            return angle;
        }

        /// <summary>
        /// When the target lies within distanceTolerance and CalculateAngle reports false, this
        /// returns our current facing instead of a bearing.
        /// </summary>
        protected float AI_GetAngleToHumanTargetFromUs(float distanceTolerance)
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();

            Vector3 pos = charc.AIReport_GetPosition();
            Vector3 humanPos = AIQuery.GetHumanPlayerPosition(HumanTarget);
            humanPos.Y = 0;

            float angle = 0;
            if (AIHelpers.CalculateAngle(pos, humanPos, distanceTolerance, ref angle))
            {
                return angle;
            }
            return charc.directionFacing;
        }

        protected float AI_GetAngleFromHumanTargetToUs()
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();

            Vector3 pos = charc.AIReport_GetPosition();
            Vector3 humanPos = AIQuery.GetHumanPlayerPosition(HumanTarget);
            humanPos.Y = 0;

            float angle = AIHelpers.CalculateAngle(humanPos, pos);
            return angle;
        }

        protected float AI_GetAngleToPoint(Vector3 point)
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();
            Vector3 pos = charc.AIReport_GetPosition();
            float angle = AIHelpers.CalculateAngle(pos, point);
            return angle;
        }

        /// <summary>
        /// Falls back to our current facing when the point is within distanceTolerance. Only the
        /// point's Y is zeroed here.
        /// </summary>
        protected float AI_GetAngleToPoint(Vector3 point, float distanceTolerance)
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();

            Vector3 pos = charc.AIReport_GetPosition();
            point.Y = 0;

            float angle = 0;
            if (AIHelpers.CalculateAngle(pos, point, distanceTolerance, ref angle))
            {
                return angle;
            }
            return charc.directionFacing;
        }

        /// <summary>
        /// Result is signed within plus or minus pi relative to our current facing, not an absolute
        /// direction.
        /// </summary>
        protected float GetAngleToPoint_Relative(Vector3 point, float distanceTolerance)
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();
            charc.AIReport_GetPosition();

            float ourDirection = charc.AIReport_GetDirection();
            float angle;
            charc.AIReport_GetDirectionTowards(ref point, distanceTolerance, out angle);

            float angleAsPlusMinusPi = AIHelpers.CalculateAngleToPlusOrMinusPi(ourDirection, angle);
            return angleAsPlusMinusPi;
        }
        
        protected float AI_GetDirectionTheHumanTargetIsFacing()
        {
            float dir = 0;
            AIQuery.GetHumanPlayerDirection(HumanTarget, out dir);
            return dir;
        }

        /// <summary>
        /// Returns the real ground-plane distance, with a square root, unlike the squared
        /// comparisons used by the range checks.
        /// </summary>
        protected float AI_DistanceToHumanTarget()
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();

            Vector3 pos = charc.AIReport_GetPosition();
            pos.Y = 0;

            Vector3 humanPos = AIQuery.GetHumanPlayerPosition(HumanTarget);
            humanPos.Y = 0;

            float distance;
            Vector3.Distance(ref pos, ref humanPos, out distance);
            return distance;
        }

        /// <summary>
        /// Only our own Y is zeroed, and the point is used as given. Pass a point with Y = 0 to get
        /// a purely horizontal distance.
        /// </summary>
        protected float AI_DistanceToPoint(Vector3 point)
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();

            Vector3 pos = charc.AIReport_GetPosition();
            pos.Y = 0;

            float distance;
            Vector3.Distance(ref pos, ref point, out distance);
            return distance;
        }

        protected void AI_TurnTowardsAttacker()
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();

            Vector3 pos = charc.AIReport_GetPosition();            
            Vector3 humanPos = AIQuery.GetHumanPlayerPosition(HumanTarget);
            float angle = charc.directionFacing;
            // The return value is ignored. If the target is within 0.25, angle keeps the current
            // facing, so the command keeps us turned the same way.
            AIHelpers.CalculateAngle(pos, humanPos, 0.25f, ref angle);
            SendAICommandMessage(AICharacterCommands.TurnToDirection, angle);
        }

        /// <summary>
        /// Same as AI_TurnTowardsAttacker, except the caller sets the distance under which the
        /// current facing is kept.
        /// </summary>
        protected void AI_TurnTowardsAttackerWithTolerance(float distTolerance)
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();

            Vector3 pos = charc.AIReport_GetPosition();
            Vector3 humanPos = AIQuery.GetHumanPlayerPosition(HumanTarget);
            float angle = charc.directionFacing;
            AIHelpers.CalculateAngle(pos, humanPos, distTolerance, ref angle);
            SendAICommandMessage(AICharacterCommands.TurnToDirection, angle);
        }
       
        /// <summary>
        /// Turns toward the target by at most a fixed step per call. The degrees-per-second rate is
        /// converted to radians per frame assuming 60 updates per second, so 180 degrees per second
        /// becomes pi/60, about 0.052 radians per call. The signed offset to the target is clamped
        /// to that magnitude with its sign kept. No command is sent when the target is within 0.25.
        /// </summary>
        protected void AI_TurnTowardsAttacker(float maximumTurnAmountDegreesPerSecond)
        {
            maximumTurnAmountDegreesPerSecond = Math.Abs(MathHelper.ToRadians(maximumTurnAmountDegreesPerSecond)/60);
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();

            Vector3 pos = charc.AIReport_GetPosition();
            Vector3 humanPos = AIQuery.GetHumanPlayerPosition(HumanTarget);
            float newDirection = charc.directionFacing;
            if (AIHelpers.CalculateAngle(pos, humanPos, 0.25f, ref newDirection))
            {
                float angleToPlusMinusPi = AIHelpers.CalculateAngleToPlusOrMinusPi(charc.directionFacing, newDirection);
                float absAngleToPlusMinusPi = Math.Min(Math.Abs(angleToPlusMinusPi), maximumTurnAmountDegreesPerSecond);
                if(angleToPlusMinusPi >= 0)
                {
                    angleToPlusMinusPi = absAngleToPlusMinusPi;
                }
                else
                {
                    angleToPlusMinusPi = -absAngleToPlusMinusPi;
                }
                SendAICommandMessage(AICharacterCommands.TurnToDirection, charc.directionFacing + angleToPlusMinusPi);
            }
        }

        /// <summary>
        /// Turns toward the target but bends the heading so the path passes beside a point that is
        /// within 3 units. The clearance angle is aroundAngle from minimumAngle. If the point lies
        /// inside plus or minus aroundAngle of the chosen heading, the heading is moved by
        /// aroundAngle minus the absolute offset. It is subtracted when the offset is positive and
        /// added when it is negative. Example: at distance 1.8, aroundAngle is 2*atan(0.5), about
        /// 0.927, so an offset of 0.3 moves the heading by about 0.627.
        /// </summary>
        protected void AI_TurnTowardsAttackerAndAvoidPoint(Vector3 point)
        {
            float aroundAngle = 0;
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();

            Vector3 pos = charc.AIReport_GetPosition();
            Vector3 humanPos = AIQuery.GetHumanPlayerPosition(HumanTarget);
            
            pos.Y = 0;
            humanPos.Y = 0;

            float newDirection = charc.directionFacing;
            AIHelpers.CalculateAngle(pos, humanPos, 0.25f, ref newDirection);

            float pointAngle = 0;
            float distance;
            // The distance is used only inside the branch below, where the point is already known
            // to be within 3 units.
            Vector3.Distance(ref pos, ref point, out distance);
            if (AIHelpers.IsPointWithinRange(ref pos, ref point, 3f) &&
                AIHelpers.CalculateAngle(pos, point, 0.05f, ref pointAngle))
            {                
                aroundAngle = minimumAngle(distance, 0.9f);
                // Work out if we are within our min range.
                float angleAsPlusMinusPi = AIHelpers.CalculateAngleToPlusOrMinusPi(newDirection, pointAngle);
                if (angleAsPlusMinusPi > -aroundAngle && angleAsPlusMinusPi < aroundAngle)
                {
                    if (angleAsPlusMinusPi < 0)
                    {
                        float overTakeAmount = -(aroundAngle + angleAsPlusMinusPi);
                        newDirection -= overTakeAmount;
                    }
                    else
                    {
                        float overTakeAmount = aroundAngle - angleAsPlusMinusPi;
                        newDirection -= overTakeAmount;
                    }
                }
            }
            
            SendAICommandMessage(AICharacterCommands.TurnToDirection, newDirection);
        }

        /// <summary>
        /// Returns twice the angle subtended by radius at the given distance, which is the full
        /// width of a disc of that radius seen from us. Example: distance 0.9 and radius 0.9 give
        /// 2*atan(1) = pi/2. At 0.2 or closer it returns 0, which turns the avoidance off instead
        /// of producing a very wide angle.
        /// </summary>
        private float minimumAngle(float distance, float radius)
        {
            if (distance > 0.2f)
            {
                float angleForward = (float)Math.Atan(radius / distance);
                angleForward *= 2;
                return angleForward;
            }
            return 0;
        }

        /// <summary>
        /// Keeps the current facing when the point is within 0.25, so the turn command is still
        /// sent but does not change direction.
        /// </summary>
        protected void AI_TurnTowardsPoint(Vector3 point)
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();
            Vector3 pos = charc.AIReport_GetPosition(); 
            float newDirection = charc.directionFacing;
            AIHelpers.CalculateAngle(pos, point, 0.25f, ref newDirection);
            SendAICommandMessage(AICharacterCommands.TurnToDirection, newDirection);
        }

        protected void AI_TurnTowardsPoint(Vector3 point, float distTolerance)
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();

            Vector3 pos = charc.AIReport_GetPosition();
            float newDirection = charc.directionFacing;
            AIHelpers.CalculateAngle(pos, point, distTolerance, ref newDirection);
            SendAICommandMessage(AICharacterCommands.TurnToDirection, newDirection);
        }

        /// <summary>
        /// Only reports what AIQuery decides for our current position. The test itself is not done
        /// here.
        /// </summary>
        protected bool AI_CheckIfWeAreBeingAttacked()
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();
            Vector3 pos = charc.AIReport_GetPosition();            

            return AIQuery.IsHumanAttacking(pos);
        }

        /// <summary>
        /// Needs both the parent machine's target flag and a successful player lookup, then also
        /// requires the human not to be grounded.
        /// </summary>
        protected bool AI_HaveGotHumanTargetAndNotGrounded()
        {
            if (!HaveGotHumanTarget)
            {
                return false;
            }

            CharacterController charc;
            return (AIQuery.TryToGetHumanPlayer(HumanTarget, out charc)
                && !charc.IsHumanGrounded);
        }

        /// <summary>
        /// Same checks as above without the grounded test. A target that is flagged but can no
        /// longer be looked up counts as no target.
        /// </summary>
        protected bool AI_HaveGotHumanTarget()
        {
            if (!HaveGotHumanTarget)
            {
                return false;
            }

            CharacterController charc;
            if (AIQuery.TryToGetHumanPlayer(HumanTarget, out charc))
            {
                return true;
            }
            return false;
        }

        protected static bool AI_IsPlayerAliveAndNotGrounded(PlayerNumber playerNumber)
        {
            CharacterController charc;
            return (AIQuery.TryToGetHumanPlayer(playerNumber, out charc)
                        && !charc.IsHumanGrounded);
        }

        /// <summary>
        /// Returns the partner's ground-plane position for the two fire-and-ice characters. Any
        /// other character gets the zero vector.
        /// </summary>
        public Vector3 AI_GetOpposingElementalsPosition()
        {
            Vector3 pos = new Vector3();
            GlobalIdentifiers.CharacterNames name = GetCharacterControllerWeAreInChargeOf().CharactersName;
            if (name == GlobalIdentifiers.CharacterNames.FireAndIce_Fire)
            {
                pos = World.GetWorldCharacterPosition(GlobalIdentifiers.CharacterWorldIDs.FireAndIce_Ice);
            }
            else if (name == GlobalIdentifiers.CharacterNames.FireAndIce_Ice)
            {
                pos = World.GetWorldCharacterPosition(GlobalIdentifiers.CharacterWorldIDs.FireAndIce_Fire);
            }

            pos.Y = 0;
            return pos;
        }

        public bool AI_Hit_AnyHitTaken()
        {
            return GetCharacterControllerWeAreInChargeOf().AIReport_AnyHitTaken();
        }
    }

    /// <summary>
    /// Adds shared helpers for the generic states and typed RequestStateChange overloads. Each
    /// overload casts its enum to the int ID the base machine works with.
    /// </summary>
    public class GenericAIState : AIState
    {
        /// <summary>
        /// Walking urgency used by all the generic states' movement commands.
        /// </summary>
        protected const float walk_urgency_gen = 0.9f;


        protected GenericAIStateMachine GetGenericParentAIStateMachine()
        {
            return parentMachine as GenericAIStateMachine;
        }

        /// <summary>
        /// Counts consecutive calls with a human within 1 unit and 30 degrees of our facing. When
        /// the count reaches exactly 15 it sends one attack and returns true. Leaving the cone
        /// before 15 resets the count. From 15 on, the count keeps rising until it passes 60 and
        /// then resets, which spaces out repeat attacks. While a human stays in front after 15,
        /// both increments run, so it rises by two per call.
        /// </summary>
        public bool HackForLeroys_AttackIfHumanIsInFront(ref int countFramesInFront)
        {
            float attackRadius = 1f;
            float attackAngle = MathHelper.ToRadians(30);
            int numberFramesBeforeAttack = 15;
            if (AI_IsAnyHumanPlayerWithinRangeAndWithinAngleRelativeToOurDirection
                (attackRadius, attackAngle))
            {
                countFramesInFront++;
                if (countFramesInFront == numberFramesBeforeAttack)
                {
                    SendAICommandMessage(AICharacterCommands.Attack, 1f);
                    return true;
                }
            }
            else
            {
                if (countFramesInFront < numberFramesBeforeAttack)
                {
                    countFramesInFront = 0;
                }
            }
            
            if (countFramesInFront >= numberFramesBeforeAttack)
            {
                countFramesInFront++;
                if (countFramesInFront > 60 * 1) // once count passes certain number, reset.
                {
                    countFramesInFront = 0;
                }
            }
            return false;
        }
        
        /// <summary>
        /// The bool overloads pass runNextState through to the base request unchanged.
        /// </summary>
        public void RequestStateChange(GenericAIStates stateID)
        {
            base.RequestStateChange((int)stateID);
        }

        public void RequestStateChange(GenericAIStates stateID, bool runNextState)
        {
            base.RequestStateChange((int)stateID, runNextState);
        }

        public void RequestStateChange(ThrowerAIStates stateID)
        {
            base.RequestStateChange((int)stateID);
        }

        public void RequestStateChange(ThrowerAIStates stateID, bool runNextStateAfterThisOne)
        {
            base.RequestStateChange((int)stateID, runNextStateAfterThisOne);
        }

        public void RequestStateChange(BlockerAIStates stateID)
        {
            base.RequestStateChange((int)stateID);
        }

        public void RequestStateChange(BlockerAIStates stateID, bool runNextStateAfterThisOne)
        {
            base.RequestStateChange((int)stateID, runNextStateAfterThisOne);
        }

        public void RequestStateChange(FireAndIceAIStates stateID)
        {
            base.RequestStateChange((int)stateID);
        }

        public void RequestStateChange(FireAndIceAIStates stateID, bool runNextStateAfterThisOne)
        {
            base.RequestStateChange((int)stateID, runNextStateAfterThisOne);
        }

        public void RequestStateChange(ZombieAIStates stateID)
        {
            base.RequestStateChange((int)stateID);
        }

        public void RequestStateChange(ZombieAIStates stateID, bool runNextStateAfterThisOne)
        {
            base.RequestStateChange((int)stateID, runNextStateAfterThisOne);
        }

        public void RequestStateChange(BargerAIStates stateID)
        {
            base.RequestStateChange((int)stateID);
        }

        public void RequestStateChange(BargerAIStates stateID, bool runNextStateAfterThisOne)
        {
            base.RequestStateChange((int)stateID, runNextStateAfterThisOne);
        }

        public void RequestStateChange(RobotMicroAIStates stateID)
        {
            base.RequestStateChange((int)stateID);
        }

        public void RequestStateChange(RobotMicroAIStates stateID, bool runNextStateAfterThisOne)
        {
            base.RequestStateChange((int)stateID, runNextStateAfterThisOne);
        }

        public void RequestStateChange(RobotMiniAIStates stateID)
        {
            base.RequestStateChange((int)stateID);
        }

        public void RequestStateChange(RobotMiniAIStates stateID, bool runNextStateAfterThisOne)
        {
            base.RequestStateChange((int)stateID, runNextStateAfterThisOne);
        }

        public void RequestStateChange(ScareDAIStates stateID)
        {
            base.RequestStateChange((int)stateID);
        }

        public void RequestStateChange(ScareDAIStates stateID, bool runNextStateAfterThisOne)
        {
            base.RequestStateChange((int)stateID, runNextStateAfterThisOne);
        }
    }

    /// <summary>
    /// Backs away from the human target for a random number of frames while still turning to face
    /// it, then switches to approaching.
    /// </summary>
    public class GenericGoAway : GenericAIState
    {
        private int framesToGoAwayFor;
        private float goAwayAngle;
        
        public GenericGoAway ()
	    {
            framesToGoAwayFor = 30;
            goAwayAngle = 0;
	    }

        public override void EnterAI()
        {
            // Re-rolled on every entry, so each retreat lasts a different number of frames.
            framesToGoAwayFor = GenerateRandom.Integer(10, 50);
            goAwayAngle = 0;
        }

        public override void UpdateAI()
        {
            if (!HaveGotHumanTarget)
            {
                RequestStateChange(GenericAIStates.Loiter);                
                return;
            }
            
            // Facing is updated every frame, while the walk below uses the fixed angle. The
            // character therefore moves away while still looking at the target.
            AI_TurnTowardsAttacker();

            // On the first update the retreat direction is fixed as the bearing to the target plus
            // pi, wrapped. Walking starts on the next frame.
            if (frameCounter == 0)
            {
                CharacterController charc = GetCharacterControllerWeAreInChargeOf();
                Vector3 ourPos = charc.AIReport_GetPosition();
                Vector3 toPos = AIWorld.AIQuery.GetHumanPlayerPosition(HumanTarget);

                float direction = AIHelpers.CalculateAngle(ourPos, toPos);
                direction = GeneralMathsHelpers.WrapAngle(direction + MathHelper.Pi);

                goAwayAngle = direction;
            }
            else
            {
                SendAICommandMessage(AICharacterCommands.WalkAnyDirectionAtAGivenUrgency, goAwayAngle, walk_urgency_gen);
            }

            if (frameCounter > framesToGoAwayFor)
            {
                RequestStateChange(GenericAIStates.Approach);
            }
        }
    }

    /// <summary>
    /// Moves in on the human target in steps. Step 0 picks a point near the target, offset by up to
    /// pi/8 at 1.1 units. Step 1 walks to it until within 0.55, then picks a second point offset by
    /// up to pi/2 at 0.8 units. Step 2 faces the target while moving toward that point until within
    /// 0.25. Step 3 faces the target and asks for Attack1 on frames that are multiples of 30.
    /// </summary>
    public class GenericApproach : GenericAIState
    {
        Vector3 targetPoint;
        int subStateStep;
        int hack_HumanInFront;
    
        public GenericApproach ()
	    {
            targetPoint = new Vector3();
            subStateStep = 0;
            hack_HumanInFront = 0;
	    }

        public override void EnterAI()
        {
            subStateStep = 0;
            hack_HumanInFront = 0;
        }

        public override void UpdateAI()
        {
            // A one-in-180 chance per frame, roughly once every three seconds at 60 updates per
            // second, of asking to loiter, except in step 3. No return follows, so the rest of
            // this frame still runs.
            if (GenerateRandom.Chance_OneOutOf(3 * 60)
                && subStateStep != 3)
            {
                RequestStateChange(GenericAIStates.Loiter);
            }

            if (!HaveGotHumanTarget)
            {
                RequestStateChange(GenericAIStates.Loiter);
                return;
            }

            // An early return when the close-range attack fires stops any movement command being
            // sent on that frame.
            if(HackForLeroys_AttackIfHumanIsInFront(ref hack_HumanInFront))
            {
                return;
            }

            if (subStateStep == 0)
            {
                float angleAround = GenerateRandom.Float(-(float)Math.PI / 8, (float)Math.PI / 8);
                PickTargetPoint(angleAround, 1.1f);
                subStateStep = 1;
                AI_TurnTowardsPoint(targetPoint);
                SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, walk_urgency_gen);
            }
            else if (subStateStep == 1)
            {
                AI_TurnTowardsPoint(targetPoint);
                if (IsInTargetPointRange(0.55f))
                {                    
                    subStateStep = 2;
                    float angleAround = GenerateRandom.Float(-(float)Math.PI / 2, (float)Math.PI / 2);
                    PickTargetPoint(angleAround, 0.8f);
                }
                SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, walk_urgency_gen);
            }
            else if (subStateStep == 2)
            {
                AI_TurnTowardsAttacker();
                if (IsInTargetPointRange(0.25f))
                {
                    subStateStep = 3;
                }
                // Uses the tolerance overload so that near the point the walk direction falls back
                // to our facing rather than an unstable bearing.
                float turnTo = AI_GetAngleToPoint(targetPoint, 0.1f);
                SendAICommandMessage(AICharacterCommands.WalkAnyDirectionAtAGivenUrgency, turnTo, walk_urgency_gen);
            }
            else if (subStateStep == 3)
            {
                AI_TurnTowardsAttacker();
                if (IsFrameCounterAMultipleOf(30))
                {
                    RequestStateChange(GenericAIStates.Attack1);
                }
            }
        }

        /// <summary>
        /// Stores a point derived from our position, the target's position, the offset angle and
        /// the distance, and immediately sends a turn toward it.
        /// </summary>
        private void PickTargetPoint(float angleAround, float distanceAway)
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();
            targetPoint = AIQuery.GetHumanPlayerPosition(HumanTarget);
            Vector3 pos = charc.AIReport_GetPosition();
            targetPoint = AIHelpers.FightingTactic_CalculatePointAroundPoint(pos, targetPoint, angleAround, distanceAway);
            float toPoint = AIHelpers.CalculateAngle(pos, targetPoint);
            SendAICommandMessage(AICharacterCommands.TurnToDirection, toPoint);
        }

        /// <summary>
        /// Ground-plane squared-distance test, for example range 0.55 accepts squared distances up
        /// to 0.3025.
        /// </summary>
        private bool IsInTargetPointRange(float range)
        {
            CharacterController charc = GetCharacterControllerWeAreInChargeOf();
            Vector3 pos = charc.AIReport_GetPosition();
            Vector3 point = new Vector3(targetPoint.X, 0, targetPoint.Z);
            pos.Y = 0;

            float distSq;
            Vector3.DistanceSquared(ref pos, ref point, out distSq);
            return distSq <= (range * range);
        }
    }

    /// <summary>
    /// Attacks twice while the target stays within 1.5 units and leaves for Approach as soon as it
    /// does not. After 100 frames it switches to GoAway.
    /// </summary>
    public class GenericAttack : GenericAIState
    {
        public GenericAttack ()
	    {
	    }

        public override void UpdateAI()
        {
            if (!AI_IsHumanTargetWithinRange((1.5f)))
            {
                RequestStateChange(GenericAIStates.Approach);
                return;
            }
            
            // Frame 1 is the second update in this state, because the counter advances after
            // UpdateAI.
            if (IsFrameCounterEqualTo(1))
            {
                SendAICommandMessage(AICharacterCommands.Attack, 0f);
            }
            else if (IsFrameCounterEqualTo(50))
            {
                SendAICommandMessage(AICharacterCommands.Attack, 0f);
            }

            if (frameCounter > 100)
            {
                RequestStateChange(GenericAIStates.GoAway);
            }
        }
    }

    /// <summary>
    /// Stands idle, sending no commands, for a random 15 to 120 frame span. It then approaches once
    /// a human target exists, and waits indefinitely without one.
    /// </summary>
    public class GenericLoiter : GenericAIState
    {
        private int loiterTime;
        private int hack_HumanInFront;

        public GenericLoiter ()
	    {
            loiterTime = 30;
            hack_HumanInFront = 0;

	    }

        public override void EnterAI()
        {
            // Re-rolled on every entry so loiter pauses vary.
            loiterTime = GenerateRandom.Integer(15, 120);
            hack_HumanInFront = 0;
        }

        public override void UpdateAI()
        {
            if (frameCounter > loiterTime && HaveGotHumanTarget)
            {
                RequestStateChange(GenericAIStates.Approach);
            }
        }
    }
}
