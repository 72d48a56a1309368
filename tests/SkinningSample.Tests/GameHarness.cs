using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SkinningSample.FrontEnd;
using SkinningSample.Gamer;
using Xunit;

namespace SkinningSample.Tests
{
    // The game, started once for the tests that need it (under Xvfb), the way Program starts it,
    // and stepped frame by frame; pad input goes through the pad stand-in's test hook. The game and
    // its GL context live on one thread of their own, and every call runs there.
    public sealed class GameHarness : IDisposable
    {
        public Game1 Game;
        internal Screen ScreenAfterLoading;
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        // Game.Run's loop also runs the GL work other threads queued (the loader's); RunOneFrame doesn't.
        static readonly Action runQueuedGLWork = (Action)typeof(Microsoft.Xna.Framework.Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .CreateDelegate(typeof(Action));

        public GameHarness()
        {
            new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true }.Start();
            Run(() =>
            {
                Game = new Game1();
                Game.IsFixedTimeStep = false; // frames as fast as they come: the game counts frames, not time
                // Loading runs on its worker thread (wall-clock bound); the game switches to play speed when it is done.
                for (Stopwatch clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 60 && ScreenManager.finishedLoading == 0; )
                {
                    Frame();
                }
                // What the loading screen hands on to once loading is done.
                for (int i = 0; i < 300 && ScreenAfterLoading == null; i++)
                {
                    Frame();
                    if (ScreenManager.CurrentGameScreen != ScreenManager.GetScreen(ScreenNames.InitialLoadStartScreen))
                    {
                        ScreenAfterLoading = ScreenManager.CurrentGameScreen;
                    }
                }
            });
            Assert.NotEqual(0, ScreenManager.finishedLoading);
        }

        void Frame()
        {
            Game.RunOneFrame();
            runQueuedGLWork();
        }

        public void Run(Action action)
        {
            Exception failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() => { try { action(); } catch (Exception e) { failure = e; } done.Set(); });
                done.Wait();
            }
            if (failure != null)
            {
                ExceptionDispatchInfo.Throw(failure);
            }
        }

        internal Screen Current { get { return ScreenManager.CurrentGameScreen; } }

        public void Step(int frames = 1)
        {
            Run(() =>
            {
                for (int i = 0; i < frames; i++)
                {
                    Frame();
                }
            });
        }

        // Holds the buttons (and stick) on a pad for a few frames, then lets go.
        public void Press(PlayerIndex pad, Buttons buttons, int holdFrames = 3, Vector2 stick = default)
        {
            GamePad.SetTestState(pad, new GamePadState(stick, Vector2.Zero, 0, 0, buttons));
            Step(holdFrames);
            GamePad.SetTestState(pad, new GamePadState());
            Step(2);
        }

        // Steps until the condition holds or the frames run out; says whether it held.
        public bool StepUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                Step();
            }
            return condition();
        }

        internal bool StepUntilScreen(ScreenNames name, int maxFrames)
        {
            return StepUntil(() => Current == ScreenManager.GetScreen(name) && Current.TransitionState == ScreenTransitionState.Arrived, maxFrames);
        }

        internal bool Is(ScreenNames name)
        {
            return Current == ScreenManager.GetScreen(name);
        }

        // Backs out to the title the way a player would, from wherever the last test left the game:
        // Cancel on the front-end screens, pause and "Exit to main menu" in a level, A on the story
        // and ending screens, "Return To Title Screen" on the buy splash.
        public void BackToTitle()
        {
            for (int tries = 0; tries < 100 && !StepUntilScreen(ScreenNames.TitleScreen, 1); tries++)
            {
                StepUntil(() => Current.TransitionState == ScreenTransitionState.Arrived, 300);
                PlayerIndex[] pads = PadsOfPlayers();
                if (Is(ScreenNames.PlayLevelScreen))
                {
                    Press(pads, Buttons.Start);
                }
                else if (Is(ScreenNames.PlayLevelOptionsScreen))
                {
                    for (int i = 0; i < 5; i++) Press(pads, Buttons.DPadDown, 3, 10); // to "Exit to main menu", the last item
                    Press(pads, Buttons.A);
                }
                else if (Is(ScreenNames.ConfirmExitToMainMenuScreen))
                {
                    Press(pads, Buttons.DPadRight);
                    Press(pads, Buttons.A);
                }
                else if (Is(ScreenNames.BuySplashScreen))
                {
                    Step(60); // input is blanked at first
                    Press(pads, Buttons.DPadDown, 3, 10);
                    Press(pads, Buttons.A);
                }
                else if (Is(ScreenNames.PrimingScreen1) || Is(ScreenNames.EndingStoryScreen))
                {
                    Press(pads, Buttons.A);
                }
                else if (ScreenManager.HACK_IsDuringAGameplaySession && Is(ScreenNames.HowToPlayScreen))
                {
                    Press(pads, Buttons.B);
                }
                else if (!Is(ScreenNames.TitleScreen) && !Is(ScreenNames.InitialLoadStartScreen))
                {
                    Press(PlayerIndex.One, Buttons.B);
                }
                Step(10);
            }
            Assert.True(Is(ScreenNames.TitleScreen));
        }

        // From the title (once it takes Accept, after two seconds) to the main menu, on its first item.
        public void GoToMainMenu()
        {
            BackToTitle();
            Step(120);
            Press(PlayerIndex.One, Buttons.A);
            Assert.True(StepUntilScreen(ScreenNames.MenuScreen, 300));
        }

        // From the title through the menu's Play and the level 1 story panel (Start, once it takes it) into level 1.
        public void NewGame()
        {
            GoToMainMenu();
            Press(PlayerIndex.One, Buttons.A);
            Assert.True(StepUntilScreen(ScreenNames.PrimingScreen1, 200));
            Assert.Equal(1, PrimingScreen.levelToPrimeAndLoad);
            Step(40);
            Press(PlayerIndex.One, Buttons.Start);
            Assert.True(StepUntilScreen(ScreenNames.PlayLevelScreen, 200));
        }

        // A field the game keeps to itself: an instance field of obj (or of a base class), or a static
        // one when obj is a Type.
        internal static object Field(object obj, string name)
        {
            for (Type t = obj as Type ?? obj.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                {
                    return f.GetValue(f.IsStatic ? null : obj);
                }
            }
            throw new MissingFieldException(name);
        }

        static int moveCounter = 1000;

        // A player's hit, handed to the victim's collision queue the way HandleCollisionClipsCollision does.
        public static void Strike(SkinningSample.GameWorld.WorldCharacter victim, int damage,
            SkinningSample.Collision.MiscMoveProperty property = SkinningSample.Collision.MiscMoveProperty.KnockDown, float knockAmount = 1f)
        {
            var kf = new SkinningSample.Collision.CharacterCollisionClipKeyframe();
            kf.Build_SetMoveProperties(moveCounter++, 0, new Vector3(0, 0, 1), knockAmount, true, 1, 0, damage, property);
            victim.GetCharacterCollisionObject().SendMessage_HitDataCheckedWithPreviousHits((int)SkinningSample.GlobalIdentifiers.CharacterWorldIDs.PlayerOneSide, kf, 0,
                SkinningSample.Collision.MiscMoveProperty.None, Vector3.Zero, 1f);
        }

        // The pads of the players in a game (pad One when nobody plays).
        PlayerIndex[] PadsOfPlayers()
        {
            var pads = new System.Collections.Generic.List<PlayerIndex>();
            foreach (GamePlayer player in new[] { GamePlayers.PlayerOne, GamePlayers.PlayerTwo })
            {
                if (player != null && player.IsPlayingGame) pads.Add(player.JoyIndex);
            }
            return pads.Count > 0 ? pads.ToArray() : new[] { PlayerIndex.One };
        }

        void Press(PlayerIndex[] pads, Buttons buttons, int holdFrames = 3, int afterFrames = 2)
        {
            foreach (PlayerIndex pad in pads) GamePad.SetTestState(pad, new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons));
            Step(holdFrames);
            foreach (PlayerIndex pad in pads) GamePad.SetTestState(pad, new GamePadState());
            Step(afterFrames);
        }

        public void Dispose()
        {
            Run(() => Game.Dispose());
            work.CompleteAdding();
        }
    } // end class

    [CollectionDefinition("Game", DisableParallelization = true)]
    public class GameCollection : ICollectionFixture<GameHarness>
    {
    }
} // end namespace
