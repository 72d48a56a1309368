/*
 * Fourteen internal Leroy character states, from WalkAndStance at 0 to JumpKick at 13, with three
 * dialog states at 9 to 11.
 */
namespace SkinningSample
{
    enum LeroyCharacterStates
    {
        WalkAndStance,
        Punch,
        Jump,
        KnockBack,
        KnockDown,
        Grabbed,
        Grounded,
        GetUp,
        KnockedDead,
        BystanderDialog1,
        BystanderDialog2,
        BystanderDialog3,
        Kick,
        JumpKick
    }
}
