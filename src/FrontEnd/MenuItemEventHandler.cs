/*
 * Menu item event delegate that takes a sender and MenuItemEventArgs and returns void.
 */
namespace SkinningSample.FrontEnd
{
    public delegate void MenuItemEventHandler(object sender, MenuItemEventArgs e);
}
