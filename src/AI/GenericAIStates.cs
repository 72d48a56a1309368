/*
 * Six generic AI states, numbered from GoTowards at 0 to WomanWaitToKick at 5.
 */
using Microsoft.Xna.Framework;
using SkinningSample.CharacterSpecific;

namespace SkinningSample.AI
{
    public enum GenericAIStates
    {
        GoTowards,
        GoAway,
        Approach,
        Attack1,
        Loiter,
        WomanWaitToKick
    }

}
