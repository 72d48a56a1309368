using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SkinningSample.FrontEnd;
using Xunit;

namespace SkinningSample.Tests
{
    // The game, started once for the tests that need it (under Xvfb), the way Program starts it,
    // and stepped frame by frame; pad input goes through the pad stand-in's test hook. The game and
    // its GL context live on one thread of their own, and every call runs there.
    public sealed class GameHarness : IDisposable
    {
        public Game1 Game;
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
                // Loading runs on its worker thread; the game switches to play speed when it is done.
                System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
                while (ScreenManager.finishedLoading == 0 && clock.Elapsed.TotalSeconds < 120)
                {
                    Frame();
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
