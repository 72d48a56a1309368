/*
 * Tests for the front-end screens, run on the shared game through pad One. Each test starts from a
 * known screen by way of the harness (GoToMainMenu or BackToTitle) and moves on with Tap, which is
 * a press plus settling frames. It then checks the current screen, private fields read through
 * Field, or pixels of the title drawn into a 1280x720 render target. All tests share one running
 * game, so each one counts menu moves from the first item and ends back on the title or the menu.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SkinningSample.FrontEnd;
using SkinningSample.GameWorld;
using Xunit;
using static SkinningSample.Tests.GameHarness;

namespace SkinningSample.Tests
{
    // The front-end screens, through the running game with pad One.
    [Collection("Game")]
    public class FrontEndJobTests
    {
        /// <summary>
        /// One harness instance is shared by every test in the "Game" collection, so screen state
        /// and cursor positions carry over from test to test.
        /// </summary>
        readonly GameHarness game;

        public FrontEndJobTests(GameHarness game)
        {
            this.game = game;
        }

        [Fact]
        public void IntroVideosPlayInTurnAndAcceptCancelOrTheEndReturnToTheTitle()
        {
            IntroScreen intro = (IntroScreen)ScreenManager.GetScreen(ScreenNames.IntroScreen);
            Video[] both = { (Video)Field(intro, "video_StroryIntro"), (Video)Field(intro, "video_GameLevels") };
            // Starts as null, so the NotSame check on the first visit always passes.
            Video last = null;
            // There are three visits: one leaves with A, one with B, and one waits for the video
            // to end. Each visit must show the other video than the one before.
            foreach (Buttons? leave in new Buttons?[] { Buttons.A, Buttons.B, null })
            {
                // If the intro does not come up on the first idle visit, it comes up on the
                // second.
                IdleOnTheTitleUntil(ScreenNames.IntroScreen);
                Video playing = (Video)Field(intro, "currentVideo");
                Assert.Contains(playing, both);
                Assert.NotSame(last, playing); // the other video than on the last visit
                Assert.Equal(MediaStatePlaying, ((VideoPlayer)Field(intro, "player")).State);
                last = playing;
                if (leave.HasValue)
                {
                    // With a press the title is expected back within 60 frames. With no press the
                    // wait is 60 * 600 = 36000 frames.
                    Tap(leave.Value);
                }
                // Without a press the screen waits for the video's end (3 s of wall-clock time).
                Assert.True(game.StepUntilScreen(ScreenNames.TitleScreen, leave.HasValue ? 60 : 60 * 600));
            }
        }

        [Fact]
        public void TitleShowsLogoAndPromptAndWhenIdleAlternatesProfilesAndIntro()
        {
            game.GoToMainMenu();
            Tap(Buttons.B);
            Assert.True(game.StepUntilScreen(ScreenNames.TitleScreen, 60));
            Tap(Buttons.A); // a press in the first two seconds cannot skip it
            Assert.True(game.Is(ScreenNames.TitleScreen));

            // Drawn once the logo and the prompt have faded in (2.2 s); the prompt pulses, so it is
            // looked for over one pulse.
            game.Step(150);
            // Pixel (640, 230) is taken as a point inside the logo. More than half brightness
            // counts as drawn.
            Assert.True(Brightness(DrawTitle(), 640, 230) > 0.5f);
            bool promptShown = false;
            // The prompt pixel at (640, 520) is sampled on up to 100 frames, stepping one frame
            // after each sample, and the loop stops as soon as it is bright.
            for (int i = 0; i < 100 && !promptShown; i++, game.Step())
            {
                promptShown = Brightness(DrawTitle(), 640, 520) > 0.2f;
            }
            Assert.True(promptShown);

            // After 8 s idle: a profile or the intro, then the other.
            var shown = new List<Screen>();
            for (int visit = 0; visit < 2; visit++)
            {
                // Each visit allows 8 * 60 + 60 = 540 frames for the title to hand over to an
                // attract screen.
                Assert.True(game.StepUntil(() => !game.Is(ScreenNames.TitleScreen), 8 * 60 + 60));
                shown.Add(game.Current);
                game.BackToTitle();
            }
            Assert.Contains(ScreenManager.GetScreen(ScreenNames.CharacterProfileScreen), shown);
            Assert.Contains(ScreenManager.GetScreen(ScreenNames.IntroScreen), shown);

            // The title ignores A for its first two seconds, so 120 frames pass before the press.
            game.Step(120);
            Tap(Buttons.A);
            Assert.True(game.StepUntilScreen(ScreenNames.MenuScreen, 60));
        }

        [Fact]
        public void MainMenuListsItsItemsMovesUpAndDownChoosesAndGoesBackToTheTitle()
        {
            game.GoToMainMenu();
            // "Unlock Game" is listed because the game runs in trial mode.
            Assert.Equal(new[] { "Play", "Options", "Controls + Moves", "Exit Game", "Unlock Game" },
                         MenuTexts(ScreenManager.GetScreen(ScreenNames.MenuScreen)));

            // A second press the same way while the bar still slides moves on again, down and up.
            game.Press(PlayerIndex.One, Buttons.DPadDown);
            // The first press gets no settling frames, so this tap lands while the bar still
            // slides. The cursor goes Play → Options → Controls + Moves.
            Tap(Buttons.DPadDown);
            Tap(Buttons.A);
            Assert.True(game.StepUntilScreen(ScreenNames.HowToPlayScreen, 60));
            Tap(Buttons.B);
            Assert.True(game.StepUntilScreen(ScreenNames.MenuScreen, 60));
            // This expects the menu to keep the cursor on Controls + Moves. Down goes to Exit
            // Game, and the two quick Ups go back to Options.
            Tap(Buttons.DPadDown);
            game.Press(PlayerIndex.One, Buttons.DPadUp);
            Tap(Buttons.DPadUp);
            Tap(Buttons.A);
            Assert.True(game.StepUntilScreen(ScreenNames.OptionsScreen, 60));
            Tap(Buttons.B);
            Assert.True(game.StepUntilScreen(ScreenNames.MenuScreen, 60));
            Tap(Buttons.B);
            Assert.True(game.StepUntilScreen(ScreenNames.TitleScreen, 60));
        }

        [Fact]
        public void OptionsSlidersApplyAtOnceAndCreditsOpenFromThere()
        {
            game.GoToMainMenu();
            // From Play, one Down lands on Options.
            Tap(Buttons.DPadDown);
            Tap(Buttons.A);
            Assert.True(game.StepUntilScreen(ScreenNames.OptionsScreen, 60));
            for (int i = 0; i < 3; i++) Tap(Buttons.DPadUp); // the cursor stays where it was left last time
            // The current values are saved so that the end of the test can check they were
            // restored.
            float music = World.UI_GetMusicVolume(), sfx = World.UI_GetSFXVolume();

            // Left on the music slider lowers it by 0.1. The check reads both the World value and
            // the AudioManager's private field, to 3 decimals.
            Tap(Buttons.DPadLeft);
            Assert.Equal(music - 0.1f, World.UI_GetMusicVolume(), 3);
            Assert.Equal(music - 0.1f, (float)Field(typeof(AudioManager), "musicCategoryVolume"), 3);
            Tap(Buttons.DPadDown);
            Tap(Buttons.DPadLeft);
            Assert.Equal(sfx - 0.1f, World.UI_GetSFXVolume(), 3);
            Assert.Equal(sfx - 0.1f, (float)Field(typeof(AudioManager), "sfxCategoryVolume"), 3);
            // The third item is rumble. Right turns it off and Left turns it back on.
            Tap(Buttons.DPadDown);
            Tap(Buttons.DPadRight);
            Assert.False(World.UI_GetCanRumble());

            // Back as they were.
            Tap(Buttons.DPadLeft);
            Assert.True(World.UI_GetCanRumble());
            // Up to SFX and Right, then up to music and Right. Each Right adds back the 0.1 taken
            // off.
            Tap(Buttons.DPadUp);
            Tap(Buttons.DPadRight);
            Tap(Buttons.DPadUp);
            Tap(Buttons.DPadRight);
            Assert.Equal(music, World.UI_GetMusicVolume(), 3);
            Assert.Equal(sfx, World.UI_GetSFXVolume(), 3);

            // From music, three Downs pass SFX and rumble and land on the fourth item, the
            // credits.
            for (int i = 0; i < 3; i++) Tap(Buttons.DPadDown);
            Tap(Buttons.A);
            Assert.True(game.StepUntilScreen(ScreenNames.EndCreditsScreen, 60));
            Tap(Buttons.B);
            Assert.True(game.StepUntilScreen(ScreenNames.OptionsScreen, 60));
            Tap(Buttons.B);
            Assert.True(game.StepUntilScreen(ScreenNames.MenuScreen, 60));
        }

        [Fact]
        public void ControlsAndMovesPagesSwitchWithLeftRightAndStartOnControls()
        {
            game.GoToMainMenu();
            // Two Downs from Play reach Controls + Moves.
            Tap(Buttons.DPadDown);
            Tap(Buttons.DPadDown);
            Screen howToPlay = ScreenManager.GetScreen(ScreenNames.HowToPlayScreen);
            for (int visit = 0; visit < 2; visit++)
            {
                Tap(Buttons.A);
                Assert.True(game.StepUntilScreen(ScreenNames.HowToPlayScreen, 60));
                // The page index is 0 on every entry, even though the previous visit left it at 1.
                Assert.Equal(0, (int)Field(howToPlay, "screenPictureIndex")); // Controls, even after Moves last time
                Tap(Buttons.DPadRight);
                Assert.Equal(1, (int)Field(howToPlay, "screenPictureIndex"));
                Tap(Buttons.B);
                Assert.True(game.StepUntilScreen(ScreenNames.MenuScreen, 60));
            }
        }

        [Fact]
        public void ExitGameAsksNoOrYesAndYesQuits()
        {
            game.GoToMainMenu();
            // Three Downs from Play reach Exit Game.
            for (int i = 0; i < 3; i++) Tap(Buttons.DPadDown);
            foreach (Buttons no in new[] { Buttons.A, Buttons.B }) // A on "No", and B
            {
                Tap(Buttons.A);
                Assert.True(game.StepUntilScreen(ScreenNames.ConfirmScreen, 60));
                Tap(no);
                Assert.True(game.StepUntilScreen(ScreenNames.MenuScreen, 60));
            }

            // Yes: Game1.Exit. The game raises Exiting on its next frame (and Game.Run's loop would
            // end there); the harness steps the game itself, so it goes on running for the others.
            int exiting = 0;
            // This counts Exiting events only while the handler is attached.
            EventHandler<EventArgs> counter = (o, e) => exiting++;
            game.Game.Exiting += counter;
            try
            {
                Tap(Buttons.A);
                Assert.True(game.StepUntilScreen(ScreenNames.ConfirmScreen, 60));
                // Right moves the confirm cursor from "No" to "Yes", so A has not exited yet.
                Tap(Buttons.DPadRight);
                Assert.Equal(0, exiting);
                Tap(Buttons.A);
                // One Tap is 3 + 2 + 15 = 20 frames, which is enough for the event to fire.
                Assert.Equal(1, exiting);
            }
            finally
            {
                // Detaching in finally keeps the handler from outliving this test, even if an
                // assert fails.
                game.Game.Exiting -= counter;
            }
            // The game keeps running after Exit, so B backs out to the menu for the tests that
            // follow.
            Tap(Buttons.B);
            Assert.True(game.StepUntilScreen(ScreenNames.MenuScreen, 60));
        }

        [Fact]
        public void UnlockGameIsNotAuthorisedAndTheTrialStaysUntilTheGameIsBought()
        {
            game.GoToMainMenu();
            // Four Downs from Play reach Unlock Game, the fifth item.
            for (int i = 0; i < 4; i++) Tap(Buttons.DPadDown);
            TextWriter console = Console.Out;
            StringWriter written = new StringWriter();
            // The console is redirected only around the press and restored in finally, so a
            // failing press cannot leave it captured for other tests.
            Console.SetOut(written);
            try
            {
                Tap(Buttons.A);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("You are not authorised to buy", written.ToString());
            Assert.True(Guide.IsTrialMode);
            Assert.True(game.Is(ScreenNames.MenuScreen));
            Assert.Contains("Unlock Game", MenuTexts(game.Current));

            // Bought: the menu's every-frame check drops the item. A menu of its own, as the item
            // never comes back to the shared game's menu.
            game.Run(() =>
            {
                // A fresh menu is used, because dropping the item from the shared menu would
                // change the list for later tests.
                MenuScreen menu = new MenuScreen();
                Guide.SimulateTrialMode = false;
                try
                {
                    // One update in the Arrived state with an empty GameTime is enough to run the
                    // per-frame trial check.
                    menu.UpdateScreen_AllTransitionStates(new GameTime(), ScreenTransitionState.Arrived);
                }
                finally
                {
                    // Trial mode is restored for the tests that follow.
                    Guide.SimulateTrialMode = true;
                }
                Assert.Equal(new[] { "Play", "Options", "Controls + Moves", "Exit Game" }, MenuTexts(menu));
            });
        }

        const Microsoft.Xna.Framework.Media.MediaState MediaStatePlaying = Microsoft.Xna.Framework.Media.MediaState.Playing;

        /// <summary>
        /// A tap is Press (3 frames held, 2 released) followed by 15 more frames, 20 in all.
        /// </summary>
        void Tap(Buttons button)
        {
            game.Press(PlayerIndex.One, button);
            game.Step(15); // the menu bar settles
        }

        // Idles on the title until it shows the screen asked for (8 s each time, the attract screens take turns).
        void IdleOnTheTitleUntil(ScreenNames name)
        {
            for (int visit = 0; visit < 2 && !game.Is(name); visit++)
            {
                game.BackToTitle();
                Assert.True(game.StepUntil(() => !game.Is(ScreenNames.TitleScreen), 8 * 60 + 60));
            }
            // Once the asked screen is up, it gets 60 frames to reach the Arrived state.
            Assert.True(game.StepUntilScreen(name, 60));
        }

        // The title drawn into a texture; the colours of its pixels.
        Color[] DrawTitle()
        {
            // Pixels are stored row by row, 1280 per row, which is what Brightness indexes into.
            Color[] pixels = new Color[1280 * 720];
            game.Run(() =>
            {
                GraphicsDevice device = game.Game.GraphicsDevice;
                using (RenderTarget2D target = new RenderTarget2D(device, 1280, 720))
                {
                    // The current screen is drawn into the target and the device is then set back
                    // to the back buffer before the pixels are read.
                    device.SetRenderTarget(target);
                    game.Current.DrawScreen(new GameTime());
                    device.SetRenderTarget(null);
                    target.GetData(pixels);
                }
            });
            return pixels;
        }

        static float Brightness(Color[] pixels, int x, int y)
        {
            // Row-major index. For example, (640, 230) gives 230 * 1280 + 640 = 295040.
            Color c = pixels[y * 1280 + x];
            // This is the mean of R, G and B scaled to 0..1. White gives 1 and black gives 0;
            // alpha is ignored.
            return (c.R + c.G + c.B) / (3 * 255f);
        }

        static string[] MenuTexts(Screen screen)
        {
            // Reflection goes through the screen's private gui and its menu, then reads each
            // item's Text field in menu order.
            object gui = Field(screen, "gui");
            GUIMenu menu = (GUIMenu)Field(gui, "menu");
            return menu.menuItems.Select(item => (string)Field(item, "Text")).ToArray();
        }
    } // end class
} // end namespace
