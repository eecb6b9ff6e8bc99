/*
 * Shows a loading screen with a black backdrop and a "Loading" message. The message gains a dot
 * every second and wraps back to no dots after three. Transitions on and off each take two
 * seconds, and every draw fades with TransitionPosition. DrawThreaded draws the screen manager's
 * screens first, then overlays the backdrop, the message and a scripture verse, and presents the
 * back buffer itself.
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
    public class LoadLivingRoomScreen : LoadingScreen
    {
        Sprite back = new Sprite("Cover//Black Screen");
        /// <summary>
        /// Time left until the next dot changes. It is reset to one second after each step.
        /// </summary>
        TimeSpan dotsInterval = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Starts with one dot, so the first change, after a second, gives "Loading..".
        /// </summary>
        string loadingMessage = "Loading.";

        public LoadLivingRoomScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            transitionOnTime = TimeSpan.FromSeconds(2);
            transitionOffTime = TimeSpan.FromSeconds(2);
        }

        public override void LoadContent(ContentManager content)
        {
            back.LoadContent(content);
            
            base.LoadContent(content);
        }

        public override void Update(GameTime gameTime)
        {
            UpdateDots(gameTime);

            base.Update(gameTime);
        }

        private void UpdateDots(GameTime gameTime)
        {
            dotsInterval -= gameTime.ElapsedGameTime;
            if (dotsInterval < TimeSpan.Zero)
            {
                // Cycles Loading, Loading., Loading.., Loading..., then back to Loading. Each step
                // rearms the one-second timer.
                switch (loadingMessage)
                {
                    case "Loading":
                        loadingMessage = "Loading.";
                        dotsInterval = TimeSpan.FromSeconds(1);
                        break;
                    case "Loading.":
                        loadingMessage = "Loading..";
                        dotsInterval = TimeSpan.FromSeconds(1);
                        break;
                    case "Loading..":
                        loadingMessage = "Loading...";
                        dotsInterval = TimeSpan.FromSeconds(1);
                        break;
                    case "Loading...":
                        loadingMessage = "Loading";
                        dotsInterval = TimeSpan.FromSeconds(1);
                        break;
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();
            back.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White * TransitionPosition);
            spriteBatch.End();
	    
            base.Draw(spriteBatch, primBatch);
        }

        public override void DrawThreaded(SpriteBatch spriteBatch, PrimitiveBatch primitiveBatch, GameTime gameTime)
        {
            // The screen manager draws first, so the loading overlay lands on top of whatever it
            // drew.
            screenManager.Draw(spriteBatch, primitiveBatch, gameTime);

            spriteBatch.Begin();
            back.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White * TransitionPosition);
            // The message is centred on x 565 near the bottom and the verse on the middle of the
            // screen. Both use the Score font and fade with the transition, like the backdrop.
            GameManager.gameText["Score"].Draw(loadingMessage, new Vector2(565, 600), Color.White * TransitionPosition, 0, Text.Justification.Center);
            string verse = @"""All Scripture is given by inspiration of God,
 and is profitable for doctrine, for reproof,
 for correction, for instruction in righteousness,
 that the man of God may be complete,
 thoroughly equipped for every good work.""
-2 Timothy 3:16-17";
            GameManager.gameText["Score"].Draw(verse, new Vector2(640, 360), Color.White * TransitionPosition, 0, Text.Justification.Center);
            spriteBatch.End();

            // present the back buffer
            GameManager.graphics.GraphicsDevice.Present();

            base.DrawThreaded(spriteBatch, primitiveBatch, gameTime);
        }
    }
}
