/*  HitResponses.cs
 *  Burning Fist
 *  
 *  Holds constants for use in hit responses.
 *  This allows all the hit responses to be controlled in one place. 
 *   
 *  Also holds the gravity acceleration for use with the resulting jumps
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkinningSample.GameWorld;

namespace SkinningSample.Collision
{
    public static class HitResponses
    {
        /// <summary>
        /// Fixed acceleration value returned by a property, so every caller reads the same
        /// constant.
        /// </summary>
        public static float GravityAcceleration
        {
            get { return 0.01f; }
        }

        /// <summary>
        /// Returns the helper's vector for elevation 155 directly, without the Normalize step that
        /// the Vector3 overload of GetHitResponseVectorAndSpeed applies.
        /// </summary>
        public static Vector3 HitVector_Light()
        {
            Vector3 hit_dir_light = MiscHelpers.HitForwardElevationHelper(155);

            return hit_dir_light;
        }

        /// <summary>
        /// Maps each hit description to an elevation value for
        /// MiscHelpers.HitForwardElevationHelper and a launch speed. Uppercut and JumpKick share 65
        /// and 11.0. Any description not listed gets 75 and 10.0.
        /// </summary>
        public static void GetHitResponseVectorAndSpeed(HitResponseDescription hitResponseDesc, out int angle, out float speed)
        {
            HitResponseDescription desc = hitResponseDesc;

            switch (desc)
            {
                case HitResponseDescription.Light:
                    angle = 65;
                    speed = 9.0f;
                    break;
                case HitResponseDescription.Uppercut:
                case HitResponseDescription.JumpKick:
                    angle = 65;
                    speed = 11.0f;
                    break;
                case HitResponseDescription.Headbutt :
                    angle = 40;
                    speed = 10.0f;
                    break;
                case HitResponseDescription.OmniMedium:
                    angle = 65;
                    speed = 12.5f;
                    break;
                case HitResponseDescription.AirbornHitForwards:
                    angle = 130;
                    speed = 9.5f;
                    break;
                default :
                    angle = 75;
                    speed = 10.0f;
                    break;
            }
        }

        /// <summary>
        /// Caps the vector's length while keeping its direction; the input is read only and is not
        /// modified. maxSpeedSq is a squared length, so it is compared against LengthSquared and no
        /// square root is needed on the common path.
        /// </summary>
        public static Vector3 RestrictVelocityVector(ref Vector3 inputVel)
        {
            float maxSpeedSq = 0.050726306f;

            float magSq = inputVel.LengthSquared();

            // A zero vector has magSq 0, which is not above the cap, so it is returned as is and
            // the division below never sees zero.
            if (magSq > maxSpeedSq)
            {
                // scales the vector down when its squared magnitude is over the maximum
                return inputVel * (float)Math.Sqrt(maxSpeedSq / magSq);
            }
            else
            {
                return inputVel;
            }
        }



        /// <summary>
        /// Builds on the int overload: takes its angle, turns it into a direction with the
        /// elevation helper, and normalises it. The speed is passed through unchanged, so callers
        /// scale the unit direction by speed themselves.
        /// </summary>
        public static void GetHitResponseVectorAndSpeed(HitResponseDescription hitResponseDesc, out Vector3 dir, out float speed)
        {
            Vector3 resVelocity;

            int angle;

            GetHitResponseVectorAndSpeed(hitResponseDesc, out angle, out speed);

            resVelocity = MiscHelpers.HitForwardElevationHelper(angle);

            resVelocity.Normalize();
            dir = resVelocity;
        }

        /// <summary>
        /// Looks up damage per description. Hard, JumpKick, BKick and BJumpKick all deal 120, and
        /// any description not listed deals 0.
        /// </summary>
        public static int GetHitDamageAmount(HitDamageDescription hitDamageDesc)
        {
            int damage = 0;

            HitDamageDescription desc = hitDamageDesc;

            switch (desc)
            {
                case HitDamageDescription.VLight:
                    damage = 50;
                    break;
                case HitDamageDescription.Light:
                    damage = 80;
                    break;
                case HitDamageDescription.Medium:
                    damage = 100;
                    break;
                case HitDamageDescription.Hard:
                case HitDamageDescription.JumpKick:
                case HitDamageDescription.BKick:
                case HitDamageDescription.BJumpKick:
                    damage = 120;
                    break;
                case HitDamageDescription.VHard:
                    damage = 200;
                    break;
                default :
                    break;
            }

            return damage;
        }

    }
}
