/*
 * Vibrate starts the rumble on one pad, and Update, which must be called each frame, counts the
 * duration down and sets both motors to 0 once the remaining time reaches zero or below.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XNALibrary
{
    /// <summary>
    /// Rumbles one pad for a while, then stops it.
    /// </summary>
    public class VibrationTimer
    {
        PlayerIndex index;
        TimeSpan timeLeft;
        bool vibrating;

        public VibrationTimer(PlayerIndex index)
        {
            this.index = index;
        }

        public void Vibrate(float left, float right, TimeSpan duration)
        {
            GamePad.SetVibration(index, left, right);
            timeLeft = duration;
            vibrating = true;
        }

        public void Update(GameTime gameTime)
        {
            if (!vibrating)
                return;
            timeLeft -= gameTime.ElapsedGameTime;
            // A duration of zero or less still starts the rumble; it is stopped on the next
            // Update. A timer that is not vibrating costs nothing per frame.
            if (timeLeft <= TimeSpan.Zero)
            {
                GamePad.SetVibration(index, 0, 0);
                vibrating = false;
            }
        }
    }
}
