namespace SkinningSample.AI
{
    using System;
    using Microsoft.Xna.Framework;
    using EddsXNAPatternsV2;
    using Microsoft.Xna.Framework.Graphics;

    public static class AIHelpers
    {
        public enum FTRelativeDirection
        {
            RightAndInfront = 0,  RightAndBehind = 1, LeftAndInfront = 2, LeftAndBehind = 3,
            Infront = 4, Behind = 5, Right = 6, Left = 7
        }

        //---------------------

        public const float Direction_Up = MathHelper.Pi;
        public const float Direction_Down = 0.0f;
        public const float Direction_Left = MathHelper.PiOver2 * 3.0f;
        public const float Direction_Right = MathHelper.PiOver2;





        public static bool IsPointWithinRange(Vector3 point1, Vector3 point2, float range)
        {
            float dist_sqr;
            Vector3.DistanceSquared(ref point1, ref point2, out dist_sqr);
            return dist_sqr <= range * range;
        }


        public static bool IsPointWithinRange(ref Vector3 point1, ref Vector3 point2, float range)
        {
            float dist_sqr;
            Vector3.DistanceSquared(ref point1, ref point2, out dist_sqr);
            return dist_sqr <= range * range;
        }







        public static float CalculateTurnAmount()
        {
            float outwith_a_PlusOrMinus1_limit = 0.0f;

            return outwith_a_PlusOrMinus1_limit;
        }

        public static float CalculateAngleToPlusOrMinusPi(float fromAngle, float toAngle)
        {
            float outwith_a_PlusOrMinus1_limit = GeneralMathsHelpers.WrapAngle(toAngle - fromAngle);

            // Shifts the wrapped difference into -pi..pi. For example, going from 0.1 to 6.2 gives
            // about 6.1, and that becomes about -0.18.
            if (outwith_a_PlusOrMinus1_limit > Direction_Up)
            {
                outwith_a_PlusOrMinus1_limit -= MathHelper.TwoPi;
            }
            return outwith_a_PlusOrMinus1_limit;
        }




        public static float CalculateAngle(Vector3 pointFrom, Vector3 pointTo)
        {
            float dx = pointTo.X - pointFrom.X;
            float dz = pointTo.Z - pointFrom.Z;

            // Atan2(dx, dz) measures angle from +Z toward +X, so a point straight along +Z gives 0
            // and one along +X gives pi/2.
            float modAngle = (float)Math.Atan2(dx, dz);
            modAngle = GeneralMathsHelpers.WrapAngle(modAngle);
            return modAngle;
        }


        public static float CalculateAngle(ref Vector3 pointFrom, ref Vector3 pointTo)
        {
            float dx = pointTo.X - pointFrom.X;
            float dz = pointTo.Z - pointFrom.Z;

            return GeneralMathsHelpers.WrapAngle((float)Math.Atan2(dx, dz));
        }





        /// <summary>
        /// Calculates the angle from a point to a point. The returned angle is the facing rotation in Y.
        /// At 0.0f degrees, the point we are returning the angle for is directly infront of our point.
        /// Positive values are to the right, negative values are to the left.
        /// </summary>
        public static bool CalculateAngle(Vector3 pointFrom, Vector3 pointTo, ref float direction_angle)
        {
            float ourDirectionX = pointTo.X - pointFrom.X;
            float ourDirectionZ = pointTo.Z - pointFrom.Z;

            // Points closer than 0.2 units give no angle, since the direction is too short to
            // trust, and direction_angle is left unchanged.
            if (ourDirectionX * ourDirectionX + ourDirectionZ * ourDirectionZ < 0.2f * 0.2f)
            {
                return false;
            }

            direction_angle = GeneralMathsHelpers.WrapAngle((float)Math.Atan2(ourDirectionX, ourDirectionZ));

            return true;
        }


        /// <summary>
        /// Calculates the angle from a point to a point. The returned angle is the facing rotation in Y.
        /// At 0.0f degrees, the point we are returning the angle for is directly infront of our point.
        /// Positive values are to the right, negative values are to the left.
        /// </summary>
        public static bool CalculateAngle(Vector3 pointFrom, Vector3 pointTo, float distanceTolerance, ref float direction_angle)
        {
            float ourDirectionX = pointTo.X - pointFrom.X;
            float ourDirectionZ = pointTo.Z - pointFrom.Z;

            if (ourDirectionX * ourDirectionX + ourDirectionZ * ourDirectionZ < distanceTolerance * distanceTolerance)
            {
                return false;
            }

            direction_angle = GeneralMathsHelpers.WrapAngle((float)Math.Atan2(ourDirectionX, ourDirectionZ));

            return true;
        }


        /// <summary>
        /// Calculates the angle from a point to a point. The returned angle is the facing rotation in Y.
        /// At 0.0f degrees, the point we are returning the angle for is directly infront of our point.
        /// Positive values are to the right, negative values are to the left.
        /// </summary>
        public static float CalculateAngle(Vector3 direction)
        {
            float ourDirectionX = direction.X;
            float ourDirectionZ = direction.Z;

            return GeneralMathsHelpers.WrapAngle((float)Math.Atan2(ourDirectionX, ourDirectionZ));
        }






        public static Vector3 CalculateDirectionVector(float angle)
        {
            Matrix result;
            Matrix.CreateRotationY(angle, out result);
            // Backward of a Y rotation by angle is (sin, 0, cos), the same convention as
            // CalculateAngle. Angle 0 gives +Z.
            return result.Backward;
        }



        public static AIHelperRotationalDirection ClosestRotationalDirection(float directionWeAreFacing, float directionToThisAngle)
        {
            float maxOrMin = CalculateAngleToPlusOrMinusPi(directionWeAreFacing, directionToThisAngle);
            // A dead zone of 0.01 radians counts near-equal headings as Neither. A negative
            // difference means turn Right.
            if (maxOrMin < -0.01f)
                return AIHelperRotationalDirection.Right;
            if (maxOrMin > 0.01f)
                return AIHelperRotationalDirection.Left;

            return AIHelperRotationalDirection.Neither;
        }

        public static AIHelperRotationalDirection ClosestRotationalDirection(float directionWeAreFacing, float directionToThisAngle, float angleTolerance)
        {
            angleTolerance = Math.Abs(angleTolerance);


            float maxOrMin = CalculateAngleToPlusOrMinusPi(directionWeAreFacing, directionToThisAngle);
            if (maxOrMin < -angleTolerance)
                return AIHelperRotationalDirection.Right;
            if (maxOrMin > angleTolerance)
                return AIHelperRotationalDirection.Left;

            return AIHelperRotationalDirection.Neither;

        }




        public static AIHelperRotationalDirection FightingTactic_ClosestRotationalDirection(Vector3 ourPos, float directionWeAreFacing, float directionToThisAngle, float angleTolerance, float distanceAway)
        {
            angleTolerance = Math.Abs(angleTolerance);

            AIHelperRotationalDirection FTCorrectTurn = AIHelperRotationalDirection.Neither;

            Vector3 pointAroundTarget = AIHelpers.CalculatePointAroundPoint(ourPos, directionToThisAngle, distanceAway);
            // If the circle of radius distanceAway around ourPos crosses a play-area edge line,
            // the edge-derived direction overrides the plain shortest turn. This routes the circle
            // away from the boundary.
            AIHelpers.FightingTactic_DirectionToRotate(ourPos, directionToThisAngle, distanceAway, out FTCorrectTurn);



            float maxOrMin = CalculateAngleToPlusOrMinusPi(directionWeAreFacing, directionToThisAngle);
            if (maxOrMin < -angleTolerance)
            {
                if (AIHelperRotationalDirection.Neither != FTCorrectTurn)
                    return FTCorrectTurn;

                return AIHelperRotationalDirection.Right;
            }
            if (maxOrMin > angleTolerance)
            {
                if (AIHelperRotationalDirection.Neither != FTCorrectTurn)
                    return FTCorrectTurn;

                return AIHelperRotationalDirection.Left;
            }

            return AIHelperRotationalDirection.Neither;

        }



        public static bool FightingTactic_DirectionToRotate(Vector3 pos, float ang_to, float distance, out AIHelperRotationalDirection mustGoThisDirection)
        {
            float sinAng = (float)Math.Sin((float)ang_to);
            float secondAng;
            if (AIHelpers.CircleLineCollision(ref pos, distance, out secondAng))
            {
                //we need to work out which direction our line is, and which way we are coming from a direction to point, to point.


                if (pos.Z < 2.0f) //(Camera Z is 2.0f)
                {
                    if (sinAng < 0)
                    {
                        mustGoThisDirection = AIHelperRotationalDirection.Right;
                    }
                    else
                    {
                        mustGoThisDirection = AIHelperRotationalDirection.Left;
                    }
                }
                else
                {
                    if (sinAng > 0)
                    {
                        mustGoThisDirection = AIHelperRotationalDirection.Right;
                    }
                    else
                    {
                        mustGoThisDirection = AIHelperRotationalDirection.Left;
                    }
                }

                return true;


            }


            mustGoThisDirection = AIHelperRotationalDirection.Neither;
            return false;
        }



        public static AIHelperRotationalDirection SwapDirection(AIHelperRotationalDirection rotDir)
        {
            if (rotDir == AIHelperRotationalDirection.Left)
                return AIHelperRotationalDirection.Right;
            else if (rotDir == AIHelperRotationalDirection.Right)
                return AIHelperRotationalDirection.Left;

            return AIHelperRotationalDirection.Neither;
        }





        public static bool CircleLineCollision(ref Vector3 centre, float radius, out float half_distance_between_collision_points)
        {
            // The edge lines are taken as Z = 0 and Z = 4. Only the nearer one is tested.
            float distFromLineAbs = Math.Abs(centre.Z);
            float distFromSecondLineAbs = Math.Abs(4.0f - centre.Z);
            float distFromLineToBlast = distFromLineAbs < distFromSecondLineAbs ? distFromLineAbs : distFromSecondLineAbs;
            // For example, with centre Z 0.5 and radius 2, the nearest line is at 0.5 and the half
            // chord is sqrt(4 - 0.25), about 1.94. The 0.001 margin treats a grazing touch as no
            // hit.
            if (radius > distFromLineToBlast + 0.001f)
            {
                //then the distance from one side of the circle, to another needs to be calculated

                float half =
                    (float)Math.Sqrt(radius * radius - distFromLineToBlast * distFromLineToBlast);

                half_distance_between_collision_points = half;

                return true;
            }
            else
            {
                half_distance_between_collision_points = 0.0f;
                return false;
            }
        }





        /// <summary>
        /// calculates a position around a point, at an angle and distance
        /// </summary>
        /// <param name="centrePoint"></param>
        /// <param name="angleY"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        public static Vector3 CalculatePointAroundPoint(Vector3 centrePoint, float angleY, float distance)
        {

            // The point is placed at (sin, cos) times the distance, matching CalculateAngle. Y is
            // always forced to 0.
            float x = centrePoint.X + (float)(Math.Sin(angleY) * distance);
            float z = centrePoint.Z + (float)(Math.Cos(angleY) * distance);

            return new Vector3(x, 0.0f, z);
        }


        public static void CalculatePointAroundPoint(ref Vector3 centrePoint, float angleY, float distance, out Vector3 newPoint)
        {

            float x = centrePoint.X + (float)(Math.Sin(angleY) * distance);
            float z = centrePoint.Z + (float)(Math.Cos(angleY) * distance);


            newPoint = new Vector3(x, 0.0f, z);
        }






        /// <summary>
        /// Calculates a potential position around our enemy, at a specific distance away. Finds a vector through the two points
        /// (our position and the enemies position), and then calculates a position around our enemy by the angle of that vector + angleRelativeToTheDirectionToEnemy.
        /// Restricts that position to the play area (Z depth wise), and returns that point.
        /// </summary>
        public static Vector3 FightingTactic_CalculatePointAroundPoint(Vector3 ourPos, Vector3 enemyPos, float angleRelativeToTheDirectionToEnemy, float distanceAroundEnemy)
        {
            //------------------
            Vector3 posAroundEnemy;

            float angleTowardsEnemy = AIHelpers.CalculateAngle(ref ourPos, ref enemyPos);
            // Adding pi turns the us-to-enemy angle around to face back toward us. Offset 0
            // therefore places the point on our side of the enemy.
            angleTowardsEnemy = GeneralMathsHelpers.WrapAngle(angleTowardsEnemy + angleRelativeToTheDirectionToEnemy + AIHelpers.Direction_Up);
            AIHelpers.CalculatePointAroundPoint(ref enemyPos, angleTowardsEnemy, distanceAroundEnemy, out posAroundEnemy);
            GameWorld.World.BG.RestrictPointToPlayAreaZDepth(ref posAroundEnemy);

            return posAroundEnemy;
        }


        /// <summary>
        /// calculates a position around a point, at an angle and distance
        /// </summary>
        /// <param name="centrePoint"></param>
        /// <param name="angleY"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        public static Vector3 FightingTactic_CalculatePointAroundPoint(Vector3 centrePoint, float angleY, float distance)
        {

            Vector3 newPoint = new Vector3();
            newPoint.X = centrePoint.X + (float)(Math.Sin(angleY) * distance);
            newPoint.Z = centrePoint.Z + (float)(Math.Cos(angleY) * distance);

            GameWorld.World.BG.RestrictPointToPlayAreaZDepth(ref newPoint);

            return newPoint;
        }

        /// <summary>
        /// Calculates a point with an angleY and distance, and returns false if we needed to adjust the point.
        /// </summary>
        public static bool FightingTactic_CalculatePointAroundPoint(Vector3 centrePoint, float angleY, float distance, out Vector3 point_around)
        {
            Vector3 newPoint = new Vector3();
            newPoint.X = centrePoint.X + (float)(Math.Sin(angleY) * distance);
            newPoint.Z = centrePoint.Z + (float)(Math.Cos(angleY) * distance);

            if (GameWorld.World.BG.PointNeedsToBeRestrictedToPlayAreaZDepth(ref newPoint))
            {
                GameWorld.World.BG.RestrictPointToPlayAreaZDepth(ref newPoint);
                point_around = newPoint;
                return false;
            }



            point_around = newPoint;
            return true;
        }


        public static void DebugTest_CalculatePointAroundPoint(float dst)
        {
            Vector3 centrePoint = new Vector3();

            Vector3 around;
            for (float ang = -20.0f; ang < 20.0f; ang += 2.1f)
            {
                float ang2 = GeneralMathsHelpers.WrapAngle(ang);
                CalculatePointAroundPoint(ref centrePoint, ang, dst, out around);

                float aroundAng = CalculateAngle(centrePoint, around);
            }
        }


        static void DebugTest_TooCloseForTest(Vector3 pointFrom, Vector3 pointTo)
        {
            float dist = Vector3.Distance(pointFrom, pointTo);
        }








        /// <summary>
        /// Tests if the point lies within the disc, as defined by the inner and outer radius, with the disc centre as the arguments given.
        /// </summary>
        public static bool IsPointWithinDisc(Vector3 pos, float innerRadius, float outerRadius)
        {
            // Bounds are inclusive. An inner radius of 0 accepts the centre itself.
            float distanceBetween_FromCentreToP_Squared = pos.LengthSquared();

            return distanceBetween_FromCentreToP_Squared >= innerRadius * innerRadius
                && distanceBetween_FromCentreToP_Squared <= outerRadius * outerRadius;
        }


        /// <summary>
        /// Tests if the point lies within the disc, as defined by the inner and outer radius, with the disc centre as the argument given.
        /// </summary>
        public static bool IsPointWithinDisc(ref Vector3 discCentre, ref Vector3 point, float innerRadius, float outerRadius)
        {
            return IsPointWithinDisc(point - discCentre, innerRadius, outerRadius);
        }


        /// <summary>
        /// Tests if the point lies within the disc, as defined by the inner and outer radius, with the disc centre as the argument given.
        /// </summary>
        public static bool IsPointWithinDisc(Vector3 discCentre, Vector3 point, float innerRadius, float outerRadius)
        {
            return IsPointWithinDisc(point - discCentre, innerRadius, outerRadius);
        }




        /// <summary>
        /// Tests if the direction we are facing is within the angle provided. All angles are measured around the Y axis.
        /// The outside range doesn't have to exactly equal 180 or 360 degrees (that would mean - any direction).
        /// </summary>
        /// <returns></returns>
        public static bool IsDirectionWithinRange(float ourHeading, float newHeading, float plusAndMinusAngleRange)
        {
            float outwith_a_PlusOrMinus1_limit = AIHelpers.CalculateAngleToPlusOrMinusPi(ourHeading, newHeading);

            float absOutwith1 = Math.Abs(outwith_a_PlusOrMinus1_limit);
            float absRange = Math.Abs(plusAndMinusAngleRange);

            // The magnitude of the range is used, so a negative range behaves like a positive one.
            // A range of pi or more accepts any heading.
            return absOutwith1 <= absRange;
        }
    }
}
