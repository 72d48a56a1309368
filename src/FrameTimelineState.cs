/*
 * Internal timeline states; FireAndIceSplashApartState resets its timeline to Playing, which is 0.
 */
namespace SkinningSample
{
    enum FrameTimelineState
    {
        Playing,
        Paused,
        Stopped
    }
}
