/*
 * An AI player whose behaviour comes entirely from a BargerAIStateMachine, which the constructor
 * installs through SetStateMachine.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using EddsXNAPatternsV2;
#endregion

namespace SkinningSample.AI
{
    public class BargerAIPlayer : AIPlayer
    {
        #region Constructors

        public BargerAIPlayer()
        {
            SetStateMachine(new BargerAIStateMachine());
        }
        #endregion
    }
}
