using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SkinningSample
{
    /// <summary>
    /// The menu presses of one pad (or of all pads merged). Each flag is true only on the frame
    /// the button goes down, so a menu steps one item per press.
    /// </summary>
    public class JoypadUIInfo
    {
        public bool AcceptPressed;      // A or Start
        public bool CancelPressed;      // B
        public bool UpPressed;          // D-pad or left stick
        public bool DownPressed;
        public bool LeftPressed;
        public bool RightPressed;
        public bool LeftPressed_Dpad;   // D-pad only
        public bool RightPressed_Dpad;
        internal bool StartPressed;

        internal bool AnyPressed
        {
            get
            {
                // Start counts as Accept, and the D-pad flags as Left and Right.
                return AcceptPressed || CancelPressed || UpPressed || DownPressed ||
                       LeftPressed || RightPressed;
            }
        }

        internal void Set(JoypadUIInfo from)
        {
            AcceptPressed = from.AcceptPressed;
            CancelPressed = from.CancelPressed;
            UpPressed = from.UpPressed;
            DownPressed = from.DownPressed;
            LeftPressed = from.LeftPressed;
            RightPressed = from.RightPressed;
            LeftPressed_Dpad = from.LeftPressed_Dpad;
            RightPressed_Dpad = from.RightPressed_Dpad;
            StartPressed = from.StartPressed;
        }

        internal void Or(JoypadUIInfo from)
        {
            AcceptPressed |= from.AcceptPressed;
            CancelPressed |= from.CancelPressed;
            UpPressed |= from.UpPressed;
            DownPressed |= from.DownPressed;
            LeftPressed |= from.LeftPressed;
            RightPressed |= from.RightPressed;
            LeftPressed_Dpad |= from.LeftPressed_Dpad;
            RightPressed_Dpad |= from.RightPressed_Dpad;
            StartPressed |= from.StartPressed;
        }
    } // end class

    /// <summary>
    /// One pad's menu input; PortIndex is the pad that pressed.
    /// </summary>
    public class Joypad
    {
        public JoypadUIInfo uiInfo = new JoypadUIInfo();
        public PlayerIndex PortIndex;
        internal GamePadState lastState;

        internal Joypad(PlayerIndex portIndex)
        {
            PortIndex = portIndex;
        }
    } // end class

    /// <summary>
    /// Reads the four pads once a frame, before the screens, and turns them into menu presses.
    /// </summary>
    public static partial class OrganonInput
    {
        private static readonly Joypad[] joypads =
        {
            new Joypad(PlayerIndex.One), new Joypad(PlayerIndex.Two),
            new Joypad(PlayerIndex.Three), new Joypad(PlayerIndex.Four)
        };

        /// <summary>
        /// Never has a press: what a filter gives when no pad it looks at pressed anything.
        /// </summary>
        private static readonly Joypad noInput = new Joypad(PlayerIndex.One);

        /// <summary>
        /// The presses of all four pads merged; PortIndex is the first pad that pressed.
        /// </summary>
        public static readonly Joypad AnyJoypad = new Joypad(PlayerIndex.One);

        /// <summary>
        /// The pad of the player who paused (pad One while inactive).
        /// </summary>
        private static int activeProfileIndex;

        public static void Update()
        {
            AnyJoypad.uiInfo.Set(noInput.uiInfo);
            AnyJoypad.PortIndex = PlayerIndex.One;
            // From pad Four down, so the PortIndex left is that of the first pad that pressed.
            for (int i = 3; i >= 0; i--)
            {
                Joypad joypad = joypads[i];
                GamePadState was = joypad.lastState;
                GamePadState now = GamePad.GetState(joypad.PortIndex);
                JoypadUIInfo ui = joypad.uiInfo;

                ui.StartPressed = Pressed(now, was, Buttons.Start, Buttons.Start);
                ui.AcceptPressed = Pressed(now, was, Buttons.A, Buttons.A) || ui.StartPressed;
                ui.CancelPressed = Pressed(now, was, Buttons.B, Buttons.B);
                ui.UpPressed = Pressed(now, was, Buttons.DPadUp, Buttons.LeftThumbstickUp);
                ui.DownPressed = Pressed(now, was, Buttons.DPadDown, Buttons.LeftThumbstickDown);
                ui.LeftPressed = Pressed(now, was, Buttons.DPadLeft, Buttons.LeftThumbstickLeft);
                ui.RightPressed = Pressed(now, was, Buttons.DPadRight, Buttons.LeftThumbstickRight);
                ui.LeftPressed_Dpad = Pressed(now, was, Buttons.DPadLeft, Buttons.DPadLeft);
                ui.RightPressed_Dpad = Pressed(now, was, Buttons.DPadRight, Buttons.DPadRight);
                joypad.lastState = now;

                AnyJoypad.uiInfo.Or(ui);
                if (ui.AnyPressed)
                {
                    AnyJoypad.PortIndex = joypad.PortIndex;
                }
            }
        }

        /// <summary>
        /// True on the frame either button (or stick direction) goes down while neither was down.
        /// </summary>
        private static bool Pressed(GamePadState now, GamePadState was, Buttons one, Buttons other)
        {
            return (now.IsButtonDown(one) || now.IsButtonDown(other)) &&
                   !(was.IsButtonDown(one) || was.IsButtonDown(other));
        }

        /// <summary>
        /// The first pad with a menu press this frame.
        /// </summary>
        public static Joypad FilterAllJoypadsForUIInput()
        {
            foreach (Joypad joypad in joypads)
            {
                if (joypad.uiInfo.AnyPressed)
                {
                    return joypad;
                }
            }
            return noInput;
        }

        public static Joypad ActiveProfileJoypad_Bodged
        {
            get { return joypads[activeProfileIndex]; }
        }

        public static void SetActiveProfileIndexStateToInactive()
        {
            activeProfileIndex = 0;
        }

        /// <summary>
        /// Clears this frame's presses on every pad, so nothing that reads after it sees them.
        /// </summary>
        public static void Hack_BlankAllUIInput_ShouldSortOutControlFocusInstead()
        {
            foreach (Joypad joypad in joypads)
            {
                joypad.uiInfo.Set(noInput.uiInfo);
            }
            AnyJoypad.uiInfo.Set(noInput.uiInfo);
        }

        public static bool UI_ButtonPressed_Start(PlayerIndex index)
        {
            return joypads[(int)index].uiInfo.StartPressed;
        }

        public static bool UI_ButtonPressed_Accept(PlayerIndex index)
        {
            return joypads[(int)index].uiInfo.AcceptPressed;
        }

        public static bool UI_ButtonPressed_Cancel(PlayerIndex index)
        {
            return joypads[(int)index].uiInfo.CancelPressed;
        }
    } // end class
}
