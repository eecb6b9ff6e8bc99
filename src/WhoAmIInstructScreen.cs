using System;
using XNALibrary;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bible_Trivia_AE
{
    public class WhoAmIInstructScreen : Screen
    {
        Sprite background = new Sprite("Bonus Round//Who Am I//background");
        Sprite clock = new Sprite("Bonus Round//Clock//clock", 4, 10, 140, 140, 37, 37);

        /// <summary>
        /// Reduced by each frame's elapsed game time; Draw shows only its whole-second part.
        /// </summary>
        TimeSpan timeLeft = TimeSpan.FromSeconds(11);

        public WhoAmIInstructScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            // The screen starts in the transition-on state, with the clock animation already
            // playing before content is loaded.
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
            if (timeLeft <= TimeSpan.Zero)
            {
                // Clamped so the displayed seconds stay at 0 rather than going negative while the
                // swap is pending.
                timeLeft = TimeSpan.Zero;

                if (currentScreenState == ScreenState.Active)
                {
                    // Runs only while Active, so the swap is never started during a transition.
                    screenManager.SwapReplace(myName, "WhoAmI");
                    screenManager.LoadScreen("WhoAmI");
                    GameManager.audio.PlaySound("Net Swish");
                }
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // Uses fixed 360 and 720 rather than the screen size, so the slide positions assume a
            // screen 720 pixels high.
            Vector2 backPos = TransitionEffect.slideInAndOut(new Vector2(GameManager.widthOfScreen / 2, -360),
                                                             new Vector2(GameManager.widthOfScreen / 2, 360),
                                                             new Vector2(GameManager.widthOfScreen / 2, 360),
                                                             new Vector2(GameManager.widthOfScreen / 2, 360 + 720),
                                                             transitionPosition, currentScreenState);

            background.Draw(spriteBatch, backPos, Color.White);

            clock.Draw(spriteBatch, backPos + new Vector2(0, 34), Color.White);
            // TimeSpan.Seconds truncates, so 10.6 s left shows "10" and the first frames show
            // "11". The number is drawn at the same point as the clock.
            GameManager.gameText["Main"].Draw(timeLeft.Seconds.ToString(), backPos + new Vector2(0, 34), Color.White);

            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }
    }
}
