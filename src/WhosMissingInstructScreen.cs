/*
 * Shows a background with a clock animation and a seconds countdown. When the countdown ends, the
 * screen replaces itself with the WhosMissing screen and loads it. HandleInput checks only the
 * active state and acts on no buttons.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;

namespace Bible_Trivia_AE
{
    public class WhosMissingInstructScreen : Screen
    {
        Sprite background = new Sprite("Bonus Round//Who's missing//background");
        Sprite clock = new Sprite("Bonus Round//Clock//clock", 4, 10, 140, 140, 37, 37);

        /// <summary>
        /// Counts down from 11 seconds. The text shows timeLeft.Seconds, which reads 10 once any
        /// time has passed (10.999 s shows 10) and 0 during the last second.
        /// </summary>
        TimeSpan timeLeft = TimeSpan.FromSeconds(11);

        public WhosMissingInstructScreen(ScreenManager screenMan)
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
            // Unloads everything this screen's content manager has loaded before the base cleanup
            // runs.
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
                timeLeft = TimeSpan.Zero;
                // timeLeft is held at zero once it runs out, so the swap, the load and the sound
                // happen only while the screen is Active.
                if (currentScreenState == ScreenState.Active)
                {
                    screenManager.SwapReplace(myName, "WhosMissing");
                    screenManager.LoadScreen("WhosMissing");
                    GameManager.audio.PlaySound("Net Swish");
                }
            }
            
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            Vector2 pos = TransitionEffect.slideInAndOut(new Vector2(640, -360), new Vector2(640, 360), new Vector2(640, 360), new Vector2(640, 1080), transitionPosition, currentScreenState);
            background.Draw(spriteBatch, pos, Color.White);
            // The clock and the number share one offset from the background, so both slide in and
            // out with it.
            clock.Draw(spriteBatch, pos + new Vector2(0,  34), Color.White);
            GameManager.gameText["Main"].Draw(timeLeft.Seconds.ToString(), pos + new Vector2(0, 34), Color.White);

            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }        
    }
}
