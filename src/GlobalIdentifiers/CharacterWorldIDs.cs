/*
 * Character world IDs: AutoGenerate is explicitly -1, so NotSet takes 0 and each later member
 * counts up by one from there.
 */
namespace SkinningSample.GlobalIdentifiers
{
    public enum CharacterWorldIDs
    {
        AutoGenerate = -1,
        NotSet,
        PlayerOneSide,
        PlayerTwoSide,

        Lv1_Boss,
        Lv2_Boss_Zombie,
        Lv4_Boss_Mayor,

        FireAndIce_Fire,
        FireAndIce_Ice,

        /// <summary>
        /// Assailant IDs run from 8 for Lv1_Assailant_01 to 26 for Lv1_Assailant_19, after the
        /// elemental IDs at 6 and 7.
        /// </summary>
        Lv1_Assailant_01,
        Lv1_Assailant_02,
        Lv1_Assailant_03,
        Lv1_Assailant_04,
        Lv1_Assailant_05,
        Lv1_Assailant_06,
        Lv1_Assailant_07,
        Lv1_Assailant_08,
        Lv1_Assailant_09,
        Lv1_Assailant_10,
        Lv1_Assailant_11,
        Lv1_Assailant_12,
        Lv1_Assailant_13,
        Lv1_Assailant_14,
        Lv1_Assailant_15,
        Lv1_Assailant_16,
        Lv1_Assailant_17,
        Lv1_Assailant_18,
        Lv1_Assailant_19
    }
}
