/*
 * Drives the game from xUnit. Each [Fact] calls Play, which starts this assembly again under
 * dotnet. Main then builds a StarterGame with a GameDriver component, invokes the named script
 * method to queue steps, and runs the game. Every frame, Update calls the current step's function
 * and moves on only when it returns true; it then resets the step's start time, so timeouts and
 * waits count from there. Fail records the first failure and exits the game, Main prints it and
 * returns 1, and Play turns that into a failed assertion carrying the child's output. Field, Call
 * and Set reach private members of game objects by reflection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Bible_Trivia_AE;
using XNALibrary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BibleTriviaAE.Tests
{
    /// <summary>
    /// Runs StarterGame as the program does and plays a script of steps against it, one step a
    /// frame until the step says it is done; keys go in as SDL key events, as a player's would.
    /// </summary>
    public class GameDriver : GameComponent
    {
        /// <summary>
        /// Imported so Push can put events into SDL's queue, so that scripted keys reach the game
        /// by the same route as a player's.
        /// </summary>
        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_PushEvent(byte[] sdlEvent);

        /// <summary>
        /// The script. Each function is called once a frame while it is the current step and
        /// returns true when the step is done.
        /// </summary>
        readonly List<Func<bool>> steps = new List<Func<bool>>();
        /// <summary>
        /// Zero-based index of the current step; Fail puts it in the failure message.
        /// </summary>
        int step;
        /// <summary>
        /// Game time when the current step began, the base for the timeouts in Until and for Wait.
        /// </summary>
        TimeSpan stepStarted;
        /// <summary>
        /// Total game time, refreshed at the start of every Update before the step runs.
        /// </summary>
        TimeSpan now;
        /// <summary>
        /// First failure message, or null while the script passes; Main's exit code is 0 only when
        /// it is null.
        /// </summary>
        public string failure;
        /// <summary>
        /// Default timeout of Until, in seconds of game time.
        /// </summary>
        const double stepTimeout = 20;

        public GameDriver(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// The driver is added to the game's components so the game calls its Update every frame.
        /// </summary>
        static StarterGame NewGame(out GameDriver driver)
        {
            StarterGame game = new StarterGame();
            driver = new GameDriver(game);
            game.Components.Add(driver);
            return game;
        }

        /// <summary>
        /// Plays the calling test's script, the static method of the same name that takes the
        /// game and the driver, in a process of its own (MonoGame runs one game a process).
        /// </summary>
        public static void Play<TTests>([CallerMemberName] string script = null)
        {
            // Runs this test assembly as a program. Its Main gets the test class's full name and
            // the script's name, which is the caller's name with Script appended.
            ProcessStartInfo start = new ProcessStartInfo("dotnet");
            start.ArgumentList.Add(typeof(GameDriver).Assembly.Location);
            start.ArgumentList.Add(typeof(TTests).FullName);
            start.ArgumentList.Add(script + "Script");
            start.WorkingDirectory = AppContext.BaseDirectory;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process process = Process.Start(start))
            {
                // Both pipes are read while the child runs, since waiting first could stall a
                // child that has filled a pipe buffer.
                Task<string> output = process.StandardOutput.ReadToEndAsync();
                Task<string> errors = process.StandardError.ReadToEndAsync();
                // Gives the child 300000 ms, five minutes, then kills it and its descendants. A
                // script that never ends, for instance one without End, fails here.
                if (!process.WaitForExit(300000))
                    process.Kill(true);
                // The message carries everything the child printed, including the failure line
                // Main writes.
                Assert.True(process.HasExited && process.ExitCode == 0, script + ": " + output.Result + errors.Result);
            }
        }

        public static int Main(string[] args)
        {
            GameDriver driver;
            StarterGame game = NewGame(out driver);
            // Finds the script as a non-public static method taking (StarterGame, GameDriver) and
            // runs it. The script only queues steps; they play once Run starts the game loop.
            Type.GetType(args[0]).GetMethod(args[1], BindingFlags.NonPublic | BindingFlags.Static, new[] { typeof(StarterGame), typeof(GameDriver) }).Invoke(null, new object[] { game, driver });
            // Blocks until the game exits, whether through End, Fail or the game itself.
            game.Run();
            Console.WriteLine(driver.failure);
            return driver.failure == null ? 0 : 1;
        }

        /// <summary>
        /// Name of the screen now active in the game's manager, or null when none is.
        /// </summary>
        public static string Active { get { return GameManager.screens.activeScreen == null ? null : GameManager.screens.activeScreen.myName; } }

        public static Screen Screen(string name) { return GameManager.screens.ScreenList[name]; }

        public static LivingRoomScreen Room { get { return (LivingRoomScreen)Screen("Living Room"); } }

        /// <summary>
        /// The living room's screen manager for the games on the TV.
        /// </summary>
        public static ScreenManager TV { get { return Field<ScreenManager>(Room, "livingRoomScreenManager"); } }

        /// <summary>
        /// The label of the i-th button prompt on screen, or null.
        /// </summary>
        public static string Prompt(StarterGame game, int i)
        {
            // Reads the game's private list of on-screen controls. An index past its end gives
            // null, not an exception.
            List<SlideInControl> controls = Field<List<SlideInControl>>(game, "currentControls");
            return controls.Count > i ? controls[i].myString : null;
        }

        public GameDriver Until(Func<bool> condition, string what, double timeout = stepTimeout)
        {
            // The step passes on the first frame its condition holds. After the timeout it calls
            // Fail with the active screen and its state, but still returns false; Update runs no
            // step once a failure is set.
            steps.Add(() =>
            {
                if (condition())
                    return true;
                if ((now - stepStarted).TotalSeconds > timeout)
                    Fail("timed out waiting for " + what + " on " + Active + (GameManager.screens.activeScreen == null ? "" : " " + GameManager.screens.activeScreen.currentScreenState));
                return false;
            });
            return this;
        }

        /// <summary>
        /// Waits until the named screen is active and has finished transitioning on.
        /// </summary>
        public GameDriver UntilScreen(string name)
        {
            return Until(() => Active == name && GameManager.screens.activeScreen.currentScreenState == XNALibrary.Screen.ScreenState.Active, "screen " + name);
        }

        /// <summary>
        /// Counts from when the previous step finished, because Update sets stepStarted then. For
        /// example, Wait(0.5) after a step done at 3.0 s ends on the first frame at or after 3.5 s.
        /// </summary>
        public GameDriver Wait(double seconds)
        {
            steps.Add(() => (now - stepStarted).TotalSeconds >= seconds);
            return this;
        }

        /// <summary>
        /// Runs the action once, on the frame the step is reached, and moves on.
        /// </summary>
        public GameDriver Do(Action action)
        {
            steps.Add(() => { action(); return true; });
            return this;
        }

        public GameDriver Check(Func<bool> condition, string what)
        {
            // A failed check calls Fail, which ends the run; a passing one moves on like Do.
            steps.Add(() => { if (!condition()) Fail(what); return true; });
            return this;
        }

        public GameDriver Press(Keys key)
        {
            return Press(() => key);
        }

        /// <summary>
        /// Presses the key that the game's state calls for when the step is reached.
        /// </summary>
        public GameDriver Press(Func<Keys> which)
        {
            // key is shared by the four steps and set when the first one runs, so the release goes
            // out for the same key even if which would by then return another.
            Keys key = Keys.None;
            // Pushes the key-down event: type 0x300 with state 1.
            steps.Add(() => { key = which(); Push(0x300, 1, key); return true; });
            // Waits until the game's keyboard state shows the key down before releasing it, so
            // press and release cannot both fall within one frame.
            Until(() => Keyboard.GetState().IsKeyDown(key), "key down");
            steps.Add(() => { Push(0x301, 0, key); return true; });
            return Until(() => Keyboard.GetState().IsKeyUp(key), "key up");
        }

        /// <summary>
        /// Presses a button on a pad for a frame.
        /// </summary>
        public GameDriver PressButton(Buttons button, PlayerIndex pad = PlayerIndex.One)
        {
            // For one step the game's pad reader returns the chosen pad with the button held and
            // sticks and triggers at rest; every other pad reads empty.
            steps.Add(() => { GameManager.input.readGamePad = i => i == pad ? new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, button) : new GamePadState(); return true; });
            // Then every pad reads as released.
            steps.Add(() => { GameManager.input.readGamePad = i => new GamePadState(); return true; });
            // An empty step lets one more frame pass before the script goes on.
            steps.Add(() => true);
            return this;
        }

        static void Push(int type, byte state, Keys key)
        {
            // Buffer for one SDL event: the event type as an int at offset 0, the state byte at
            // offset 12 and the key code at offset 20.
            byte[] e = new byte[56];
            BitConverter.GetBytes(type).CopyTo(e, 0);
            e[12] = state;
            BitConverter.GetBytes(SdlKey(key)).CopyTo(e, 20);
            SDL_PushEvent(e);
        }

        /// <summary>
        /// Maps XNA keys to SDL key codes. The arrows have their own codes and Back is 8. Other
        /// keys become the lower-case character of their value, so Keys.A (65) gives 'a' (97).
        /// </summary>
        static int SdlKey(Keys key)
        {
            switch (key)
            {
                case Keys.Left: return 0x40000050;
                case Keys.Right: return 0x4000004F;
                case Keys.Down: return 0x40000051;
                case Keys.Up: return 0x40000052;
                case Keys.Back: return 8;
                default: return char.ToLowerInvariant((char)key);
            }
        }

        /// <summary>
        /// The script ends by closing the game, unless the game closes itself first.
        /// </summary>
        public GameDriver End()
        {
            // Returns false so the script stays on this step, asking the game to exit each frame
            // until it closes.
            steps.Add(() => { Game.Exit(); return false; });
            return this;
        }

        public void Fail(string what)
        {
            // Keeps only the first failure; later calls still request exit.
            if (failure == null)
                failure = "step " + step + ": " + what;
            Game.Exit();
        }

        public override void Update(GameTime gameTime)
        {
            // now is updated even after a failure or the script's end.
            now = gameTime.TotalGameTime;
            if (failure != null || step >= steps.Count)
                return;
            // A step that returns false is called again next frame, with stepStarted unchanged.
            if (steps[step]())
            {
                step++;
                stepStarted = now;
            }
        }

        /// <summary>
        /// Finds a field of any visibility, instance or static, on the runtime type. With a wrong
        /// name GetField gives null and the call throws NullReferenceException.
        /// </summary>
        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(target);
        }

        public static object Call(object target, string method, params object[] args)
        {
            // Instance methods only, public or not; args must match the method's parameters.
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);
        }

        public static void Set(object target, string name, object value)
        {
            // Non-public instance fields only.
            target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }
    }
}
