using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using EddsXNAPatternsV2;


namespace SkinningSample
{
    /// <summary>
    /// One frame of controller input. Stick axes are stored as sbyte, and direction and magnitude
    /// are cached only when CalculateStickDirectionAndMagnitude is called.
    /// </summary>
    public struct CharacterInput
    {   
        // I think this is the joypad's ~ 5% dead zone areas. We expect to
        // get axis magnitudes between -1 and -0.2, and +1 and 0.2.
        public const float MIN_STICK_MOVEMENT = 0.2f;

        // Size of the Microsoft.Xna.Framework joypad thumbstick.
        // Min: -32768 Max: 32767
        int frameNumberUseByPlayerInput;
        sbyte xAxis;
        sbyte yAxis;
        bool jump;
        bool attack1;
        bool attack2;
        bool attack3;

        bool jumpPressedThisFrame;
        int jumpReleasedThisFrame;
        bool attack1_PressedThisFrame;
        int attack1_ReleasedThisFrame;
        bool attack2_PressedThisFrame;
        int attack2_ReleasedThisFrame;
        bool attack3_PressedThisFrame;
        int attack3_ReleasedThisFrame;
        bool multipress_attack1_jump_PressedThisFrame;
        int multipress_attack1_jump_ReleasedThisFrame;

        // This holds true if the player has pressed one of the dash buttons.
        // THIS IS NO LONGER USED. I PUT SOME NEW DASH BUTTON CODE IN AND THEN IT BECAME OBSOLETE.
        // BUT I'LL LEAVE THE CODE IN JUST IN CASE WE NEED IT LATER. 2011-02-16
        bool dashCommandGiven;
        // This one is enabled if Barnabus has pressed a direction and done a dash.
        bool easyDashCommandGiven;
        // Used by Paladin. This one is set if the characters has pressed a back or frowards direction.
        bool backForwardCommandGiven;

        // Calcualted from the orignal stick input in the class constructor.
        float directionMagnitude;
        float directionPointing;


        #region Accessors & Mutators
        // Public accessors and mutators for the above private variables
        public sbyte XAxis
        {
            set { xAxis = value; }
            get { return xAxis; }
        }
        public sbyte YAxis
        {
            set { yAxis = value; }
            get { return yAxis; }
        }
        // This just a convenience function for me. I have to keep on
        // typing in sbyte's magnitude range on stack overflow.
        public float XAxisFloatValue
        {
            get {
                // Dividing by 127 maps an sbyte to about -1 to 1. For example, 64 gives 0.504, and
                // -128 gives -1.008, just past -1.
                float f = xAxis / 127f;
                return f;
            }
        }
        // This just a convenience function for me. I have to keep on
        // typing in sbyte's magnitude range on stack overflow.
        public float YAxisFloatValue
        {
            get
            {
                return yAxis / 127f;
            }
        }
        public bool Jump
        {
            set { jump = value; }
            get { return jump; }
        }
        public bool Attack1
        {
            set { attack1 = value; }
            get { return attack1; }
        }
        public bool Attack2
        {
            set { attack2 = value; }
            get { return attack2; }
        }
        public bool Attack3
        {
            set { attack3 = value; }
            get { return attack3; }
        }

        public int FrameNumber
        {
            set { frameNumberUseByPlayerInput = value; }
            get { return frameNumberUseByPlayerInput; }
        }

        public bool JumpPressedThisFrame
        {
            set { jumpPressedThisFrame = value; }
            get { return jumpPressedThisFrame; }
        }

        /// <summary>
        /// Released values hold a frame count, so any positive value means released this frame.
        /// </summary>
        public bool JumpReleasedThisFrame
        {
            get
            { 
                return (jumpReleasedThisFrame > 0);
            }
        }
        public int JumpReleasedNumberOfFramesHeld
        {
            set { jumpReleasedThisFrame = value; }
            get { return jumpReleasedThisFrame; }
        }
        
        public bool Attack1PressedThisFrame
        {
            set { attack1_PressedThisFrame = value; }
            get { return attack1_PressedThisFrame; }
        }

        public bool Attack1ReleasedThisFrame
        {
            get
            {
                return (attack1_ReleasedThisFrame > 0);
            }
        }
        public int Attack1ReleasedNumberOfFramesHeld
        {
            set { attack1_ReleasedThisFrame = value; }
            get { return attack1_ReleasedThisFrame; }
        }


        public bool Attack2PressedThisFrame
        {
            set { attack2_PressedThisFrame = value; }
            get { return attack2_PressedThisFrame; }
        }

        public bool Attack2ReleasedThisFrame
        {
            get
            {
                return (attack2_ReleasedThisFrame > 0);
            }
        }
        public int Attack2ReleasedNumberOfFramesHeld
        {
            set { attack2_ReleasedThisFrame = value; }
            get { return attack2_ReleasedThisFrame; }
        }

        public bool Attack3PressedThisFrame
        {
            set { attack3_PressedThisFrame = value; }
            get { return attack3_PressedThisFrame; }
        }

        public bool Attack3ReleasedThisFrame
        {
            get
            {
                return (attack3_ReleasedThisFrame > 0);
            }
        }

        public int Attack3ReleasedNumberOfFramesHeld
        {
            set { attack3_ReleasedThisFrame = value; }
            get { return attack3_ReleasedThisFrame; }
        }

        public bool MultiPress_Attack1_Jump_PressedThisFrame
        {
            set { multipress_attack1_jump_PressedThisFrame = value; }
            get { return multipress_attack1_jump_PressedThisFrame; }
        }

        public bool MultiPress_Attack1_Jump_ReleasedThisFrame
        {
            get
            {
                return (multipress_attack1_jump_ReleasedThisFrame > 0);
            }
        }
        public int MultiPress_Attack1_Jump_ReleasedNumberOfFramesHeld
        {
            set { multipress_attack1_jump_ReleasedThisFrame = value; }
            get { return multipress_attack1_jump_ReleasedThisFrame; }
        }

        public bool DashCommandGiven
        {
            set { dashCommandGiven = value; }
            get { return dashCommandGiven; }
        }

        public bool EasyDashCommandGiven
        {
            set { easyDashCommandGiven = value; }
            get { return easyDashCommandGiven; }
        }

        // The only chracater that needs this is Paladin.
        public bool BackForwardCommandGiven
        {
            set { backForwardCommandGiven = value; }
            get { return backForwardCommandGiven; }
        }

        public float DirectionMagnitude { get { return directionMagnitude; } }

        // This comparision is based on the intense level to which the stick is away from
        // its default central position. If this is less than essentially 0, then
        // we can say the stick is at rest.
        public bool IsStickRegisteringADirection { get { return directionMagnitude > float.Epsilon; } }

        // This returns the angle the stick is pointing in as radians on range -pi to pi.
        public float DirectionPointing { get { return directionPointing; } }
        #endregion

        

        public bool IsMagnitudeGreaterThan(float val)
        {
            return (directionMagnitude > val);
        }

        public bool IsMagnitudeLessThan(float val)
        {
            return (directionMagnitude < val);
        }

        /// <summary>
        /// When the Jhun Saint is firing his twin headed arrow, the two images will be
        /// of markedly different sizes if the controller is not pushed all the way
        /// in the chosen direction. This function returns true for values above the 
        /// ~90% magnitude detection zone.
        /// </summary>
        /// <returns></returns>
        public bool IsMagnitudePastSpecialMoveUpperBoundary()
        {
            // Magnitude is not clamped to 1. A full diagonal (127, 127) gives about 1.414, so
            // corner pushes always pass this test.
            return (directionMagnitude > 0.90f);
        }

        public bool IsMagnitudeBelowSpecialMoveLowerBoundary()
        {
            return (directionMagnitude < (0.7f));
        }

        public bool IsMagnitudeBelow_025()
        {
            return (directionMagnitude < 0.25f);
        }

        public bool IsMagnitudeBelow_05()
        {
            return (directionMagnitude < 0.5f);
        }

        public bool IsMagnitudeBelow_075()
        {
            return (directionMagnitude < 0.75f);
        }

        // function to help interpret whether the player is pushing the stick in
        // the direction he is twisting his BURNING FIST air dash attack.
        // This is used by BurningFistPlayer.cs
        public bool IsDirectionEqualTo(float direction, float tolDegrees)
        {
            // A resting stick never matches any direction, whatever the tolerance.
            if (!(IsStickRegisteringADirection))
            {
                return false;
            }

            bool answer = GeneralMathsHelpers.AreAnglesEqual(directionPointing, direction, tolDegrees);

            return answer;
        }

        // Called by GameScreen class. It is better to have this kept inside
        // here. Previously it was in global header - acutal a static function
        // but not a member of the class and I don't want to have to worry about
        // private variables, yet really it needs to be here. 2011-0416
        public static CharacterInput InitalisedCharacterInput()
        {
            // new already zeroes a struct. Clear also sets each field explicitly.
            CharacterInput input = new CharacterInput();
            input.Clear();
            return input;
        }

        public void Clear()
        {
            frameNumberUseByPlayerInput = 0;

            xAxis = 0;
            yAxis = 0;
            jump = false;
            attack1 = false;
            attack2 = false;
            attack3 = false;

            jumpPressedThisFrame = false;
            jumpReleasedThisFrame = 0;
            attack1_PressedThisFrame = false;
            attack1_ReleasedThisFrame = 0;
            attack2_PressedThisFrame = false;
            attack2_ReleasedThisFrame = 0;
            attack3_PressedThisFrame = false;
            attack3_ReleasedThisFrame = 0;
            multipress_attack1_jump_PressedThisFrame = false;
            multipress_attack1_jump_ReleasedThisFrame = 0;

            dashCommandGiven = false;
            easyDashCommandGiven = false;
            backForwardCommandGiven = false;

            directionMagnitude = 0f;
            directionPointing = 0f;
        }

        

        // Returns a range from -pi to pi.
        private float CalcAngle(float xx, float yy)
        {
            // Math.Atan2 returns angles in radians on range -pi to pi, which is what we
            // want. Need to supress North and face negative z in the perferences menu.
            float angle = (float)Math.Atan2((float)xx, -(float)yy);
            angle = GeneralMathsHelpers.WrapAngle(angle);
            return angle;
        }

        // This function returns false if its magnitude is too small - meaning the
        // player has in effect stopped the movement - the player has let go of the stick.
        // This little function is to determine where the character is supposed to
        // be facing.
        private bool GetDirectionStickIsPointing(out float stickDirection)
        {
            bool isMagEnough = false;

            float x = XAxisFloatValue;
            float y = YAxisFloatValue;

            // Depends on directionMagnitude already being computed for these axes. A resting stick
            // reports direction 0.
            if (IsStickRegisteringADirection)
            {
                float mag = CalcAngle(x, y);
                stickDirection = mag;
                isMagEnough = true;
            }
            else
            {
                stickDirection = 0f;
                isMagEnough = false;
            }

            return isMagEnough;
        }

        // Works out how far the stick is pushed away from its central position.
        private void CalculateDirectionMagnitude()
        {
            float x = XAxisFloatValue;
            float y = YAxisFloatValue;

            float mag2 = x * x + y * y;
            // Below float.Epsilon the magnitude is forced to exactly 0, which is what
            // IsStickRegisteringADirection tests against.
            if (mag2 > float.Epsilon)
            {
                directionMagnitude = (float)Math.Sqrt(mag2);
            }
            else
            {
                directionMagnitude = 0f;
            }
        }

        public void CalculateStickDirectionAndMagnitude()
        {
            // Magnitude must be computed first, because the direction step decides from it whether
            // the stick is at rest.
            CalculateDirectionMagnitude();
            GetDirectionStickIsPointing(out directionPointing);
        }
    }


}
