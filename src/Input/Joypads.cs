/*
 * Static store of the four players' input objects and eight rumble motors, two per pad. Game code
 * raises or sets motor speeds with Rumble_AddForce and Rumble_SetForce. Rumble_UpdateRumbleState,
 * called per frame, decays each motor and pushes every pad's left and right speeds to
 * GamePad.SetVibration. Motors 0 and 1 belong to player one, 2 and 3 to player two, and so on,
 * with the even index as the left motor. The HACK_ helpers pass UI button queries straight on to
 * OrganonInput.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using SkinningSample.FrontEnd;
using SkinningSample.GameWorld;

namespace SkinningSample.Input
{
    public static class Joypads
    {
        private static PlayerInput[] joypads;

        /// <summary>
        /// there are 8 motors, one for each joystick, and you can have left and right rumble per joystick
        /// </summary>
        private static RumbleMotor[] joypadMotors;

        /// <summary>
        /// Builds one PlayerInput per PlayerIndex, and eight motors at zero speed each given 0.04
        /// as its decay amount.
        /// </summary>
        static Joypads()
        {
            Joypads.joypads = new PlayerInput[4];

            Joypads.joypads[0] = new PlayerInput(PlayerIndex.One);
            Joypads.joypads[1] = new PlayerInput(PlayerIndex.Two);
            Joypads.joypads[2] = new PlayerInput(PlayerIndex.Three);
            Joypads.joypads[3] = new PlayerInput(PlayerIndex.Four);

            Joypads.joypadMotors = new RumbleMotor[8];
            for (int x = 0; x < 8; x++)
            {
                Joypads.joypadMotors[x] = new RumbleMotor();
                // RumbleMotor is a struct, so methods are called on the array element itself.
                // Calling them on a copied local would leave the stored motor unchanged.
                Joypads.joypadMotors[x].Intialise(0.04f);
            }
        }

        /// <summary>
        /// Any index other than One, Two or Three falls through to the fourth pad.
        /// </summary>
        public static PlayerInput GetJoypad(PlayerIndex controllerIndex)
        {
            if (controllerIndex == PlayerIndex.One)
            {
                return Joypads.joypads[0];
            }
            else if (controllerIndex == PlayerIndex.Two)
            {
                return Joypads.joypads[1];
            }
            else if (controllerIndex == PlayerIndex.Three)
            {
                return Joypads.joypads[2];
            }
            else
            {
                return Joypads.joypads[3];
            }
        }

        public static bool HACK_PressingStart(PlayerIndex i)
        {
            return OrganonInput.UI_ButtonPressed_Start(i);
        }

        public static bool HACK_Pressing_Start_Or_Button_A(PlayerIndex i)
        {
            return OrganonInput.UI_ButtonPressed_Accept(i);
        }

        public static bool HACK_Pressing_Cancel(PlayerIndex i)
        {
            return OrganonInput.UI_ButtonPressed_Cancel(i);
        }

        public static void Rumble_UpdateRumbleState()
        {
            // When rumble is disallowed every motor is zeroed, yet SetVibration still runs below,
            // so the pads receive zero and stop.
            if (World.UI_GetCanRumble() == true)
            {
                // Each Update lowers a motor's speed by 0.033 and clamps it at 0. A speed of 0.5
                // is about 0.005 after 15 updates and reaches zero on the 16th.
                Joypads.joypadMotors[0].Update();
                Joypads.joypadMotors[1].Update();

                Joypads.joypadMotors[2].Update();
                Joypads.joypadMotors[3].Update();

                Joypads.joypadMotors[4].Update();
                Joypads.joypadMotors[5].Update();

                Joypads.joypadMotors[6].Update();
                Joypads.joypadMotors[7].Update();
            }
            else
            {
                Joypads.Rumble_StopAll();
            }

            // Vibration is sent on every call, pairing each pad's even motor as left and its odd
            // motor as right.
            GamePad.SetVibration(PlayerIndex.One, Joypads.joypadMotors[0].Speed,
                                                  Joypads.joypadMotors[1].Speed);

            GamePad.SetVibration(PlayerIndex.Two, Joypads.joypadMotors[2].Speed,
                                                  Joypads.joypadMotors[3].Speed);

            GamePad.SetVibration(PlayerIndex.Three, Joypads.joypadMotors[4].Speed,
                                                    Joypads.joypadMotors[5].Speed);

            GamePad.SetVibration(PlayerIndex.Four, Joypads.joypadMotors[6].Speed,
                                                   Joypads.joypadMotors[7].Speed);
        }

        public static void Rumble_StopAll()
        {
            Joypads.joypadMotors[0].StopRumble();
            Joypads.joypadMotors[1].StopRumble();

            Joypads.joypadMotors[2].StopRumble();
            Joypads.joypadMotors[3].StopRumble();

            Joypads.joypadMotors[4].StopRumble();
            Joypads.joypadMotors[5].StopRumble();

            Joypads.joypadMotors[6].StopRumble();
            Joypads.joypadMotors[7].StopRumble();
        }

        /// <summary>
        /// left, and right need to be between 0 and 1
        /// </summary>
        public static void Rumble_AddForce(PlayerIndex pi, float left, float right)
        {
            // Adds to the current speed, clamped to 0..1, so 0.8 plus 0.5 gives 1. A PlayerIndex
            // other than the four listed changes nothing.
            if(pi == PlayerIndex.One)
            {
                Joypads.joypadMotors[0].AddSpeed(left);
                Joypads.joypadMotors[1].AddSpeed(right);
            }
            else if(pi == PlayerIndex.Two)
            {
                Joypads.joypadMotors[2].AddSpeed(left);
                Joypads.joypadMotors[3].AddSpeed(right);
            }
            else if(pi == PlayerIndex.Three)
            {
                Joypads.joypadMotors[4].AddSpeed(left);
                Joypads.joypadMotors[5].AddSpeed(right);
            }
            else if (pi == PlayerIndex.Four)
            {
                Joypads.joypadMotors[6].AddSpeed(left);
                Joypads.joypadMotors[7].AddSpeed(right);
            }
            
        }

        /// <summary>
        /// left, and right need to be between 0 and 1
        /// </summary>
        public static void Rumble_SetForce(PlayerIndex pi, float left, float right)
        {
            // Replaces the speed rather than adding to it, still clamped to 0..1, so a negative
            // value gives 0.
            if (pi == PlayerIndex.One)
            {
                Joypads.joypadMotors[0].SetSpeed(left);
                Joypads.joypadMotors[1].SetSpeed(right);
            }
            else if (pi == PlayerIndex.Two)
            {
                Joypads.joypadMotors[2].SetSpeed(left);
                Joypads.joypadMotors[3].SetSpeed(right);
            }
            else if (pi == PlayerIndex.Three)
            {
                Joypads.joypadMotors[4].SetSpeed(left);
                Joypads.joypadMotors[5].SetSpeed(right);
            }
            else if (pi == PlayerIndex.Four)
            {
                Joypads.joypadMotors[6].SetSpeed(left);
                Joypads.joypadMotors[7].SetSpeed(right);
            }

        }
    }

    /// <summary>
    /// This should remain as a struct
    /// 
    /// it is tiny, and doesn't persist
    /// </summary>
    struct RumbleMotor
    {
        /// <summary>
        /// Current speed, kept within 0 to 1 by ValidateMotorSpeed after every Update, SetSpeed and
        /// AddSpeed.
        /// </summary>
        private float motorSp;
        public float Speed { get { return this.motorSp; } }

        private float motor_Speed_decay;

        public void Intialise(float decay_amount)
        {
            this.motorSp = 0;
            this.motor_Speed_decay = decay_amount;
        }

        public void Update()
        {
            this.motorSp -= 0.033f;
            this.ValidateMotorSpeed();
        }

        /// <summary>
        /// Clamps to the 0 to 1 range. The two checks exclude each other, so at most one applies.
        /// </summary>
        private void ValidateMotorSpeed()
        {
            if (this.motorSp < 0)
            {
                this.motorSp = 0;
                return;
            }

            if (this.motorSp > 1)
            {
                this.motorSp = 1;
                return;
            }
        }

        public void SetSpeed(float sp)
        {
            this.motorSp = sp;

            this.ValidateMotorSpeed();
        }

        public void AddSpeed(float sp)
        {
            this.motorSp += sp;

            this.ValidateMotorSpeed();
        }

        public void SetMotorSpeedDecay(float decay_amount)
        {
            this.motor_Speed_decay = decay_amount;
        }

        /// <summary>
        /// Zeroes the speed directly. Zero is already in range, so no clamping is needed.
        /// </summary>
        public void StopRumble()
        {
            this.motorSp = 0;
        }

    }

}
