using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using LivingDead.Stubs;
using Microsoft.Xna.Framework;
using Xunit;

namespace LivingDead.Tests
{
    /// <summary>
    /// One Game1 for the whole run (a second Game in one process crashes in Mesa here), started
    /// as Program.Main starts it, on a thread of its own, with the stand-in pad attached. Tests
    /// run their steps on the game's thread between two frames.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public Game1 Game;
        public VirtualPad Pad;
        public readonly string DataFolder = Directory.CreateTempSubdirectory("livingdead").FullName;

        private readonly ConcurrentQueue<Action> steps = new ConcurrentQueue<Action>();
        private readonly Thread thread;
        private Exception crash;

        public GameFixture()
        {
            // The storage stand-in's device lives in this machine's user data: here, a temporary one.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            ManualResetEventSlim started = new ManualResetEventSlim();
            thread = new Thread(() =>
            {
                try
                {
                    using (Game1 game = new Game1())
                    {
                        Game = game;
                        Pad = VirtualPad.Attach();
                        game.Components.Add(new Stepper(game, steps));
                        started.Set();
                        game.Run();
                    }
                }
                catch (Exception e)
                {
                    crash = e;
                }
                started.Set();
            });
            thread.Start();
            started.Wait();
        }

        public bool Ended(int milliseconds)
        {
            return thread.Join(milliseconds);
        }

        /// <summary>
        /// Runs read on the game's thread after the next frame and returns what it gave.
        /// </summary>
        public T On<T>(Func<T> read)
        {
            T value = default(T);
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            steps.Enqueue(() =>
            {
                try { value = read(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            if (!done.Wait(TimeSpan.FromSeconds(20)))
                throw new TimeoutException("The game stopped updating", crash);
            if (error != null)
                ExceptionDispatchInfo.Throw(error);
            return value;
        }

        public void Do(Action act)
        {
            On(() => { act(); return true; });
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Do(() => { });
        }

        public bool Until(Func<bool> condition, int frames)
        {
            for (int i = 0; i < frames; i++)
                if (On(condition))
                    return true;
            return false;
        }

        public void Tap(VirtualPad.Button button)
        {
            Pad.Press(button);
            Frames(2);
            Pad.Release(button);
            Frames(2);
        }

        /// <summary>
        /// Reads a private field of a screen, for state the game shows only on screen.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public void Dispose()
        {
            if (!Ended(0))
            {
                Do(() => Game.Exit());
                Ended(10000);
            }
        }

        /// <summary>
        /// Runs the steps at the end of a frame's draw: once a frame, after the frame's updates
        /// (one update can run twice in a frame that catches up, with the pad read only once).
        /// </summary>
        private sealed class Stepper : DrawableGameComponent
        {
            private readonly ConcurrentQueue<Action> steps;

            public Stepper(Game game, ConcurrentQueue<Action> steps) : base(game)
            {
                this.steps = steps;
            }

            public override void Draw(GameTime gameTime)
            {
                Action step;
                while (steps.TryDequeue(out step))
                    step();
            }
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
