/*
 * Waits until the state has run for more than five frames and a human target exists, then hands
 * over to walking toward it.
 */
using SkinningSample.GameWorld;
using Microsoft.Xna.Framework;

namespace SkinningSample.AI
{
    public class RobotIdle : RobotAIState
    {
        public override void UpdateAI()
        {
            if (frameCounter > 5 && HaveGotHumanTarget)
            {
                RequestStateChange(RobotAIStates.WalkTowards);
            }
        }
    }
}
