#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using EddsXNAPatternsV2;

#endregion


namespace SkinningSample.AI
{
    /// <summary>
    /// Self-destructing robot. The AIPlayer base detects and approaches enemies, and the state
    /// machine adds the timed attack.
    /// </summary>
    public class RobotMiniAIPlayer : AIPlayer
    {
        // The AIPlayer base class is doing all the work for us. It is doing
        // the detecting enemy, approaching enemy section.
 
        #region Constructors

        public RobotMiniAIPlayer()
        {
            SetStateMachine(new RobotMiniAIStateMachine());
        }
        #endregion


        #region Update

        // Runs the state machine that steers the robot towards the player.
        protected override void DerivedUpdate()
        {
            // Guards against a player whose state machine was never set.
            if (aiStateMachine != null)
            {
                aiStateMachine.Update_Version2_ForAIMachine();
            }

        }
        #endregion

    }//eoc
}
