// Stands in for the Xbox 360 controller (XNA's GamePad), which is a device this machine may lack.
// A connected pad is read through MonoGame; otherwise the state comes from the keyboard:
// pad One: arrows = left stick and D-pad, Z = A, X = X, C = B, V = Y, Enter = Start, Escape = Back;
// pad Two: I/J/K/L = left stick and D-pad, Q = A, W = X, E = B, R = Y, Space = Start; pads Three
// and Four: nothing. A test may set a pad's state instead (SetTestState).
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnaGamePad = Microsoft.Xna.Framework.Input.GamePad;

namespace SkinningSample
{
    public static class GamePad
    {
        private static readonly GamePadState?[] testStates = new GamePadState?[4];

        public static void SetTestState(PlayerIndex playerIndex, GamePadState? state)
        {
            testStates[(int)playerIndex] = state;
        }

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return GetState(playerIndex, GamePadDeadZone.IndependentAxes);
        }

        public static GamePadState GetState(PlayerIndex playerIndex, GamePadDeadZone deadZone)
        {
            GamePadState? test = testStates[(int)playerIndex];
            if (test.HasValue)
            {
                return test.Value;
            }

            GamePadState pad = XnaGamePad.GetState(playerIndex, deadZone);
            if (pad.IsConnected)
            {
                return pad;
            }

            KeyboardState keys = Keyboard.GetState();
            if (playerIndex == PlayerIndex.One)
            {
                return FromKeys(keys, Keys.Up, Keys.Down, Keys.Left, Keys.Right,
                                Keys.Z, Keys.X, Keys.C, Keys.V, Keys.Enter, Keys.Escape);
            }
            if (playerIndex == PlayerIndex.Two)
            {
                return FromKeys(keys, Keys.I, Keys.K, Keys.J, Keys.L,
                                Keys.Q, Keys.W, Keys.E, Keys.R, Keys.Space, Keys.None);
            }
            return pad;
        }

        /// <summary>
        /// The direction keys push the left stick fully and press the D-pad.
        /// </summary>
        private static GamePadState FromKeys(KeyboardState k, Keys up, Keys down, Keys left, Keys right,
                                             Keys a, Keys x, Keys b, Keys y, Keys start, Keys back)
        {
            Buttons buttons = 0;
            Vector2 stick = Vector2.Zero;
            if (k.IsKeyDown(up)) { buttons |= Buttons.DPadUp; stick.Y += 1; }
            if (k.IsKeyDown(down)) { buttons |= Buttons.DPadDown; stick.Y -= 1; }
            if (k.IsKeyDown(left)) { buttons |= Buttons.DPadLeft; stick.X -= 1; }
            if (k.IsKeyDown(right)) { buttons |= Buttons.DPadRight; stick.X += 1; }
            if (k.IsKeyDown(a)) buttons |= Buttons.A;
            if (k.IsKeyDown(x)) buttons |= Buttons.X;
            if (k.IsKeyDown(b)) buttons |= Buttons.B;
            if (k.IsKeyDown(y)) buttons |= Buttons.Y;
            if (k.IsKeyDown(start)) buttons |= Buttons.Start;
            if (k.IsKeyDown(back)) buttons |= Buttons.Back;
            return new GamePadState(stick, Vector2.Zero, 0, 0, buttons);
        }

        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            return XnaGamePad.SetVibration(playerIndex, leftMotor, rightMotor);
        }
    } // end class
}
