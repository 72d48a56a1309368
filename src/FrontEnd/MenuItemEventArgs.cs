/*
 * Event data for a menu item handler: it carries the PlayerIndex of the pad that triggered the
 * item, set at construction and read through PortIndex.
 */
using System;

using Microsoft.Xna.Framework;

namespace SkinningSample.FrontEnd
{
    public class MenuItemEventArgs : EventArgs
    {
        PlayerIndex playerIndex;
        public PlayerIndex PortIndex
        {
            get
            {
                return playerIndex;
            }
        }

        public MenuItemEventArgs(PlayerIndex index )
        {
            playerIndex = index;
        }
    } // end class
} // end namespace
