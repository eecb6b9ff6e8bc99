/*
 * Unit tests drive the screen manager, the slide transition, the input manager, the camera and
 * avatar animation blending directly, without running the game loop. The static constructor builds
 * one StarterGame that every test shares. Frames moves a ScreenManager through 0.1 s steps so
 * transitions can finish. TestScreen counts loads, unloads and swap notifications, so a test can
 * see when the manager calls each. The input tests swap the keyboard and gamepad readers for
 * lambdas, so each Update sees a state the test chose.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Bible_Trivia_AE;
using XNALibrary;
using Xunit;

namespace BibleTriviaAE.Tests
{
    /// <summary>
    /// The library rules the screens rest on: swapping screens, transitions and presses.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// Screen subclass that only counts. LoadContent and UnloadContent still call the base, so
        /// the normal work happens; SwappedHandler just counts and does not call the base.
        /// </summary>
        class TestScreen : Screen
        {
            /// <summary>
            /// Every test builds fresh screens, so each counter starts at 0 and a count of 1 means
            /// exactly one call.
            /// </summary>
            public int swapped, loaded, unloaded;

            public TestScreen(ScreenManager screenMan, bool popup = false)
                : base(screenMan)
            {
                // The popup flag comes from the optional argument and is false unless a test
                // passes true.
                IsPopup = popup;
            }

            public override void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content) { loaded++; base.LoadContent(content); }
            public override void UnloadContent() { unloaded++; base.UnloadContent(); }
            public override void SwappedHandler() { swapped++; }
        }

        // Sets up GameManager's statics, which screens and the camera read; it is never run.
        static readonly StarterGame game;

        /// <summary>
        /// Internal, so other test classes in this assembly can use the same game instance instead
        /// of building another.
        /// </summary>
        internal static StarterGame Game { get { return game; } }

        /// <summary>
        /// Runs once, before RulesTests is first used, so every test here shares one game.
        /// </summary>
        static RulesTests()
        {
            game = new StarterGame();
        }

        /// <summary>
        /// Each step passes 0.1 s as elapsed time with a total time of zero. The t that counts up
        /// adds 0.1 in floating point, so a call can run one frame more than seconds / 0.1; for 0.6
        /// that is six or seven frames.
        /// </summary>
        static void Frames(ScreenManager screens, double seconds)
        {
            for (double t = 0; t < seconds; t += 0.1)
                screens.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.1)));
        }

        [Fact]
        public void ASwapTransitionsTheOldScreenOffAndTheNewOneOnThenUnloadsTheOld()
        {
            // The first screen added becomes the active one, as the first assertion checks.
            ScreenManager screens = new ScreenManager(game);
            TestScreen a = new TestScreen(screens), b = new TestScreen(screens);
            screens.AddScreen("A", a);
            screens.AddScreen("B", b);
            Assert.Same(a, screens.activeScreen);

            // Besides the from and to names, the third argument is the screen the test later
            // expects in b.fromScreen and expects to be unloaded once it is hidden.
            screens.SwapScreen("A", "B", "A");
            Assert.Equal(Screen.ScreenState.TransitionOff, a.currentScreenState);
            Assert.Equal(Screen.ScreenState.TransitionOn, b.currentScreenState);
            Assert.Same(b, screens.activeScreen);
            // One swap both loads the incoming screen and calls its SwappedHandler, once each.
            Assert.Equal((1, 1), (b.swapped, b.loaded));
            Assert.Same(a, b.fromScreen);

            // 0.6 s is enough for both transitions to finish. The outgoing screen ends Hidden and
            // is unloaded once; the incoming screen ends Active.
            Frames(screens, 0.6);
            Assert.Equal(Screen.ScreenState.Hidden, a.currentScreenState);
            Assert.Equal(Screen.ScreenState.Active, b.currentScreenState);
            Assert.Equal(1, a.unloaded);

            screens.SwapScreen("B", "A");
            // After the swap back, a has been loaded exactly once.
            Assert.Equal(1, a.loaded);
            Frames(screens, 0.6);
            // This swap has no third argument, and b, now off, keeps its content: unloaded is
            // still 0, unlike a after the swap at 56.
            Assert.Equal(0, b.unloaded);
        }

        [Fact]
        public void AScreenThatDoesNotOverlapWaitsForTheOldOneToBeOff()
        {
            ScreenManager screens = new ScreenManager(game);
            TestScreen a = new TestScreen(screens), b = new TestScreen(screens);
            screens.AddScreen("A", a);
            screens.AddScreen("B", b);
            // With overlap off, b may not start until a is fully off. The frames before the swap
            // let a finish coming on first.
            b.overlapTransition = false;
            Frames(screens, 0.6);

            screens.SwapScreen("A", "B");
            // Between the swap and the moment a is off, there is no active screen and b has not
            // been told it was swapped in.
            Assert.Null(screens.activeScreen);
            Assert.Equal(0, b.swapped);
            // 0.7 s gets a fully off, and b then starts its own transition on.
            Frames(screens, 0.7);
            Assert.Same(b, screens.activeScreen);
            Assert.Equal(Screen.ScreenState.TransitionOn, b.currentScreenState);
        }

        [Fact]
        public void APopupCoversAScreenThatComesBackAsItWasOrLeavesWithIt()
        {
            ScreenManager screens = new ScreenManager(game);
            TestScreen room = new TestScreen(screens), popup = new TestScreen(screens, true), menu = new TestScreen(screens);
            screens.AddScreen("Room", room);
            screens.AddScreen("Popup", popup);
            screens.AddScreen("Menu", menu);
            Frames(screens, 0.6);

            screens.SwapScreen("Room", "Popup");
            // A popup records the screen beneath it in covering and leaves that screen Active
            // instead of moving it off.
            Assert.Same(room, popup.covering);
            Assert.Equal(Screen.ScreenState.Active, room.currentScreenState);
            // Going back from the popup to the screen it covered gives control back with no new
            // transition, while the popup alone transitions off.
            screens.SwapScreen("Popup", "Room", "Popup");
            Assert.Same(room, screens.activeScreen);
            Assert.Equal(Screen.ScreenState.Active, room.currentScreenState);
            Assert.Equal(Screen.ScreenState.TransitionOff, popup.currentScreenState);

            Frames(screens, 0.6);
            screens.SwapScreen("Room", "Popup");
            // When a popup leaves for a screen other than the one it covers, the covered room
            // transitions off together with it.
            screens.SwapScreen("Popup", "Menu", "Popup");
            Assert.Equal(Screen.ScreenState.TransitionOff, room.currentScreenState);
            Assert.Same(menu, screens.activeScreen);
        }

        [Fact]
        public void SlidesRunFromTheirStartOnAndToTheirEndOff()
        {
            Vector2 onStart = new Vector2(0, -1), on = Vector2.Zero, offEnd = new Vector2(0, 1);
            // On the way in, the position is linear from onStart to on: at 0.5 it is halfway, (0,
            // -0.5).
            Assert.Equal(new Vector2(0, -0.5f), TransitionEffect.slideInAndOut(onStart, on, on, offEnd, 0.5f, Screen.ScreenState.TransitionOn));
            // On the way out, a position of 0.25 gives three quarters of the way from on to
            // offEnd, (0, 0.75). So with these inputs the fraction gone is one minus the position.
            Assert.Equal(new Vector2(0, 0.75f), TransitionEffect.slideInAndOut(onStart, on, on, offEnd, 0.25f, Screen.ScreenState.TransitionOff));
        }

        [Fact]
        public void APressIsDownNowAndUpTheFrameBefore()
        {
            InputManager input = new InputManager();
            bool down = false;
            // Both readers close over down, so flipping it between Updates is the only change the
            // manager sees.
            input.readKeyboard = () => down ? new KeyboardState(Keys.A) : new KeyboardState();
            // Only pad Two reports B. This lets the test check that a press is tracked per player.
            input.readGamePad = i => down && i == PlayerIndex.Two ? new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.B) : new GamePadState();
            GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

            down = true;
            input.Update(frame);
            Assert.True(input.KeyPressed(Keys.A));
            Assert.True(input.ButtonPressed(PlayerIndex.Two, Buttons.B));
            Assert.False(input.ButtonPressed(PlayerIndex.One, Buttons.B));
            // A second frame with the key still held is no longer a press, because the previous
            // frame was down too.
            input.Update(frame);
            Assert.False(input.KeyPressed(Keys.A));
            Assert.False(input.ButtonPressed(PlayerIndex.Two, Buttons.B));
            down = false;
            // One frame up clears the previous state, so the next down frame counts as a new
            // press.
            input.Update(frame);
            down = true;
            input.Update(frame);
            Assert.True(input.KeyPressed(Keys.A));
        }

        [Fact]
        public void AHeldThumbstickRepeatsOnlyAfterItsInterval()
        {
            InputManager input = new InputManager();
            // Every pad reports the left stick fully left, for each of the ten 0.1 s frames.
            input.readGamePad = i => new GamePadState(new Vector2(-1, 0), Vector2.Zero, 0, 0, new Buttons[0]);
            GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.1));
            int answers = 0;
            for (int i = 0; i < 10; i++)
            {
                input.Update(frame);
                if (input.ThumbStickTimedLeft(PlayerIndex.One))
                    answers++;
                // Holding left never reports a right push.
                Assert.False(input.ThumbStickTimedRight(PlayerIndex.One));
            }
            // Pushed at 0, then after the half second wait, then every 0.2 s: at 0.5 and 0.7.
            Assert.InRange(answers, 3, 4);
            // The same query with true as its second argument is expected to be false at this
            // point.
            Assert.False(input.ThumbStickTimedLeft(PlayerIndex.One, true));
        }
    
        [Fact]
        public void TheCameraEasesToItsTargetInTransitionAndMovesWithTheStickInPlayerMode()
        {
            BTEACam cam = new BTEACam();
            // In transition mode, each Update moves the camera part of the way toward
            // DesiredPosition and DesiredYaw.
            cam.currMode = Camera3D.CameraMode.transition;
            cam.DesiredPosition = new Vector3(-12, 0.9f, 0);
            cam.DesiredYaw = MathHelper.PiOver2;
            cam.Update(Matrix.Identity);
            // One Update covers Speed of the distance. Starting from X 0 toward -12, that is -12 ×
            // Speed.
            Assert.Equal(-12 * cam.Speed, cam.Position.X, 4);
            Assert.False(Movement.IsAtTarget3D(cam.Position, cam.DesiredPosition, cam.Speed));
            for (int i = 0; i < 200; i++)
                cam.Update(Matrix.Identity);
            Assert.True(Movement.IsAtTarget3D(cam.Position, cam.DesiredPosition, cam.Speed));
            // Once the camera is at its target, the yaw matches DesiredYaw exactly rather than
            // only nearly.
            Assert.Equal(cam.DesiredYaw, cam.Yaw);

            cam.currMode = Camera3D.CameraMode.player;
            // The camera reads the shared GameManager.input. Pushing that reader's stick up on
            // every pad is what HandleInput sees.
            GameManager.input.readGamePad = i => new GamePadState(new Vector2(0, 1), Vector2.Zero, 0, 0, new Buttons[0]);
            GameManager.input.Update(new GameTime());
            Vector3 before = cam.Position;
            cam.HandleInput(PlayerIndex.One);
            cam.Update(Matrix.Identity);
            // One frame with the stick fully up moves the camera one unit along X, with the sign
            // left unchecked.
            Assert.Equal(1, Math.Abs(cam.Position.X - before.X), 3);
            // At a yaw of 90 degrees the camera looks down -X, toward the TV.
            Assert.Equal(-1, -cam.viewMatrix.M13, 4);
        }

        [Fact]
        public void AnAnimationStopsAtItsLengthUnlessItLoopsAndPlayStartsTheNewClip()
        {
            var clip = new XNALibrary.Avatars.CustomAvatarAnimationPlayer("clip", TimeSpan.FromSeconds(2), null, null);
            var other = new XNALibrary.Avatars.CustomAvatarAnimationPlayer("other", TimeSpan.FromSeconds(3), null, null);
            var blend = new XNALibrary.Avatars.AvatarBlendedAnimation(clip);
            blend.Update(TimeSpan.FromSeconds(1.5), false);
            // 1.5 s plus 1 s passes the 2 s length. Without looping, the position stops at the
            // length.
            blend.Update(TimeSpan.FromSeconds(1), false);
            Assert.Equal(clip.Length, clip.CurrentPosition);
            blend.Update(TimeSpan.FromSeconds(1), true);
            // Looping from 2 s by 1 s wraps around: 3 s modulo 2 s gives 1 s.
            Assert.Equal(TimeSpan.FromSeconds(1), clip.CurrentPosition);

            other.CurrentPosition = TimeSpan.FromSeconds(2);
            // other was set to 2 s first. Play is expected to restart it at zero, not resume it.
            blend.Play(other);
            Assert.Equal(TimeSpan.Zero, blend.CurrentPosition);
            blend.Update(TimeSpan.FromSeconds(0.5), false);
            Assert.Equal(TimeSpan.FromSeconds(0.5), other.CurrentPosition);
            // After Play, the blend reports the new clip's position and length.
            Assert.Equal(other.Length, blend.Length);
        }
    }
}
