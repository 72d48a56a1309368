using SkinningSample.Gamer;

namespace SkinningSample
{
    /// <summary>
    /// The parts of OrganonInput that ask GamePlayers which pads are playing, and which paused.
    /// </summary>
    public static partial class OrganonInput
    {
        /// <summary>
        /// The first pad with a menu press this frame, among the pads of the players in the game.
        /// </summary>
        public static Joypad FilterAllJoypadsForUIInput_ThatArePlayingNow_Hack()
        {
            foreach (Joypad joypad in joypads)
            {
                if (joypad.uiInfo.AnyPressed &&
                    ((GamePlayers.PlayerOne.IsPlayingGame && GamePlayers.PlayerOne.JoyIndex == joypad.PortIndex) ||
                     (GamePlayers.PlayerTwo.IsPlayingGame && GamePlayers.PlayerTwo.JoyIndex == joypad.PortIndex)))
                {
                    return joypad;
                }
            }
            return noInput;
        }

        /// <summary>
        /// The pad of the player who paused the game; it stays the active profile pad until a
        /// front-end menu sets it inactive.
        /// </summary>
        public static Joypad GetJoypadForActiveProfiles_Bodged()
        {
            activeProfileIndex = GamePlayers.GetJoypadIndexForOrganonJoypad();
            return joypads[activeProfileIndex];
        }
    } // end class
}
