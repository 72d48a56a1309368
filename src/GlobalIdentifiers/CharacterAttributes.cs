/*
 * Maps character IDs and names to a player side, a display string and gameplay tuning.
 * CharacterIDHelpers turns an ID into a side and a name into display text. CharacterAttributes.Get
 * sends a name to a settings method that fills three out values: AI difficulty, energy level and
 * attack multiplier. Every settings method here sets difficulty and multiplier to 1.0, so
 * characters differ only in energy, which ranges from 10 to 5000.
 */
using EddsXNAPatternsV2;

namespace SkinningSample.GlobalIdentifiers
{
    public static class CharacterIDHelpers
    {
        /// <summary>
        /// Only ID 1 maps to player one. Every other value, including 0 and negative IDs, maps to
        /// player two.
        /// </summary>
        public static PlayerSide GetPlayersSideFromID(int id)
        {
            if (1 == id) return PlayerSide.PlayerOneSide;

            //everyone else is player 2!

            return PlayerSide.PlayerTwoSide;
        }

        /// <summary>
        /// Display text need not match the enum name, and FireAndIce_Fire and FireAndIce_Ice share
        /// one string. Names without a case return a single space, not an empty string or null.
        /// </summary>
        public static string GetNameStringFrom(CharacterNames name)
        {
            switch (name)
            {
                case CharacterNames.Ian: return "Ian"; 
                case CharacterNames.Leroy: return "Dregs";
                case CharacterNames.Geoffrey: return "Geoffrey";
                case CharacterNames.Leroy_Kick: return "Drapes";
                case CharacterNames.Leroy_JumpJick: return "WeakS";
                case CharacterNames.RobotLev1: return "R2000";
                case CharacterNames.Woman_Yelena: return "Yelena";
                case CharacterNames.Woman_Yolanda: return "Yolanda";
                case CharacterNames.Barger: return "Rush";
                case CharacterNames.FireAndIce_Fire: return "Experiment 13";
                case CharacterNames.FireAndIce_Ice: return "Experiment 13";
                case CharacterNames.RobotMayor: return "Mayor";
                case CharacterNames.RobotSmallExploder: return "R100";
                case CharacterNames.RobotTinyRunner: return "R50";
                case CharacterNames.ScareD: return "Scare.D";
                case CharacterNames.Thrower: return "Chuck";
                case CharacterNames.Blocker: return "Goose";
                case CharacterNames.Zombie: return "Gary";
                default: return " ";
            }
        }
    }



    public static class CharacterAttributes
    {
        /// <summary>
        /// Every branch ends in a settings method, so all three out values are always assigned, as
        /// C# requires. Names without a case fall back to the Leroy settings (energy 300); Ian is
        /// one such name. FireAndIce_Fire and FireAndIce_Ice fall through to the same method.
        /// </summary>
        public static void Get(CharacterNames name, out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            switch (name)
            {
                case CharacterNames.Leroy: GetLeroySettings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                //geoffrey is the same as leroy....
                case CharacterNames.Geoffrey: GetLeroySettings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                case CharacterNames.Leroy_Kick: GetLeroy_Kick_Settings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                case CharacterNames.Leroy_JumpJick: GetLeroy_JumpKick_Settings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                case CharacterNames.RobotLev1: GetRobotLevel1Settings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                case CharacterNames.RobotMayor: GetRobotMayorSettings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                case CharacterNames.RobotSmallExploder: GetRobotSmallExploderSettings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                case CharacterNames.RobotTinyRunner: GetRobotTinyRunnerSettings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                case CharacterNames.Woman_Yelena: GetWomanYelenaSettings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                case CharacterNames.Woman_Yolanda: GetWomanYolandaSettings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                case CharacterNames.Barger: GetBargerSettings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                case CharacterNames.ScareD: GetScareDSettings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                case CharacterNames.Blocker: GetBlockerSettings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                case CharacterNames.Thrower: GetThrowerSettings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                case CharacterNames.Zombie: GetZombieSettings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                case CharacterNames.FireAndIce_Fire:
                case CharacterNames.FireAndIce_Ice: GetFireAndIceSettings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                default: GetLeroySettings(out ai_difficulty, out energy_lev, out attack_strength_multiplier); break;
                
                
            }
        }

        /// <summary>
        /// Baseline values, used by Leroy, Geoffrey and the default branch of Get. At 300, this is
        /// the lowest energy apart from the two small robots.
        /// </summary>
        static void GetLeroySettings(out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            ai_difficulty = 1.0f;
            energy_lev = 300;
            attack_strength_multiplier = 1.0f;
        }

        /// <summary>
        /// Same as the baseline except for energy: 400 instead of 300.
        /// </summary>
        static void GetLeroy_Kick_Settings(out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            ai_difficulty = 1.0f;
            energy_lev = 400;
            attack_strength_multiplier = 1.0f;
        }

        /// <summary>
        /// Same as the baseline except for energy: 450, the value most other fighters share.
        /// </summary>
        static void GetLeroy_JumpKick_Settings(out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            ai_difficulty = 1.0f;
            energy_lev = 450;
            attack_strength_multiplier = 1.0f;
        }
        
        /// <summary>
        /// Energy 3000, ten times the baseline. Zombie and FireAndIce use the same value.
        /// </summary>
        static void GetRobotLevel1Settings(out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            ai_difficulty = 1.0f;
            energy_lev = 3000;
            attack_strength_multiplier = 1.0f;
        }

        /// <summary>
        /// Energy 5000, the highest value in this table.
        /// </summary>
        static void GetRobotMayorSettings(out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            ai_difficulty = 1.0f;
            energy_lev = 5000;
            attack_strength_multiplier = 1.0f;
        }

        /// <summary>
        /// Energy 10, the lowest in the table. This matches RobotSmallExploder exactly.
        /// </summary>
        static void GetRobotTinyRunnerSettings(out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            ai_difficulty = 1.0f;
            energy_lev = 10;
            attack_strength_multiplier = 1.0f;
        }

        /// <summary>
        /// Energy 10, the same as RobotTinyRunner, so these two characters get identical settings.
        /// </summary>
        static void GetRobotSmallExploderSettings(out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            ai_difficulty = 1.0f;
            energy_lev = 10;
            attack_strength_multiplier = 1.0f;
        }

        /// <summary>
        /// Energy 450, which Yolanda, Barger, ScareD, Blocker, Thrower and Leroy_JumpJick also use.
        /// </summary>
        static void GetWomanYelenaSettings(out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            ai_difficulty = 1.0f;
            energy_lev = 450;
            attack_strength_multiplier = 1.0f;
        }

        static void GetWomanYolandaSettings(out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            ai_difficulty = 1.0f;
            energy_lev = 450;
            attack_strength_multiplier = 1.0f;
        }
        static void GetBargerSettings(out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            ai_difficulty = 1.0f;
            energy_lev = 450;
            attack_strength_multiplier = 1.0f;
        }

        static void GetScareDSettings(out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            ai_difficulty = 1.0f;
            energy_lev = 450;
            attack_strength_multiplier = 1.0f;
        }

        static void GetBlockerSettings(out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            ai_difficulty = 1.0f;
            energy_lev = 450;
            attack_strength_multiplier = 1.0f;
        }

        static void GetThrowerSettings(out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            ai_difficulty = 1.0f;
            energy_lev = 450;
            attack_strength_multiplier = 1.0f;
        }

        /// <summary>
        /// Energy 3000, matching RobotLev1 and the FireAndIce pair.
        /// </summary>
        static void GetZombieSettings(out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            ai_difficulty = 1.0f;
            energy_lev = 3000;
            attack_strength_multiplier = 1.0f;
        }
        /// <summary>
        /// One method serves both the Fire and Ice variants, so the two always get identical
        /// settings.
        /// </summary>
        static void GetFireAndIceSettings(out float ai_difficulty, out int energy_lev, out float attack_strength_multiplier)
        {
            ai_difficulty = 1.0f;
            energy_lev = 3000;
            attack_strength_multiplier = 1.0f;
        }


    }
}
