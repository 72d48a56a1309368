/*
 * Three-state AI for Thug2 — Wander, Attack and Loiter — starting, and restarting, in Wander. The
 * Thug2AIState base adds enum request wrappers and a shared check that sends an attack when a
 * human stays in a narrow cone in front for 15 frames. Wander walks to random points in the camera
 * view while facing the human target, and turns to Attack when attacked or by random chance.
 * Attack walks to a point picked around the target, waits 30 frames facing the attacker,
 * jump-kicks and returns to Wander. Loiter waits a random time before Wander. Wander and Attack
 * each keep a range flag in AuxBools[0] so their arrival test has hysteresis.
 */
#define release

using Microsoft.Xna.Framework;

using EddsXNAPatternsV2;

using SkinningSample.GlobalIdentifiers;


namespace SkinningSample
{
    namespace AI
    {
        public class Thug2AIStateMachine : AIStateMachine
        {
            /// <summary>
            /// Every state is added before the first request, so Wander exists when it is asked
            /// for.
            /// </summary>
            protected override void BuildDerivedStateMachine()
            {
                AddState((int)Thug2AIStates.Wander, new Thug2Wander());
                AddState((int)Thug2AIStates.Attack, new Thug2Attack());
                AddState((int)Thug2AIStates.Loiter, new Thug2Loiter());
    
                RequestStateChange((int)Thug2AIStates.Wander);
            }

            protected override void RefreshAllToStartUp()
            {
                RequestStateChange((int)Thug2AIStates.Wander);
            }

            protected override void SetDefaultState()
            {
            }
        }

        /// <summary>
        /// Shared base for Thug2 states: typed enum requests and the in-front attack check.
        /// </summary>
        public class Thug2AIState : AIState
        {
            protected Thug2AIStateMachine GetGenericParentAIStateMachine()
            {
                return parentMachine as Thug2AIStateMachine;
            }


            /// <summary>
            /// Casts the enum to int for the base request.
            /// </summary>
            public void RequestStateChange(Thug2AIStates stateID)
            {
                RequestStateChange((int)stateID);
            }

            public void RequestStateChange(Thug2AIStates stateID, bool runNextState)
            {
                RequestStateChange((int)stateID, runNextState);
            }

            /// <summary>
            /// Counts frames with a human inside the 1.2-unit, 30-degree zone, using a counter held
            /// by the caller, so each state keeps its own. On the exact frame the count reaches 15
            /// it sends Attack and returns true. Leaving the zone before 15 resets the count. After
            /// 15 the count climbs by one per frame, or two while the human stays in the zone, and
            /// resets once it passes 60. For example, a human kept in front gives 15, 17, 19 … 61,
            /// then 0.
            /// </summary>
            public bool HackForLeroyJump_AttackIfHumanIsInFront(ref int countFramesInFront)
            {
                float distance = 1.2f;
                float angle = MathHelper.ToRadians(30);

                int framesInFrontBeforeAttacking = 15;

                if (AI_IsAnyHumanPlayerWithinRangeAndWithinAngleRelativeToOurDirection(distance, angle))
                {
                    countFramesInFront = countFramesInFront + 1;

                    // The == test makes the attack fire only once, on the frame the count reaches
                    // exactly 15.
                    if (countFramesInFront == framesInFrontBeforeAttacking)
                    {
                        SendAICommandMessage(AICharacterCommands.Attack, 1.0f);

                        return true;
                    }
                }
                else if (countFramesInFront < framesInFrontBeforeAttacking)
                {
                    // The count resets only below the threshold; once past 15 the cooldown keeps
                    // running even if the human leaves.
                    countFramesInFront = 0;
                }

                if (countFramesInFront >= framesInFrontBeforeAttacking)
                {
                    countFramesInFront = countFramesInFront + 1;

                    if (countFramesInFront > 60) 
                    {
                        countFramesInFront = 0;
                    }
                }

                return false;
            }
        }






        /// <summary>
        /// Waits a random number of frames before wandering, unless attacked.
        /// </summary>
        public class Thug2Loiter : Thug2AIState
        {
            private int loiterTime;

            public Thug2Loiter()
            {
                loiterTime = 30;
            }

            public override void EnterAI()
            {
                // Each entry draws a fresh wait from GenerateRandom.Integer(60, 120), replacing
                // the constructor's 30.
                loiterTime = GenerateRandom.Integer(60, 120);
            }

            public override void UpdateAI()
            {
                // Being attacked overrides the wait and goes straight to Attack.
                if (AI_CheckIfWeAreBeingAttacked())
                {
                    RequestStateChange(Thug2AIStates.Attack);
                    return;
                }

                if (frameCounter > loiterTime && AI_HaveGotHumanTargetAndNotGrounded())
                {
                    RequestStateChange(Thug2AIStates.Wander);
                }
                return;
            }
        }





        public class Thug2Wander : Thug2AIState
        {
            private Vector3 wanderTarget;
            private int hack_HumanInFront;

            public Thug2Wander()
            {
                wanderTarget = new Vector3();
                hack_HumanInFront = 0;
            }

            public override void EnterAI()
            {
                // The in-front counter restarts on each entry, and a new wander point is chosen.
                hack_HumanInFront = 0;

                ChangeWanderToTarget();
            }

            public override void UpdateAI()
            {
                if (!HaveGotHumanTarget)
                {
                    // The Loiter request does not return, so the checks and commands below can
                    // still run this frame.
                    RequestStateChange(Thug2AIStates.Loiter);
                }

                if (AI_CheckIfWeAreBeingAttacked())
                {
                    RequestStateChange(Thug2AIStates.Attack);
                    return;
                }

                // True means an attack was sent this frame, so no movement commands follow.
                if (HackForLeroyJump_AttackIfHumanIsInFront(ref hack_HumanInFront))
                {
                    return;
                }

                //State change conditions

                int chancePer5First = 3;
                // Both chances are rolled through GenerateRandom.ChancePerSecond_OneOutOf.
                // Retargeting is tried first, so Attack is only considered on frames when
                // retargeting did not fire.
                int chancePerFirst = 2;

                if (GenerateRandom.ChancePerSecond_OneOutOf(chancePerFirst))
                {
                    ChangeWanderToTarget();
                }
                else if (GenerateRandom.ChancePerSecond_OneOutOf(chancePer5First))
                {
                    RequestStateChange(Thug2AIStates.Attack);
                    return;
                }
                // Otherwise stay in state

                CharacterController c = GetCharacterControllerWeAreInChargeOf();

                // directionToTarget is filled here and passed to the walk command below.
                float directionToTarget;
                // The direction towards the wander point is the walk direction; the result is unused.
                c.AIReport_GetDirectionTowards(ref wanderTarget, 0.3f, out directionToTarget);

                // He faces the human target while walking toward the wander point, so facing and
                // walking direction can differ.
                float angle = AI_GetAngleToHumanTargetFromUs();
                this.SendAICommandMessage(AICharacterCommands.TurnToDirection, angle);

                // Walking stops once he is in range, but the turn toward the human is still sent
                // each frame until a new point is chosen.
                if (!WithinRangeOfTarget())
                {
                    float urgency = 0.8f;
                    SendAICommandMessage(AICharacterCommands.WalkAnyDirectionAtAGivenUrgency, 
                        directionToTarget, urgency);
                }
                return;
            }

            /// <summary>
            /// Hysteresis: once within 0.3, the next check uses 0.5 through AuxBools[0]. For
            /// example, a thug 0.4 away counts as arrived only if the previous check already had
            /// him in range, so small drift near the point does not toggle walking.
            /// </summary>
            private bool WithinRangeOfTarget()
            {
                float normalRange = 0.3f;
                float bufferRange = 0.5f;

                float range = AuxBools[0] ? bufferRange : normalRange;
                bool isWithin = AI_IsPointWithinRange(wanderTarget, range);

                AuxBools[0] = isWithin;

                return isWithin;
            }


            /// <summary>
            /// Clearing AuxBools[0] restores the tight 0.3 range for the new point.
            /// </summary>
            private void ChangeWanderToTarget()
            {
                AuxBools[0] = false;

                // The new point is a random point within the current camera view.
                wanderTarget = GameWorld.World.BG.GetPointRandomPointWithinCurrentCameraView();
            }
        }





        public class Thug2Attack : Thug2AIState
        {
            private Vector3 targetPoint;
            /// <summary>
            /// subStateStep runs 0 (pick a point), 1 (walk to it), 2 (wait), 3 (jump kick). k_timer
            /// counts the wait frames.
            /// </summary>
            private int subStateStep;
            private int k_timer;
            private int hack_HumanInFront;

            public Thug2Attack()
            {
                targetPoint = new Vector3();
                subStateStep = 0;
                k_timer = 0;
                hack_HumanInFront = 0;
            }

            public override void EnterAI()
            {
                // Every entry restarts at step 0, with the timer and in-front counter cleared.
                subStateStep = 0;
                hack_HumanInFront = 0;
                k_timer = 0;
            }

            public override void UpdateAI()
            {
                // Unlike Wander, this returns at once, so no other command is sent that frame.
                if (!HaveGotHumanTarget)
                {
                    RequestStateChange(Thug2AIStates.Loiter);
                    return;
                }

                if (HackForLeroyJump_AttackIfHumanIsInFront(ref hack_HumanInFront))
                {
                    return;
                }

                float moveUrgency = 0.9f;

                if (subStateStep == 0)
                {
                    // A random angle within ±π/8 and a distance of 3.5 are passed to
                    // PickTargetPoint.
                    float angleAround = GenerateRandom.Float(-MathHelper.Pi / 8, MathHelper.Pi / 8);
                    PickTargetPoint(angleAround, 3.5f);

                    subStateStep = 1;

                    SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, moveUrgency);
                }
                else if (subStateStep == 1)
                {
                    float turnUrgency = 0.25f;
                    AI_TurnTowardsPoint(targetPoint, turnUrgency);

                    // Reaching the point moves to the wait step; the walk command is still sent
                    // this frame.
                    if (WithinRangeOfTarget())
                    {
                        subStateStep = 2;
                    }

                    SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, moveUrgency);
                }
                else if (subStateStep == 2)
                {
                    // The timer increments before its check, so the kick follows on the 31st wait
                    // frame.
                    k_timer++;

                    AI_TurnTowardsAttacker();

                    if (k_timer > 30)
                    {
                        subStateStep = 3;
                    }
                }
                else if (subStateStep == 3)
                {
                    AI_TurnTowardsAttacker();
                    SendAICommandMessage(AICharacterCommands.Attack_JumpKick, 1.0f); // just attack it'll figure this out

                    // One kick, then back to Wander; re-entering Attack starts again at step 0.
                    RequestStateChange(Thug2AIStates.Wander);
                }
            }

            /// <summary>
            /// Starts from the human target's position, asks AIHelpers for a point around it
            /// relative to our position, then sends a turn toward that point. It clears AuxBools[0]
            /// so the new point uses the tight range.
            /// </summary>
            private void PickTargetPoint(float angleAround, float distanceAway)
            {
                CharacterController c = GetCharacterControllerWeAreInChargeOf();

                targetPoint = AIWorld.AIQuery.GetHumanPlayerPosition(HumanTarget);

                Vector3 pos = c.AIReport_GetPosition();

                AuxBools[0] = false;

                targetPoint = AIHelpers.FightingTactic_CalculatePointAroundPoint(pos, targetPoint, 
                    angleAround, distanceAway);

                float angle = AIHelpers.CalculateAngle(pos, targetPoint);
                SendAICommandMessage(AICharacterCommands.TurnToDirection, angle);
            }

            /// <summary>
            /// Same 0.3/0.5 hysteresis as Wander's arrival test, measured against targetPoint.
            /// </summary>
            private bool WithinRangeOfTarget()
            {
                float normalRange = 0.3f;
                float bufferRange = 0.5f;

                float range = AuxBools[0] ? bufferRange : normalRange;
                bool isWithin = AI_IsPointWithinRange(targetPoint, range);

                AuxBools[0] = isWithin;

                return isWithin;
            }
        }
    }
}
