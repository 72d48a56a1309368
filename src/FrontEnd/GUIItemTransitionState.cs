/*
 * GUI item transition states: Arrived is 0, GoingIn 1 and GoingOut 2.
 */
namespace SkinningSample.FrontEnd
{
    enum GUIItemTransitionState
    {
        Arrived,
        GoingIn,
        GoingOut
    }
}
