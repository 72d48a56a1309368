/*
 * Keeps the AI's shared picture of the level: a registry of AI players keyed by reference number,
 * short-lived records of human punches, and queries that mostly forward to GameWorld.World.
 * AddAISceneInfo_HumanAttack sets a flag and a circle around the punch for that side,
 * AIQuery.IsHumanAttacking tests positions against those circles, and UpdateOverbrain clears both
 * flags. A punch is therefore visible to AI queries only from when it is recorded until the next
 * UpdateOverbrain call, so the order of these calls within a frame decides what the AI sees.
 * CreateNewAIPlayer picks the AI class for a character name, with GenericAIPlayer as the fallback.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.CollisionPrimitives;
using EddsXNAPatternsV2.GarbageFree;

namespace SkinningSample.AI
{
    public static class AIWorld
    {

        /// <summary>
        /// Registry of AI players indexed by the reference number given to AddAIPlayer;
        /// RemoveWorldCharactersAIPlayer removes by the character's referenceNumber, so the two
        /// numbers must be the same for removal to find the entry.
        /// </summary>
        private static MappedLinkedList<AIPlayer> aiPlayers = new MappedLinkedList<AIPlayer>();

        /// <summary>
        /// Set when player one's punch is reported and cleared by UpdateOverbrain; while it is
        /// false the circle below is ignored, even though it still holds the last punch position.
        /// </summary>
        private static bool hasPlayerOneAttackedUsingPunch = false;
        private static CircleInfiniteY playerOneAttackRadius;

        /// <summary>
        /// Player two's counterpart of the flag and circle above, kept in step the same way.
        /// </summary>
        private static bool hasPlayerTwoAttackedUsingPunch = false;
        private static CircleInfiniteY playerTwoAttackRadius;

        /// <summary>
        /// Clears both punch flags, so every punch recorded before this call stops counting in
        /// IsHumanAttacking; punches reported after it stay visible until the next call.
        /// </summary>
        public static void UpdateOverbrain()
        {
            hasPlayerOneAttackedUsingPunch = false;
            hasPlayerTwoAttackedUsingPunch = false;
        }




        /// <summary>
        /// Add a new game character to the system
        /// </summary>
        /// <param name="player"></param>
        /// <param name="referenceNumber">
        /// This is the reference number for this character. Each character has their own internal reference number,
        /// but the NumberMapping object has its own list size, so it is best topass the character
        /// reference number to avoid casting (this is done for run time speed purposes)
        /// </param>
        public static void AddAIPlayer(AIPlayer player, int referenceNumber)
        {
            aiPlayers.AddItem(player, referenceNumber);
        }

        /// <summary>
        /// Use this when you go to the next level
        /// </summary>
        internal static void RemoveWorldCharactersAIPlayer(SkinningSample.GameWorld.WorldCharacter charactToRemove)
        {
            // Null characters and characters with no AI player return early, so this can be called
            // for every world character, human or AI, without a check at the call site.
            if (charactToRemove == null)
            {
                return;
            }

            AIPlayer aic = charactToRemove.GetAIPlayer();

            if (aic == null)
            {
                return;
            }

            // Removes by referenceNumber rather than by the AIPlayer object found above; that
            // object is only used to confirm the character has AI.
            aiPlayers.RemoveItem(charactToRemove.referenceNumber);
        }


        /// <summary>
        /// Only the attack point's X and Z are used, with a fixed radius of 1.0. A second punch
        /// from the same side before UpdateOverbrain moves the circle to the newer point, and any
        /// side other than PlayerOneSide or PlayerTwoSide is ignored.
        /// </summary>
        public static void AddAISceneInfo_HumanAttack(GlobalIdentifiers.PlayerSide side, Vector3 atackPoint)
        {
            if (side == GlobalIdentifiers.PlayerSide.PlayerOneSide)
            {
                hasPlayerOneAttackedUsingPunch = true;
                playerOneAttackRadius.Initialise(atackPoint.X, atackPoint.Z, 1.0f);
            }
            else
            {
                if (side == GlobalIdentifiers.PlayerSide.PlayerTwoSide)
                {
                    hasPlayerTwoAttackedUsingPunch = true;
                    playerTwoAttackRadius.Initialise(atackPoint.X, atackPoint.Z, 1.0f);
                }
            }
        }

        private static void GetLoiterPoint()
        {
        }

        /// <summary>
        /// Call this method to instantiat and AI player
        /// </summary>
        public static AIPlayer CreateNewAIPlayer(GlobalIdentifiers.CharacterNames name)
        {
            // Starts as null, but every case including default assigns a fresh instance, so the
            // result is never null. The new player is not added to aiPlayers here; AddAIPlayer
            // does that.
            AIPlayer player = null;

            // Several names share a class: Leroy and Geoffrey both get GenericAIPlayer, the two
            // Woman names get WomanAIPlayer, and both FireAndIce names get FireAndIceAIPlayer. Any
            // name not listed also falls back to GenericAIPlayer.
            switch (name)
            {
                case GlobalIdentifiers.CharacterNames.RobotMayor:
                    player = new RobotMayorAIPlayer();
                    break;

                case GlobalIdentifiers.CharacterNames.RobotLev1:
                    player = new RobotAIPlayer();
                    break;
                case GlobalIdentifiers.CharacterNames.Leroy:
                    player = new GenericAIPlayer();
                    break;
                case GlobalIdentifiers.CharacterNames.Geoffrey:
                    player = new GenericAIPlayer();
                    break;
                case GlobalIdentifiers.CharacterNames.Leroy_Kick:
                    player = new Thug1AIPlayer();
                    break;
                case GlobalIdentifiers.CharacterNames.Leroy_JumpJick:
                    player = new Thug2AIPlayer();
                    break;
                case GlobalIdentifiers.CharacterNames.Woman_Yolanda:
                    player = new WomanAIPlayer();
                    break;
                case GlobalIdentifiers.CharacterNames.Woman_Yelena:
                    player = new WomanAIPlayer();
                    break;
                case GlobalIdentifiers.CharacterNames.Barger:
                    player = new BargerAIPlayer();
                    break;
                case GlobalIdentifiers.CharacterNames.ScareD:
                    player = new ScareDAIPlayer();
                    break;
                case GlobalIdentifiers.CharacterNames.Thrower:
                    player = new ThrowerAIPlayer();
                    break;
                case GlobalIdentifiers.CharacterNames.Blocker:
                    player = new BlockerAIPlayer();
                    break;
                case GlobalIdentifiers.CharacterNames.FireAndIce_Fire:
                    player = new FireAndIceAIPlayer();
                    break;
                case GlobalIdentifiers.CharacterNames.FireAndIce_Ice:
                    player = new FireAndIceAIPlayer();
                    break;
                case GlobalIdentifiers.CharacterNames.Zombie:
                    player = new ZombieAIPlayer();
                    break;
                case GlobalIdentifiers.CharacterNames.RobotTinyRunner:
                    player = new RobotMicroAIPlayer();
                    break;
                case GlobalIdentifiers.CharacterNames.RobotSmallExploder:
                    player = new RobotMiniAIPlayer();
                    break;
                default:
                    player = new GenericAIPlayer();
                    break;
            }

            return player;
        }

        /// <summary>
        /// Queries the AI makes about human players. Most forward to GameWorld.World, while
        /// IsHumanAttacking reads the punch records kept by the outer class.
        /// </summary>
        public static class AIQuery
        {
            /// <summary>
            /// Index 0 maps to PlayerOne and any larger index to PlayerTwo; a negative index also
            /// maps to PlayerOne, because only a value above 0 switches.
            /// </summary>
            public static Vector3 GetHumanPlayerPosition(int zeroBasedIndex)
            {
                SkinningSample.GameWorld.PlayerNumber pn = SkinningSample.GameWorld.PlayerNumber.PlayerOne;

                if (zeroBasedIndex > 0)
                {
                    pn = SkinningSample.GameWorld.PlayerNumber.PlayerTwo;
                }

                return SkinningSample.GameWorld.World.GetHumanPlayerPosition(pn);
            }

            public static Vector3 GetHumanPlayerPosition(SkinningSample.GameWorld.PlayerNumber playerNumber)
            {
                return SkinningSample.GameWorld.World.GetHumanPlayerPosition(playerNumber);
            }

            public static bool GetHumanPlayerDirection(SkinningSample.GameWorld.PlayerNumber playerNumber, out float dir)
            {
                return SkinningSample.GameWorld.World.GetHumanPlayerDirection(playerNumber, out dir);
            }


            /// <summary>
            /// The AI is given a pointer to the human player, and the human player object
            /// could get collected in between this frame and the next. So we cannot do a simple
            /// assignment anymore, the AI should use this whenever they want positional info
            /// as it gurantees referential integrity
            /// </summary>
            public static bool TryToGetHumanPlayer(SkinningSample.GameWorld.PlayerNumber playerNumber, out CharacterController cc)
            {
                return SkinningSample.GameWorld.World.GetHumanPlayerCharacterController(playerNumber, out cc);
            }



            /// <summary>
            /// With both humans alive and playing, a random float compared against 0.5 chooses
            /// between them; with one, that one is used. With none it returns false and leaves
            /// human_pos untouched, which is why the parameter is ref rather than out.
            /// </summary>
            internal static bool TryToGetAnyHumanPlayerPosition(ref Vector3 human_pos)
            {
                bool isPOne = IsPlayerAliveAndPlaying(SkinningSample.GameWorld.PlayerNumber.PlayerOne);
                bool isPTwo = IsPlayerAliveAndPlaying(SkinningSample.GameWorld.PlayerNumber.PlayerTwo);

                if (isPOne && isPTwo)
                {
                    if (GenerateRandom.Float() >= 0.5f)
                    {
                        human_pos = SkinningSample.GameWorld.World.GetHumanPlayerPosition(SkinningSample.GameWorld.PlayerNumber.PlayerOne);
                        return true;
                    }
                    else
                    {
                        human_pos = SkinningSample.GameWorld.World.GetHumanPlayerPosition(SkinningSample.GameWorld.PlayerNumber.PlayerTwo);
                        return true;
                    }
                }

                if (isPOne)
                {
                    human_pos = SkinningSample.GameWorld.World.GetHumanPlayerPosition(SkinningSample.GameWorld.PlayerNumber.PlayerOne);
                    return true;
                }
                if (isPTwo)
                {
                    human_pos = SkinningSample.GameWorld.World.GetHumanPlayerPosition(SkinningSample.GameWorld.PlayerNumber.PlayerTwo);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Squared distances are compared, which gives the same order as true distances without
            /// a square root. Ties go to player two, because only a strictly smaller distance picks
            /// player one: from testPoint (0,0,0), P1 at (3,0,4) and P2 at (0,0,5) both give 25, so
            /// P2 is returned. A single live player is returned whatever the distance, and with
            /// none it returns false and leaves human_pos unchanged.
            /// </summary>
            internal static bool TryToGetClosestHumanPlayerPosition(Vector3 testPoint, ref Vector3 human_pos)
            {
                bool isPOne = IsPlayerAliveAndPlaying(SkinningSample.GameWorld.PlayerNumber.PlayerOne);
                bool isPTwo = IsPlayerAliveAndPlaying(SkinningSample.GameWorld.PlayerNumber.PlayerTwo);

                if (isPOne && isPTwo)
                {
                    Vector3  pOne = SkinningSample.GameWorld.World.GetHumanPlayerPosition(SkinningSample.GameWorld.PlayerNumber.PlayerOne);
                    Vector3 pTwo = SkinningSample.GameWorld.World.GetHumanPlayerPosition(SkinningSample.GameWorld.PlayerNumber.PlayerTwo);

                    float distSquaredOne;
                    
                    Vector3.DistanceSquared(ref testPoint, ref pOne, out distSquaredOne);

                    float distSquaredTwo;
                    Vector3.DistanceSquared(ref testPoint, ref pTwo, out distSquaredTwo);

                    if (distSquaredOne < distSquaredTwo)
                    {
                        human_pos = pOne;
                        return true;
                    }
                    else
                    {
                        human_pos = pTwo;
                        return true;
                    }
                }

                if (isPOne)
                {
                    human_pos = SkinningSample.GameWorld.World.GetHumanPlayerPosition(SkinningSample.GameWorld.PlayerNumber.PlayerOne);
                    return true;
                }
                if (isPTwo)
                {
                    human_pos = SkinningSample.GameWorld.World.GetHumanPlayerPosition(SkinningSample.GameWorld.PlayerNumber.PlayerTwo);
                    return true;
                }
                return false;
            }




            /// <summary>
            /// True when myPos falls inside either side's punch circle recorded since the last
            /// UpdateOverbrain. Each circle is tested only while its flag is set, since a circle
            /// keeps its old centre after the flag clears.
            /// </summary>
            public static bool IsHumanAttacking(Vector3 myPos)
            {
                if (hasPlayerOneAttackedUsingPunch)
                {
                    if (playerOneAttackRadius.Intersects(ref myPos))
                    {
                        return true;
                    }
                }

                if (hasPlayerTwoAttackedUsingPunch)
                {
                    if (playerTwoAttackRadius.Intersects(ref myPos))
                    {
                        return true;
                    }
                }

                return false;
            }





            /// <summary>
            /// Returns the constant 0.0 on every call.
            /// </summary>
            public static float GetLeftMostCharacterWalkwayPositionOnScreen()
            {
                return 0.0f;

            }


            /// <summary>
            /// Fixed points 10 units apart along X at Z = 5, both at Y = 0; GetRightDummyPoint
            /// gives the matching point at X = 10.
            /// </summary>
            public static Vector3 GetLeftDummyPoint()
            {
                return new Vector3(0.0f, 0.0f, 5.0f);

            }
            public static Vector3 GetRightDummyPoint()
            {
                return new Vector3(10.0f, 0.0f, 5.0f);

            }

            /// <summary>
            /// Both TryToGet methods above use this check, so a human counts only when GameWorld
            /// reports them alive and playing.
            /// </summary>
            public static bool IsPlayerAliveAndPlaying(SkinningSample.GameWorld.PlayerNumber playerNumber)
            {
                return SkinningSample.GameWorld.World.IsPlayerAliveAndPlaying(playerNumber);
            }





        }


    }
}
