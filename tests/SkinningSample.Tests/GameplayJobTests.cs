using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SkinningSample.FrontEnd;
using SkinningSample.GameWorld;
using Xunit;

namespace SkinningSample.Tests
{
    // Gameplay jobs (issue 13: 12-15, 19-23), each from a running level reached through the game's own front end.
    [Collection("Game")]
    public class GameplayJobTests
    {
        readonly GameHarness game;

        public GameplayJobTests(GameHarness game)
        {
            this.game = game;
        }

        [Fact]
        public void Explore()
        {
            EnterLevel();
            game.Step(200);
            Shot("level");
            CharacterController cc;
            World.GetHumanPlayerCharacterController(PlayerNumber.PlayerOne, out cc);
            System.Console.WriteLine("screen " + game.Current + " state " + cc.AIReport_CurrentMovesStateID() + " pos " + World.GetHumanPlayerPosition(PlayerNumber.PlayerOne));
        }

        // Brings the game into a running level from wherever it is: title → Accept → Play → story panel → Start.
        void EnterLevel()
        {
            for (int tries = 0; tries < 40; tries++)
            {
                Screen current = game.Current;
                bool arrived = current != null && current.TransitionState == ScreenTransitionState.Arrived;
                if (current == ScreenManager.GetScreen(ScreenNames.PlayLevelScreen))
                {
                    if (arrived && World.IsPlayerAliveAndPlaying(PlayerNumber.PlayerOne))
                    {
                        return;
                    }
                    game.Step(10);
                    continue;
                }
                if (!arrived)
                {
                    game.Step(10);
                    continue;
                }
                if (current == ScreenManager.GetScreen(ScreenNames.TitleScreen))
                {
                    game.Step(120); // the title takes Accept after 120 frames
                    game.Press(PlayerIndex.One, Buttons.A);
                }
                else if (current == ScreenManager.GetScreen(ScreenNames.MenuScreen))
                {
                    game.Press(PlayerIndex.One, Buttons.A); // the cursor rests on Play on the way in from the title
                }
                else if (current == ScreenManager.GetScreen(ScreenNames.PrimingScreen1))
                {
                    game.Step(40);
                    game.Press(PlayerIndex.One, Buttons.Start);
                }
                else if (current == ScreenManager.GetScreen(ScreenNames.IntroScreen) || current == ScreenManager.GetScreen(ScreenNames.CharacterProfileScreen))
                {
                    game.Press(PlayerIndex.One, Buttons.A);
                }
                else
                {
                    game.Press(PlayerIndex.One, Buttons.B);
                }
                game.Step(10);
            }
            Assert.Fail("no running level reached");
        }

        void Shot(string name)
        {
            Process.Start("import", "-display " + System.Environment.GetEnvironmentVariable("DISPLAY") + " -window root /tmp/jplay_" + name + ".png").WaitForExit();
            game.Run(() =>
            {
                var gd = game.Game.GraphicsDevice;
                int w = gd.PresentationParameters.BackBufferWidth, h = gd.PresentationParameters.BackBufferHeight;
                Color[] data = new Color[w * h];
                gd.GetBackBufferData(data);
                using (var t = new Microsoft.Xna.Framework.Graphics.Texture2D(gd, w, h))
                using (var f = System.IO.File.Create("/tmp/jplay_bb_" + name + ".png"))
                {
                    t.SetData(data);
                    t.SaveAsPng(f, w, h);
                }
            });
        }
    } // end class
} // end namespace
