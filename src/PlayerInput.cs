using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using EddsXNAPatternsV2;

using SkinningSample.GameWorld;

namespace SkinningSample
{
    /// <summary>
    /// Buffers one player's pad state each frame; slot 0 is the newest frame, higher slots are
    /// older frames.
    /// </summary>
    public class PlayerInput
    {
        /// <summary>
        /// Must exceed every look-back window used below, including the 60-frame dash window, or
        /// those loops read past the array end.
        /// </summary>
        const int InputBufferSize = 60; //60 gives at least 1 second of buffer - this shouldnt make a difference - can use less than 30

        public const int MAXIMUMNUMBEROF_BUTTON_CHARGEFRAMES = 10; //can use less than 30, but is that important? can even leave at 60
        public const int MAXIMUMNUMBEROF_DASH_EXECUTIONFRAMES = 60; //This should effectively be disabled though - plenty of time to detect the dash state if we want // //probably better at like 15, but may as well keep it at 60, the increased detection seems good
        public const int MAXIMUMNUMBEROF_EASYDASH_EXECUTIONFRAMES = 60;
        public const int MAXIMUMNUMBEROF_BACKFORWARD_EXECUTIONFRAMES = 60;

        public const int MULTI_BUTTON_PRESSES_TOLERANCE_FRAMES = 3;

        /// <summary>
        /// Counts Update calls and is stamped into each CharacterInput.FrameNumber.
        /// </summary>
        int currentGameFrameNumber;
        int inputLagFrames;

        // This value should probably be "inputLagFrames" instead, and an input structure of [inputLag + CURRENT STATE] should be constructed
        // That way, to create the functions and action for the communicating input states, there is a sort of "Virtual" CharacterInput which denotes the inputState after inputLag with the THREE special action flags added
        // If the CHaracterInputs dont then need to be created when the class is created, this function of only needing to look at InputBuffer[inputLagFrames] will be enough.
        // However, instructions and framenumbers will be an issue unless they are replaced with referneces to external objects.
        CharacterInput[] inputBuffer; //crul syntac

        PlayerIndex playerIndex;

        bool isDrunkHack;

        /// <summary>
        /// The buffer starts as default-valued CharacterInput structs, so early look-backs see no
        /// presses and zero magnitude.
        /// </summary>
        public PlayerInput(PlayerIndex player)
        {
            // create a new array of size InputBufferSize
            inputBuffer = new CharacterInput[InputBufferSize];

            currentGameFrameNumber = 0;
            inputLagFrames = 0;
            playerIndex = player;
            isDrunkHack = false;
        }

        /// <summary>
        /// Clamped to 0..20 so GetCharacterInput always indexes inside the 60-slot buffer; for
        /// example 25 becomes 20 and -3 becomes 0.
        /// </summary>
        public void SetInputLag(int framesBehind)
        {
            if (framesBehind < 0)
            {
                framesBehind = 0;
            }
            if (framesBehind > 20)
            {
                framesBehind = 20;
            }

            inputLagFrames = framesBehind;
        }
        public void SetPlayerIndex(PlayerIndex player)
        {
            playerIndex = player;
        }
        public PlayerIndex GetPlayerIndex()
        {
            return playerIndex;
        }

        /// <summary>
        /// Order matters: the shift has to free slot 0 before it is filled, and the frame counter
        /// rises only after the new state is stamped.
        /// </summary>
        public void Update()
        {
            //Moves the entire buffer up by 1 position, and in that allocates a space at position 0 that we can fill with the current state  
            MoveUpInputBuffer();

            //A changeable "inputLag" may be an issue, because inputLag is required for a lot of calcs done at creation. (Which are required for a responsive gameplay) ((Such as decoding states into special commands))
            // there are probably certain things we can do to negate this issue, then turn inputLag into a changeable variable per PlayerInput object
            AddNewCurrentStateInputBufferItem();
   
            currentGameFrameNumber++;
        }

        /// <summary>
        /// Walks from the top down so each slot is copied before it is overwritten; walking upward
        /// would smear slot 0 across the whole buffer. The oldest entry is dropped.
        /// </summary>
        private void MoveUpInputBuffer()
        {
            //Moves the entire buffer up by 1 position, and in that allocates a space at position 0 whose position can then be used for the newest state

            // Moving the elements up should MOVE the objects up, ie cause no new memory allocations
            // in order to do this, i need to copy the struct directly into the new slot, with reference outsides
            for (int shuffle = InputBufferSize - 2; shuffle >= 0; shuffle--)
            {
                // CharacterInput is copied by value here, so the shift allocates nothing.
                inputBuffer[shuffle + 1] = inputBuffer[shuffle];
            }
        }

        private void AddNewCurrentStateInputBufferItem()
        {
            // While character updates are paused, a zeroed input is stored, so after the pause the
            // first held button counts as a fresh press.
            if (GameWorld.World.PausedCharacterUpdate == false)
            {
                // decode the joypad state, which will place all the analouge and button values into the first buffer item
                inputBuffer[0] = DecodeJoypadState();

                // check for special functional CharacterInput states (dash, doubletap, buttonrelease, ... !!! including stuff for "asking questions" about configurations of special states)
                CheckForSpecialCommandsAndAddThem();
            }
            else
            {
                inputBuffer[0] = new CharacterInput();              // create a default CHaracterInput, zero-ed state for 0 input.
            }
        }

        /// <summary>
        /// Builds one frame of input from the pad, with axes in -127..127 and the four action
        /// buttons.
        /// </summary>
        private CharacterInput DecodeJoypadState()
        {
            // returned result
            CharacterInput input = new CharacterInput();

            bool isInDeadzone;

            //create the new object to work on
            GamePadState gamePad = GamePad.GetState(playerIndex, GamePadDeadZone.None);
            // The pad is read with no built-in dead zone because ApplyDeadzoneCircular supplies
            // its own.
            Vector2 updatedStickInput = ApplyDeadzoneCircular(gamePad.ThumbSticks.Left, out isInDeadzone);

            // Fill our struct with stuff, then add it as the most upto date state (but its not the most up to date state due to input lag)
            input.FrameNumber = currentGameFrameNumber;

            // scale and assign analouge stick value to the character input struct
            input.XAxis = ScaleAnalogStickValue(updatedStickInput.X);
            input.YAxis = ScaleAnalogStickValue(updatedStickInput.Y);

            // if the analouge stick value is in the neutral zone (ie, also the cross hair and d pad are neutral), apply DPad values as if it were the analouge stick. (Because many people prefer to use the DPad)
            if (isInDeadzone)
            {
                // The d-pad counts only while the stick is inside its dead zone, so a moved stick
                // always wins. Left beats Right and Up beats Down when both are held.
                if (gamePad.DPad.Left == ButtonState.Pressed)
                {
                    input.XAxis = -127;
                }
                else if (gamePad.DPad.Right == ButtonState.Pressed)
                {
                    input.XAxis = 127;
                }

                if (gamePad.DPad.Up == ButtonState.Pressed)
                {
                    input.YAxis = 127;
                }
                else if (gamePad.DPad.Down == ButtonState.Pressed)
                {
                    input.YAxis = -127;
                }
            }

            // drunkenness control stuff
            if (isDrunkHack == true)
            {
                // The sbyte cast matters because negating promotes to int; the axis range is
                // symmetric at +-127, so the negated value always fits.
                input.XAxis = (sbyte)-(input.XAxis);
                input.YAxis = (sbyte)-(input.YAxis);
            }

            //assign button values
            input.Jump = gamePad.Buttons.A == ButtonState.Pressed;
            input.Attack1 = gamePad.Buttons.X == ButtonState.Pressed;
            input.Attack2 = gamePad.Buttons.B == ButtonState.Pressed;
            input.Attack3 = gamePad.Buttons.Y == ButtonState.Pressed;

            // Must run after the axes are final, drunk reversal included, because the direction
            // and magnitude are derived from them.
            input.CalculateStickDirectionAndMagnitude();

            return input;
        }

        /// <summary>
        /// Radial dead zone: lengths below 0.23 give zero, and the rest of the range is remapped so
        /// the output length runs from 0 at the edge up to 1 at full tilt.
        /// </summary>
        private Vector2 ApplyDeadzoneCircular(Vector2 stick, out bool isInDeadzone)
        {
            //outbound scaled value to return {0...1} mag
            Vector2 correctedStick = new Vector2();

            float deadZoneThreshold = 0.23f;

            float length = (float)Math.Sqrt((stick.X * stick.X) + (stick.Y * stick.Y));

            if (length < deadZoneThreshold)
            {
                // signals that the decode state function should also check dpad, becuase the analouge stick is not really being used
                isInDeadzone = true;

                //signifies inside zone
                correctedStick.X = 0;
                correctedStick.Y = 0;
            }
            else
            {
                isInDeadzone = false;

                //give length, which we are now counting on as being > the deadzone, a max of desired vector length 
                if (length > 1f)
                {
                    // Clamps diagonal overshoot, where a raw stick can report a length above 1,
                    // down to a unit vector.
                    stick.X = (stick.X / length);
                    stick.Y = (stick.Y / length);

                    length = 1f;
                }

                // find unit vector and height combination
                float unitX = stick.X * deadZoneThreshold / length;
                float unitY = stick.Y * deadZoneThreshold / length;
                float unitLength = (float)Math.Sqrt((unitX * unitX) + (unitY * unitY));

                // tear the sides away, to make a new axis which starts at threshold line, with a scalablity of (1 - threshold)
                stick.X = (stick.X - unitX) / (1 - deadZoneThreshold);
                stick.Y = (stick.Y - unitY) / (1 - deadZoneThreshold);

                length = (float)Math.Sqrt((stick.X * stick.X) + (stick.Y * stick.Y));

                correctedStick = stick;
            }

            return correctedStick;
        }

        /// <summary>
        /// Press flags must be set before anything reads them; the release pass and the easy dash
        /// only read buffered axes and buttons.
        /// </summary>
        private void CheckForSpecialCommandsAndAddThem()
        {
            CheckForButtonPresses();
            CheckForButtonRelease();

            CheckForEasyDashCommands();
        }

        /// <summary>
        /// Looks for Jump and Attack1 both pressed within three frames of each other.
        /// </summary>
        private void CheckForMultiButtonPresses()
        {
            int index = 0;
            bool is_press = false;

            if (inputBuffer[0].JumpPressedThisFrame)
            {
                for (index = 0; index < 3; index++)
                {
                    if (inputBuffer[index].Attack1 == true && inputBuffer[index].Attack1PressedThisFrame == true)
                    {
                        is_press = true;
                        break;
                    }
                }
            }

            if (inputBuffer[0].Attack1PressedThisFrame)
            {
                for (index = 0; index < 3; index++)
                {
                    if (inputBuffer[index].Jump == true && inputBuffer[index].JumpPressedThisFrame == true)
                    {
                        is_press = true;
                        break;
                    }
                }
            }
            // index stays at the value where the loop ended, so the flag can land on an older slot
            // rather than slot 0.
            inputBuffer[index].MultiPress_Attack1_Jump_PressedThisFrame = is_press;
        }

        private void CheckForMultiButtonReleases()
        {

        }
        
        /// <summary>
        /// A press is a rising edge between the previous frame (slot 1) and this frame (slot 0).
        /// </summary>
        private void CheckForButtonPresses()
        {
            if (inputBuffer[0].Jump == true && inputBuffer[1].Jump == false)
            {
                inputBuffer[0].JumpPressedThisFrame = true;
            }
            if (inputBuffer[0].Attack1 == true && inputBuffer[1].Attack1 == false)
            {
                inputBuffer[0].Attack1PressedThisFrame = true;
            }
            if (inputBuffer[0].Attack2 == true && inputBuffer[1].Attack2 == false)
            {
                inputBuffer[0].Attack2PressedThisFrame = true;
            }
            if (inputBuffer[0].Attack3 == true && inputBuffer[1].Attack3 == false)
            {
                inputBuffer[0].Attack3PressedThisFrame = true;
            }
        }

        /// <summary>
        /// Runs only for buttons up this frame, then counts how many consecutive earlier frames
        /// they were held. The count is capped at MAXIMUMNUMBEROF_BUTTON_CHARGEFRAMES - 1 (9 at
        /// present), and stays 0 for a button that is still down.
        /// </summary>
        private void CheckForButtonRelease()
        {
            // check if button is note pressed - return without into if any button is still momentarily pressed
            bool button_jumpcontinues = !(inputBuffer[0].Jump);
            bool button_attack1continues = !(inputBuffer[0].Attack1);
            bool button_attack2continues = !(inputBuffer[0].Attack2);
            bool button_attack3continues = !(inputBuffer[0].Attack3);

            int numframes_jumpheld = 0;
            int numframes_attack1held = 0;
            int numframes_attack2held = 0;
            int numframes_attack3held = 0;


            // for all 10 frames after this input difinitially reached, give it a friendly result
            for (int ii = 1; ii < MAXIMUMNUMBEROF_BUTTON_CHARGEFRAMES; ii++)
            {
                if (button_jumpcontinues == true)
                {
                    if (inputBuffer[ii].Jump == true)
                    {
                        numframes_jumpheld++;
                    }
                    else
                    {
                        //means the button was released, so we will not attempt to continue any further with that button
                        button_jumpcontinues = false;
                    }
                }

                if (button_attack1continues == true)
                {
                    if (inputBuffer[ii].Attack1 == true)
                    {
                        numframes_attack1held++;
                    }
                    else
                    {
                        //means the button was released, so we will not attempt to continue any further with that button
                        button_attack1continues = false;
                    }
                }

                if (button_attack2continues == true)
                {
                    if (inputBuffer[ii].Attack2 == true)
                    {
                        numframes_attack2held++;
                    }
                    else
                    {
                        //means the button was released, so we will not attempt to continue any further with that button
                        button_attack2continues = false;
                    }
                }

                if (button_attack3continues == true)
                {
                    if (inputBuffer[ii].Attack3 == true)
                    {
                        numframes_attack3held++;
                    }
                    else
                    {
                        //means the button was released, so we will not attempt to continue any further with that button
                        button_attack3continues = false;
                    }
                }
            }

            inputBuffer[0].JumpReleasedNumberOfFramesHeld = numframes_jumpheld;
            inputBuffer[0].Attack1ReleasedNumberOfFramesHeld = numframes_attack1held;
            inputBuffer[0].Attack2ReleasedNumberOfFramesHeld = numframes_attack2held;
            inputBuffer[0].Attack3ReleasedNumberOfFramesHeld = numframes_attack3held;
        }

        /// <summary>
        /// Full dash: the stick is past 0.9 now, it dipped below 0.7 earlier, before that it was
        /// past 0.9 within 15 degrees of the current direction, and before that it was below 0.7
        /// again.
        /// </summary>
        private void CheckForDashCommands()
        {
            bool dashCommandGiven = false;
            bool isMagPastSpecialUpper = IsMagnitudePastSpecialMoveUpperBoundary(inputBuffer[0].DirectionMagnitude);
            int maxRuleCheckFrameLengths = MAXIMUMNUMBEROF_DASH_EXECUTIONFRAMES;

            if (isMagPastSpecialUpper)
            {
                //status machine
                int statequeue = 0;
                for (int index = 1; index < maxRuleCheckFrameLengths; index++)
                {
                    if (statequeue == 0)
                    {
                        // check whether the magnitude "goes lower" - this is part of the first "tap" that makes the dash
                        if (IsMagnitudeBelowSpecialMoveLowerBoundary(inputBuffer[index].DirectionMagnitude) == true)
                        {
                            statequeue++;
                        }
                    }
                    else if (statequeue == 1)
                    {
                        bool isMagPastSpecialUpper_Inner = IsMagnitudePastSpecialMoveUpperBoundary(inputBuffer[index].DirectionMagnitude);
                        bool isDirRoughlySame = IsRoughlySame(inputBuffer[0].DirectionPointing, inputBuffer[index].DirectionPointing);

                        if (isMagPastSpecialUpper_Inner == true)
                        {
                            if (isDirRoughlySame == true)
                            {
                                statequeue++;
                            }
                        }
                    }
                    else if (statequeue == 2)
                    {
                        if (IsMagnitudeBelowSpecialMoveLowerBoundary(inputBuffer[index].DirectionMagnitude) == true)
                        {
                            dashCommandGiven = true;
                            break;
                        }
                    }
                }
            }

            inputBuffer[0].DashCommandGiven = dashCommandGiven;
        }

        /// <summary>
        /// Easy dash: the magnitude crosses 0.9 exactly this frame, it was below 0.6 shortly
        /// before, and before that it was above 0.6 within 45 degrees of the current direction, all
        /// inside a 14-frame look-back.
        /// </summary>
        private void CheckForEasyDashCommands()
        {
            bool dashCommandGiven = false;

            float dashboundupper_confirmish = 0.9f;
            bool dashupper_confirmish = inputBuffer[0].IsMagnitudeGreaterThan(dashboundupper_confirmish);
            // True when the previous frame was not past 0.9, so holding the stick fires the dash
            // once rather than every frame.
            bool dashupper_detailed = !(inputBuffer[1].IsMagnitudeGreaterThan(dashboundupper_confirmish));

            float maxdashdirection_skewdeg = 45;
            int maxRuleCheckFrameLengths = MAXIMUMNUMBEROF_DASH_EXECUTIONFRAMES;

            // Overrides the constant, so the easy dash looks back over slots 1..14 only.
            maxRuleCheckFrameLengths = 15;

            float dashlow_detailed = 0.6f; //was 70f at 0.25 scale, had to make it higher due to the scale change
            float dashhigh_confirmish = 0.6f;//was 25f so changed to 0.55

            //trying to avoid detecting super slow changes of direction (like from trying to handedly turn in a big arc)
            //maybe put a limit on direction difference as well

            if (dashupper_confirmish == true)
            {
                if (dashupper_detailed == true)
                {
                    //status machine
                    int statequeue = 0;
                    for (int index = 1; index < maxRuleCheckFrameLengths; index++)
                    {
                        if (statequeue == 0)
                        {
                            // check whether the magnitude "goes lower" - this is part of the first "tap" that makes the dash
                            if (inputBuffer[index].IsMagnitudeLessThan(dashlow_detailed))
                            {
                                statequeue++;
                            }
                        }
                        else if (statequeue == 1)
                        {
                            bool ismagpastspecialupper_inner = inputBuffer[index].IsMagnitudeGreaterThan(dashhigh_confirmish);

                            bool isdirroughlysame = IsRoughlySame(inputBuffer[0].DirectionPointing, inputBuffer[index].DirectionPointing, maxdashdirection_skewdeg);

                            if (ismagpastspecialupper_inner == true)
                            {
                                if (isdirroughlysame == true)
                                {
                                    dashCommandGiven = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            inputBuffer[0].EasyDashCommandGiven = dashCommandGiven;
        }

        private void DebugTest_CheckDirections()
        {
            int differentCount = 0;
            int differentCount15 = 0;

            List<float> directions = new List<float>();
            List<float> differences = new List<float>();

            int maxRuleCheckFrameLengths = MAXIMUMNUMBEROF_DASH_EXECUTIONFRAMES;
            for (int index = 1; index < maxRuleCheckFrameLengths; index++)
            {
                directions.Add(inputBuffer[index].DirectionPointing);

                float difference = GeneralMathsHelpers.FindAngleDifference(inputBuffer[0].DirectionPointing, inputBuffer[index].DirectionPointing);
                differences.Add(difference);

                if (difference > MathHelper.ToRadians(15))
                {
                    differentCount15++;
                }

                if (inputBuffer[index].DirectionPointing < 0)
                {
                    differentCount++;
                }
            }

            if (differentCount > 2)
            {
                differentCount = differentCount;
            }
            differentCount = differentCount;
        }

        private bool IsRoughlyOpposite2(float ang1, float ang2)
        {
            bool is_roughly_opposite = false;

            float twopi = MathHelper.TwoPi;
            float pi = MathHelper.Pi;

            //images +pi to angs
            ang1 = ang1 + twopi;
            ang2 = ang2 + twopi;

            //choose which 1 is smaller, make that the start point to compare to the end point on the other
            float smaller;
            float larger_modulated;

            if (ang1 <= ang2)
            {
                smaller = ang1;
                larger_modulated = ang2 - pi;
            }
            else
            {
                smaller = ang2;
                larger_modulated = ang1 - pi;
            }
            float diff = 0;
            diff = Math.Abs(larger_modulated - smaller);

            if (diff < MathHelper.ToRadians(15))
            {
                is_roughly_opposite = true;
            }

            return is_roughly_opposite;
        }

        /// <summary>
        /// Treats two angles as opposite when their absolute difference is within 30 degrees of pi.
        /// The angles are not wrapped first, so the inputs are assumed to share one 2pi range.
        /// </summary>
        public static bool IsRoughlyOpposite(float ang1, float ang2)
        {
            float skew = MathHelper.ToRadians(30);
            bool is_roughly_opposite = false;

            //and abs on diff
            float diff = Math.Abs(ang1 - ang2);

            //mod by half
            diff = diff - MathHelper.Pi;

            //abs diff again
            diff = Math.Abs(diff);

            // if result is smaller than certain range
            if (diff < skew)
            {
                is_roughly_opposite = true;
            }

            return is_roughly_opposite;
        }

        /// <summary>
        /// The difference is wrapped before the test, and the test accepts values near 0 or near
        /// 2pi, so the result does not depend on which angle is larger. The tolerance is 15
        /// degrees.
        /// </summary>
        private bool IsRoughlySame(float ang1, float ang2)
        {
            float tolerance_rads = MathHelper.ToRadians(15);
            bool is_roughly_same = false;

            float diff = ang1 - ang2;

            diff = GeneralMathsHelpers.WrapAngle(diff);

            if (diff > MathHelper.TwoPi - tolerance_rads || diff < tolerance_rads)
            {
                is_roughly_same = true;
            }

            return is_roughly_same;
        }

        private bool IsRoughlySame(float ang1, float ang2, float toleranceDegrees)
        {
            float tolerance_rads = MathHelper.ToRadians(toleranceDegrees);
            bool is_roughly_same = false;

            float diff = ang1 - ang2;

            diff = GeneralMathsHelpers.WrapAngle(diff);

            if (diff > MathHelper.TwoPi - tolerance_rads || diff < tolerance_rads)
            {
                is_roughly_same = true;
            }

            return is_roughly_same;
        }

        private bool IsMagnitudePastSpecialMoveUpperBoundary(float mag)
        {
            bool is_past_bounds = false;
            float bounds = 0.9f;

            if (mag > bounds)
            {
                is_past_bounds = true;
            }

            return is_past_bounds;
        }

        private bool IsMagnitudeBelowSpecialMoveLowerBoundary(float mag)
        {
            bool is_past_bounds = false;
            float bounds = 0.7f;

            if (mag < bounds)
            {
                is_past_bounds = true;
            }

            return is_past_bounds;
        }

        private bool IsMagnitudeBelow_025(float mag)
        {
            bool is_past_bounds = false;
            float bounds = 0.25f;

            if (mag < bounds)
            {
                is_past_bounds = true;
            }

            return is_past_bounds;
        }

        private bool IsMagnitudeZero(float mag)
        {
            bool is_past_bounds = false;
            float bounds = 0.001f;

            if (mag < bounds)
            {
                is_past_bounds = true;
            }

            return is_past_bounds;
        }

        /// <summary>
        /// The input is expected in -1..1 after the dead zone, so the product stays inside sbyte
        /// range; 1.0 maps to 127, and the fraction is truncated toward zero.
        /// </summary>
        private sbyte ScaleAnalogStickValue(float xy)
        {
            //scale it by 127 (magnitude causes 127 to be "correct full value", allowing belowfull value to range from 0..127

            xy = xy * 127;

            // with the 127 leeway, there is no need to clamp this
            sbyte returnValue = (sbyte)xy;

            return returnValue;
        }

        /// <summary>
        /// Returns the state from inputLagFrames frames ago; with zero lag that is the current
        /// frame.
        /// </summary>
        public CharacterInput GetCharacterInput()
        {
            int selectedValueAfterInputDelay = inputLagFrames;

            return inputBuffer[selectedValueAfterInputDelay];
        }

        internal void SetDrunkenInputState(bool is_drunk)
        {
            isDrunkHack = is_drunk;
        }
    }
}
