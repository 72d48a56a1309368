/*
 * Fifteen internal character profile entries, numbered 0 to 14 in declaration order.
 */
namespace SkinningSample.FrontEnd
{
    enum CharacterProfileNumber
    {
        Ian,
        Mayor,
        Dregs,
        Drapes,
        Weaks,
        Goose,
        Chuck,
        Yelena,
        Yolanda,
        ScareD,
        Rush,
        Robots,
        ZombieGary,
        FireAndIce,
        Zak
    }
}
