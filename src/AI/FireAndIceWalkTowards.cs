using System;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.AI
{
    public class FireAndIceWalkTowards : GenericAIState
    {
        int loiterTime;
        bool stopWalkingSwitch;

        public FireAndIceWalkTowards()
            : base()
        {
            loiterTime = 30;
            stopWalkingSwitch = false;
        }

        public override void EnterAI()
        {
            loiterTime = GenerateRandom.Integer(15, 120);
            stopWalkingSwitch = false;
        }

        public override void UpdateAI()
        {
            if (this.AI_HaveGotHumanTargetAndNotGrounded() == false)
            {
                RequestStateChange(FireAndIceAIStates.Loiter);
                return;
            }

            // The result is discarded; this call only consumes a random draw.
            GenerateRandom.Chance_OnceEvery(3f);

            CharacterNames our_char_name = GetCharacterControllerWeAreInChargeOf().CharactersName;

            // get the position of the opposing elemental
            Vector3 opposing_elementals_pos = AI_GetOpposingElementalsPosition();

            if (our_char_name == CharacterNames.FireAndIce_Ice)
            {
                // ice charges him
                // checks his distance from his opponent.
                if (AI_IsPointWithinRange(opposing_elementals_pos, 1.5f) == true)
                {
                    stopWalkingSwitch = true;
                }
                if (AI_IsPointWithinRange(opposing_elementals_pos, 1.9f) == false)
                {
                    stopWalkingSwitch = false;
                }

                // attacks him
                if (GenerateRandom.Chance_OnceEvery(2f) == true
                    && ShouldAttackNow(opposing_elementals_pos) == true)
                {
                    SendAICommandMessage(AICharacterCommands.Attack, 1.0f);
                    return;
                }
                else
                {
                    // walks backwards so he stays a fixed distance away from him
                    AI_TurnTowardsAttacker();
                    if (stopWalkingSwitch == false)
                    {
                        SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 0.7f);
                    }
                }
            }
            else if (our_char_name == CharacterNames.FireAndIce_Fire)
            {
                // fire avoids him
                AI_TurnTowardsAttackerAndAvoidPoint(opposing_elementals_pos);
                SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1.0f);
            }
        }

        // known as circle strafing
        // ice and fire will circle and strafe around one another
        private bool ShouldAttackNow(Vector3 opposing_elemental_pos)
        {
            float angle_to_point = AI_GetAngleToPoint(opposing_elemental_pos);
            float our_direction = this.AI_GetOurDirection();

            // works out the smallest angle between the 2
            float angle_sep = AIHelpers.CalculateAngleToPlusOrMinusPi(our_direction, angle_to_point);
            angle_sep = Math.Abs(angle_sep);

            // this is a circle so we can play with the tolerance.
            if (angle_sep > MathHelper.ToRadians(20))
            {
                return true;
            }

            return false;
        }
    }
}
