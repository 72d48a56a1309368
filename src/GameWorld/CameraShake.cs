/*
 * Six camera shake kinds, from Walker_Walk at 0 to ZombieGroundRumble at 5.
 */
namespace SkinningSample.GameWorld
{
    public enum CameraShake
    {

        Walker_Walk,
        Walker_Run,
        Walker_Jump,
        SpecialPowerMove,
        GroundPunch,
        ZombieGroundRumble
    }
}
