/*
 * Makes a blocking AI keep Block on until a human player's bearing from it swings sharply. Each
 * update, before the state machine runs, the angle from this character to each human player on the
 * XZ plane is added to that player's 30-slot circular record and compared with the record's end
 * item. A difference above 60 degrees sets blockAmountCounter to 5, and
 * Hack_SetCharacterControllerBlockAbility then clears Block on a ThrowerCharacterController while
 * that counter counts down. RefreshConstructDerived empties both records and the counter.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.GarbageFree;
using SkinningSample.GameWorld;
using SkinningSample.CharacterSpecific;
using SkinningSample.Collision;

namespace SkinningSample.AI
{
    public class BlockerAIPlayer : AIPlayer
    {
        GFCircularList humanAngle_P1 = null;
        GFCircularList humanAngle_P2 = null;

        /// <summary>
        /// Both players' checks share this counter, so a swing by either one clears Block.
        /// </summary>
        public int blockAmountCounter;

        public BlockerAIPlayer()
        {
            SetStateMachine(new BlockerAIStateMachine());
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
            if (aiStateMachine != null)
            {
                MeasureChangeInHumansAngle();

                aiStateMachine.Update_Version2_ForAIMachine();
            }

        }

        /// <summary>
        /// Returns false without touching ang_out when the point is within 0.3 units on the XZ
        /// plane (squared distance under 0.09).
        /// </summary>
        protected bool     GetAngleToPoint(Vector3 point, ref float ang_out) 
        {
            CharacterController charController = aiStateMachine.GetTheCharacterWeHaveChargeOf();
            Vector3 charPos = charController.AIReport_GetPosition();
            float minGap = 0.3f;

            charPos.Y = 0.0f;
            point.Y = 0.0f;

            if (Vector3.DistanceSquared(charPos, point) < minGap * minGap)
            {
                return false;
            }

            float result = AIHelpers.CalculateAngle(charPos, point);
            ang_out = result;

            return true;
        }


        void    MeasureChangeInHumansAngle()
        {

            Vector3 playerOnePos = AIWorld.AIQuery.GetHumanPlayerPosition(PlayerNumber.PlayerOne);
            Vector3 playerTwoPos = AIWorld.AIQuery.GetHumanPlayerPosition(PlayerNumber.PlayerTwo);

            MeasureChangeInHumansAngle(ref playerOnePos, humanAngle_P1);
            MeasureChangeInHumansAngle(ref playerTwoPos, humanAngle_P2);

            Hack_SetCharacterControllerBlockAbility();

        }

        void    MeasureChangeInHumansAngle(ref Vector3 vv, GFCircularList record_Angle)
        {
            float anggg = 0.0f;
            if (GetAngleToPoint(vv, ref anggg))
            {
                record_Angle.AddItem(anggg);
            }

            // If GetAngleToPoint returned false, nothing was added and anggg is still 0.0f for
            // this comparison.
            float firstAngle = record_Angle.GetEndItem();

            float anggDiff = GeneralMathsHelpers.FindAngleDifference(firstAngle, anggg);

            if (anggDiff > MathHelper.ToRadians(60.0f))
            {
                blockAmountCounter = 5;
            }
        }

        void    Hack_SetCharacterControllerBlockAbility()
        {
            ThrowerCharacterController charController = aiStateMachine.GetTheCharacterWeHaveChargeOf() as ThrowerCharacterController;
            if (charController == null)
            {
                return;
            }

            // Block is cleared in the same update the counter is set: 5 becomes 4 here, so Block
            // stays false for five updates and comes back on the sixth unless another swing sets
            // the counter again.
            if (blockAmountCounter > 0)
            {
                blockAmountCounter--;
                charController.Block = false;
            }
            else
            {
                charController.Block = true;
            }
        }


    }

}
