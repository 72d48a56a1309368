/*
 * Character commands from NoMessage at 0 to AttemptGrab at 11, plus aliases that reuse existing
 * values.
 */
namespace SkinningSample
{
    public enum AICharacterCommands
    {
        NoMessage,
        TurnByAmount,
        TurnByAmountUntilAngleIsReached,
        TurnToDirection,
        WalkForwardsOrBackwardsAtAGivenUrgency,
        WalkAnyDirectionAtAGivenUrgency,
        Attack,
        Jump,
        Attack_Kick,
        Attack_JumpKick,
        Block,
        AttemptGrab,

        /// <summary>
        /// This does not necessarily represent the powerMove.
        /// </summary>
        Attack1 = Attack,
        /// <summary>
        /// Attack1 to Attack4 equal 6, 8, 9 and 10, so no switch may list an alias as a case beside
        /// its original.
        /// </summary>
        Attack2 = Attack_Kick,
        Attack3 = Attack_JumpKick,
        Attack4 = Block
    }
}
