/*
 * Shows a countdown before switching to the screen registered as "NameIt": a background slides in
 * with an animated clock sprite and the remaining whole seconds drawn on top. Update takes each
 * frame's elapsed game time off timeLeft. Once timeLeft reaches zero while the screen is Active,
 * it replaces itself with "NameIt", loads that screen and plays a sound.
 */
using System;
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bible_Trivia_AE
{
    public class NameItInstructScreen : Screen
    {
        Sprite background = new Sprite("Bonus Round//Name This//background");
        Sprite clock = new Sprite("Bonus Round//Clock//clock", 4, 10, 140, 140, 37, 37f);

        /// <summary>
        /// The 11-second start shows "11" only until time is first taken off; Seconds truncates, so
        /// 10.98 seconds left shows 10, and the last second shows 0.
        /// </summary>
        TimeSpan timeLeft = TimeSpan.FromSeconds(11);

        public NameItInstructScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            currentScreenState = ScreenState.TransitionOn;

            clock.Play(10, false);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent()
        {
            background.LoadContent(content);
            clock.LoadContent(content);

            base.LoadContent(content);
        }

        public override void UnloadContent()
        {
            content.Unload();
            base.UnloadContent();
        }

        public override void SwappedHandler()
        {
            base.SwappedHandler();
        }

        public override void HandleInput()
        {
            if (currentScreenState != ScreenState.Active)
                return;

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();

            clock.Update(gameTime);

            timeLeft -= gameTime.ElapsedGameTime;
            // The swap is tried only when Active, so a timeout during the slide in waits until the
            // screen is fully shown; timeLeft stays clamped at 0 meanwhile.
            if (timeLeft <= TimeSpan.Zero)
            {
                timeLeft = TimeSpan.Zero;

                if (currentScreenState == ScreenState.Active)
                {
                    // After the swap this screen is no longer Active, so the swap, load and sound
                    // happen only once.
                    screenManager.SwapReplace(myName, "NameIt");
                    screenManager.LoadScreen("NameIt");
                    GameManager.audio.PlaySound("Net Swish");
                }
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // The background centre moves between the points above, at and below (640, 360),
            // chosen by transitionPosition and the current screen state, so the whole layout
            // slides as one piece.
            Vector2 backgroundPos = TransitionEffect.slideInAndOut(new Vector2(640, -360), new Vector2(640, 360), new Vector2(640, 360), new Vector2(640, 1080), transitionPosition, currentScreenState);

            background.Draw(spriteBatch, backgroundPos, Color.White);
            // The clock and the number share the background's position plus a fixed 34-pixel
            // downward offset, so they move with the slide.
            clock.Draw(spriteBatch, backgroundPos + new Vector2(0, 34), Color.White);
            // Only the whole-second part of timeLeft is drawn, so 3.7 seconds left shows 3.
            GameManager.gameText["Main"].Draw(timeLeft.Seconds.ToString(), backgroundPos + new Vector2(0, 34), Color.White);

            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }
    }
}
