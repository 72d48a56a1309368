/*
 * Eleven internal Thrower character states, numbered from WalkAndStance at 0 to Taunt at 10, with
 * Blocking at 8.
 */
using Microsoft.Xna.Framework;
using SkinningSample.Collision;
using SkinningSample.GameWorld;
using SkinningSample.AI;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.CharacterSpecific
{
    enum ThrowerCharacterStates
    {
        WalkAndStance,
        KnockBack,
        KnockDown,
        Grabbed,
        Grabbing,
        Grounded,
        GetUp,
        KnockedDead,
        Blocking,
        Headbutt,
        Taunt
    }
}
