/*
 * Drives a zombie that lumbers at its target and strikes when a player lingers in front of it.
 * Each update first refreshes a counter per player. The counter grows while that player stands
 * inside a circle ahead of the zombie and is zeroed otherwise, and passing 30 triggers an attack.
 * Failing that, the zombie may kick at random or drop to loitering at random, or else it walks
 * forward while turning toward the attacker. Losing the target sends it to Loiter.
 */
using SkinningSample.GameWorld;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;

namespace SkinningSample.AI
{
    public class ZombieMenaceApproach : GenericAIState
    {
        private int subStateStep;
        /// <summary>
        /// Consecutive updates each player has spent inside the front circle. Hits taken add to
        /// both counters.
        /// </summary>
        private int player1_WithinRangeCounter;
        private int player2_WithinRangeCounter;

        public ZombieMenaceApproach()
        {
            subStateStep = 0;

            player1_WithinRangeCounter = 0;
            player2_WithinRangeCounter = 0;
        }

        public override void EnterAI()
        {
            subStateStep = 0;

            player1_WithinRangeCounter = 0;
            player2_WithinRangeCounter = 0;
        }

        public override void UpdateAI()
        {
            if (!HaveGotHumanTarget)
            {
                RequestStateChange(ZombieAIStates.Loiter);
                return;
            }

            // see if they've been away too long...
            // in this state, close up to decide to strike
            UpdateHumanProximityTimers();
            // The proximity attack comes before the random kick and loiter checks, so a lingering
            // player is answered first.
            if (AttackBasedOnProximity())
            {
                return;
            }

            if (AI_HaveGotHumanTargetAndNotGrounded() &&
                GenerateRandom.Chance_OnceEvery(4))
            {
                SendAICommandMessage(AICharacterCommands.Attack_Kick, 0);
                return;
            }
            
            if (GenerateRandom.Chance_OneOutOf(180))
            {
                RequestStateChange(ZombieAIStates.Loiter);
                return;
            }

            // have done something above to go past this
            SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1);
            AI_TurnTowardsAttacker(90f);
        }

        private void UpdateHumanProximityTimers()
        {
            CheckHumanProximity(PlayerNumber.PlayerOne);
            CheckHumanProximity(PlayerNumber.PlayerTwo);
        }

        private void CheckHumanProximity(PlayerNumber pl)
        {
            if (AI_IsPlayerAliveAndNotGrounded(pl))
            {
                Vector3 humanPos = AIWorld.AIQuery.GetHumanPlayerPosition(pl);
                if (AI_IsPointWithinCircleInfrontOfUs(humanPos, walk_urgency_gen, walk_urgency_gen))
                {
                    if (pl == PlayerNumber.PlayerOne)
                    {
                        player1_WithinRangeCounter++;
                    }
                    else if (pl == PlayerNumber.PlayerTwo)
                    {
                        player2_WithinRangeCounter++;
                    }
                }
                else
                {
                    if (pl == PlayerNumber.PlayerOne)
                    {
                        player1_WithinRangeCounter = 0;
                    }
                    else if (pl == PlayerNumber.PlayerTwo)
                    {
                        player2_WithinRangeCounter = 0;
                    }
                }
            }
            else
            {
                // A dead or grounded player cannot build pressure, so that player's counter starts
                // over.
                if (pl == PlayerNumber.PlayerOne)
                {
                    player1_WithinRangeCounter = 0;
                }
                else if (pl == PlayerNumber.PlayerTwo)
                {
                    player2_WithinRangeCounter = 0;
                }
            }

            // Taking a hit adds 16 to both counters once per frame, after both are checked, bringing an attack closer.
            if(pl == PlayerNumber.PlayerTwo && AI_Hit_AnyHitTaken())
            {
                // Example: a counter at 15 plus one hit's 16 reaches 31, past the limit of 30, so
                // the next check attacks.
                int hitValue = 16;
                player1_WithinRangeCounter += hitValue;
                player2_WithinRangeCounter += hitValue;
            }
        }

        private bool AttackBasedOnProximity()
        {
            // Setable..
            int attackFrames = 30;

            // The test is strictly greater than 30, so 31 updates in range are needed. The
            // counters are not cleared here, so the attack is requested every update until the
            // player leaves the circle or goes down.
            if (player1_WithinRangeCounter > attackFrames ||
                player2_WithinRangeCounter > attackFrames)
            {
                SendAICommandMessage(AICharacterCommands.Attack, 0);
                return true;
            }
            return false;
        }
    }
}
