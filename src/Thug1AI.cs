/*
 * AI states for the thug enemy. The base state adds enum-typed state requests and a frame-counting
 * trigger that sends an Attack command when a human stays in front. Loiter waits a random number
 * of frames, then moves to Wander once it has a grounded human target. Wander walks towards a
 * random point in the camera view while facing the human target, re-picks that point at random,
 * and sometimes switches to Attack. Both states switch to Attack at once when the thug is being
 * attacked.
 */
using System.Linq;
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;

namespace SkinningSample
{
    namespace AI
    {
        public class Thug1AIState : AIState
        {            
            protected Thug1AIStateMachine GetGenericParentAIStateMachine()
            {
                // Returns null if the parent machine is not a Thug1AIStateMachine.
                return parentMachine as Thug1AIStateMachine; 
            }

            //top level handlers
            public void RequestStateChange(Thug1AIStates stateID)
            {
                RequestStateChange((int)stateID);
            }


            public void RequestStateChange(Thug1AIStates stateID, bool runNextState)
            {
                RequestStateChange((int)stateID, runNextState);
            }


            /// <summary>
            /// Returns TRUE if we want to wait for the player to attack us instead
            /// </summary>
            /// <param name="countFramesInFront"></param>
            /// <returns></returns>
            public bool HackForLeroyKick_AttackIfHumanIsInFront(ref int countFramesInFront)
            {
                // Counts updates in which a human is within 1.2 units and the 30-degree angle. On
                // exactly the 15th it sends Attack with 1.0 and returns true. Leaving the zone
                // before 15 resets the count to 0.
                float rangeIn;
                float angleIn;

                rangeIn = 1.2f;
                angleIn = MathHelper.ToRadians(30.0f);

                int FRAMES_COUNT_MAX = 15;

                if (AI_IsAnyHumanPlayerWithinRangeAndWithinAngleRelativeToOurDirection(rangeIn, angleIn))
                {
                    countFramesInFront++;

                    if (countFramesInFront == FRAMES_COUNT_MAX)
                    {
                        SendAICommandMessage(AICharacterCommands.Attack, 1.0f);
                        return true;
                    }
                }
                else if (countFramesInFront < FRAMES_COUNT_MAX)
                {
                    countFramesInFront = 0;
                }


                // From 15 on, the count keeps rising whether or not a human is in front. It resets
                // once it passes 60, so Attack fires at most once per cycle.
                if (countFramesInFront >= FRAMES_COUNT_MAX)
                {
                    countFramesInFront++;
                    if (countFramesInFront > 60)
                    {
                        countFramesInFront = 0;
                    }
                }

                return false;
            }

        }


        public class Thug1Loiter : Thug1AIState
        {
            private int loiterTime;

            public Thug1Loiter()
            {
                // Replaced by a random value from GenerateRandom.Integer(60, 120) each time the
                // state is entered.
                loiterTime = 30;
            }

            public override void EnterAI()
            {
                loiterTime = GenerateRandom.Integer(60, 120);
            }

            public override void UpdateAI()
            {
                if (this.AI_CheckIfWeAreBeingAttacked())
                {
                    //lets turn and smash them
                    RequestStateChange(Thug1AIStates.Attack);
                    return;
                }

                // frameCounter comes from AIState. The attack check above runs before the wait, so
                // Loiter can switch to Attack at any time.
                if (frameCounter > loiterTime && this.AI_HaveGotHumanTargetAndNotGrounded())
                {
                    //lets go and chase them
                    RequestStateChange(Thug1AIStates.Wander);
                }
            }
        }


        public class Thug1Wander : Thug1AIState
        {
            Vector3 wanderTarget;

            //to fix bug in Leroy Brown Machine: Kick from a distance
            int hack_HumanInFront;

            public Thug1Wander()
            {
                wanderTarget = new Vector3();

                // The counter passed by ref to the front-attack trigger. It is reset on entry, so
                // the trigger starts fresh each time Wander begins.
                hack_HumanInFront = 0;
            }

            public override void EnterAI()
            {
                hack_HumanInFront = 0;

                ChangeWanderToTarget();
            }
            

            public override void UpdateAI()
            {
                // There is no return here, so the rest of this update still runs after Loiter is
                // requested.
                if (!HaveGotHumanTarget)
                {
                    RequestStateChange(Thug1AIStates.Loiter);
                }


                if (AI_CheckIfWeAreBeingAttacked())
                {
                    //lets turn and smash them
                    RequestStateChange(Thug1AIStates.Attack);
                    return;
                }


                // When the trigger fires, the rest of the update is skipped.
                if (HackForLeroyKick_AttackIfHumanIsInFront(ref hack_HumanInFront))
                {
                    return;
                }


                int wander_roll_chance = 3;
                int attack_roll_chance = 2;

                // attack_roll_chance, one in two, re-picks the wander point. wander_roll_chance,
                // one in three, switches to Attack, and is rolled only when the first roll failed.
                if (GenerateRandom.ChancePerSecond_OneOutOf(attack_roll_chance))
                {
                    ChangeWanderToTarget();
                }
                else if (GenerateRandom.ChancePerSecond_OneOutOf(wander_roll_chance))
                {
                    //lets attack someone
                    RequestStateChange(Thug1AIStates.Attack);
                    return;
                }

                CharacterController cc = GetCharacterControllerWeAreInChargeOf();

                //update wander target
                float directionToTarget;
                cc.AIReport_GetDirectionTowards(
                    ref wanderTarget,
                    0.3f,
                    out directionToTarget);

                //update angle to target
                float angleToTarget = AI_GetAngleToHumanTargetFromUs();

                // Facing follows the human target, while the walk below heads for the wander
                // point. The walk state handles the two directions independently.
                SendAICommandMessage(AICharacterCommands.TurnToDirection, angleToTarget);

                if (!WithinRangeOfTarget())
                {
                    float dir_speed = 0.9f;

                    // The second float is read as the walk speed by the walk state; the first, the
                    // direction towards the wander target, is read as the walk direction.
                    SendAICommandMessage(AICharacterCommands.WalkAnyDirectionAtAGivenUrgency, directionToTarget, dir_speed);
                }
            }

            /// <summary>
            /// Hysteresis check: once within 0.3 units, the target counts as reached until the
            /// distance exceeds 0.5. Example: at 0.4 the result is true if the last check was true,
            /// and false otherwise.
            /// </summary>
            private bool WithinRangeOfTarget()
            {
                float ourRange = 0.3f;
                float hysteresis_upper_range = 0.5f;
                float test_against_range;
                if (AuxBools[0])
                {
                    test_against_range = hysteresis_upper_range;
                }
                else
                {
                    test_against_range = ourRange;
                }                
                bool withinRange 
                    = AI_IsPointWithinRange(wanderTarget, test_against_range);
                AuxBools[0] = withinRange;

                return withinRange;
            }

            void ChangeWanderToTarget()
            {
                // Cleared so a new point must first be reached within the tighter 0.3 range.
                AuxBools[0] = false;
                wanderTarget = GameWorld.World.BG.GetPointRandomPointWithinCurrentCameraView();
            }
        }
    }
}
