/*
 * Update must run once a frame before any query, because every answer compares the states it read
 * with those of the frame before. It reads the keyboard and pads through replaceable delegates and
 * counts every stick timer down. The four timed directions share one helper, which answers on a
 * fresh push and afterwards only when that direction's timer has run out.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XNALibrary
{
    /// <summary>
    /// Reads the keyboard and the four pads once a frame. A press is a key or button that is down
    /// now and was up the frame before; a timed thumbstick direction answers when the stick is
    /// pushed, then again every repeat interval while it is held.
    /// </summary>
    public class InputManager
    {
        /// <summary>
        /// A stick axis counts as pushed only past 0.5 either way; exactly 0.5 does not.
        /// </summary>
        const float stickThreshold = 0.5f;
        static readonly TimeSpan firstRepeat = TimeSpan.FromSeconds(0.5);
        static readonly TimeSpan repeat = TimeSpan.FromSeconds(0.2);

        KeyboardState keys, lastKeys;
        GamePadState[] pads = new GamePadState[4];
        GamePadState[] lastPads = new GamePadState[4];
        // One timer per pad, stick and direction: left, right, up, down.
        TimeSpan[] stickTimers = new TimeSpan[4 * 2 * 4];
        /// <summary>
        /// Internal, so code in the same assembly can swap the readers that Update calls.
        /// </summary>
        internal Func<KeyboardState> readKeyboard = Keyboard.GetState;
        internal Func<PlayerIndex, GamePadState> readGamePad = GamePad.GetState;

        public void Update(GameTime gameTime)
        {
            lastKeys = keys;
            keys = readKeyboard();
            for (int i = 0; i < 4; i++)
            {
                lastPads[i] = pads[i];
                pads[i] = readGamePad((PlayerIndex)i);
            }
            // Timers may go below zero; a timer only matters while its direction stays pushed.
            for (int i = 0; i < stickTimers.Length; i++)
                stickTimers[i] -= gameTime.ElapsedGameTime;
        }

        public bool KeyPressed(Keys key)
        {
            return keys.IsKeyDown(key) && lastKeys.IsKeyUp(key);
        }

        public bool ButtonPressed(PlayerIndex index, Buttons button)
        {
            return pads[(int)index].IsButtonDown(button) && lastPads[(int)index].IsButtonUp(button);
        }

        public Vector2 ThumbStickPosition(PlayerIndex index, bool right)
        {
            GamePadThumbSticks sticks = pads[(int)index].ThumbSticks;
            return right ? sticks.Right : sticks.Left;
        }

        public bool ThumbStickTimedLeft(PlayerIndex index, bool right = false)
        {
            return Timed(index, right, 0, s => s.X < -stickThreshold);
        }

        public bool ThumbStickTimedRight(PlayerIndex index, bool right = false)
        {
            return Timed(index, right, 1, s => s.X > stickThreshold);
        }

        public bool ThumbStickTimedUp(PlayerIndex index, bool right = false)
        {
            return Timed(index, right, 2, s => s.Y > stickThreshold);
        }

        public bool ThumbStickTimedDown(PlayerIndex index, bool right = false)
        {
            return Timed(index, right, 3, s => s.Y < -stickThreshold);
        }

        bool Timed(PlayerIndex index, bool right, int direction, Func<Vector2, bool> pushed)
        {
            int i = (int)index;
            // A stick that is not pushed leaves its timer alone, and the next push counts as fresh
            // whatever the timer holds.
            if (!pushed(right ? pads[i].ThumbSticks.Right : pads[i].ThumbSticks.Left))
                return false;
            // Pad Two (1), right stick, up (2) gives (1*2+1)*4+2 = 14; indexes run 0 to 31.
            int timer = (i * 2 + (right ? 1 : 0)) * 4 + direction;
            bool wasPushed = pushed(right ? lastPads[i].ThumbSticks.Right : lastPads[i].ThumbSticks.Left);
            if (wasPushed && stickTimers[timer] > TimeSpan.Zero)
                return false;
            // Holding a direction answers at once, then after 0.5 s, then every 0.2 s.
            stickTimers[timer] = wasPushed ? repeat : firstRepeat;
            return true;
        }
    }
}
