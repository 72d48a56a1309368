/*
 * Screen transition states, from ScreenNotActive at 0 to GoingOut at 3.
 */
namespace SkinningSample.FrontEnd
{
    enum ScreenTransitionState
    {
        ScreenNotActive,
        Arrived,
        GoingIn,
        GoingOut
    }
}
