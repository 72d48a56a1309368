/*
 * Internal timeline play states: Playing is 0, Paused 1 and Stopped 2.
 */
namespace SkinningSample
{
    enum AnimKeyframesTimelineState
    {
        Playing, Paused, Stopped
    }
}
