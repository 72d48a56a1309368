/*
 * Sixteen internal screen names; NoScreenSetYet is 0 and BuySplashScreen, the last, is 15, so
 * inserting a member shifts every later value.
 */
namespace SkinningSample.FrontEnd
{
    enum ScreenNames
    {
        NoScreenSetYet,
        InitialLoadStartScreen,
        TitleScreen,
        MenuScreen,
        OptionsScreen,
        PlayLevelScreen,
        PlayLevelOptionsScreen,
        EndCreditsScreen,
        HowToPlayScreen,
        ConfirmScreen,
        IntroScreen,
        ConfirmExitToMainMenuScreen,
        CharacterProfileScreen,
        EndingStoryScreen,
        PrimingScreen1,
        BuySplashScreen
    }
}
