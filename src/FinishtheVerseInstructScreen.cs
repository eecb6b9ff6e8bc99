/*
 * Shows the Finish the Verse instructions with an animated clock and a seconds countdown for about
 * eleven seconds, then replaces itself with the "Verse" screen. Update drives both the clock
 * animation and timeLeft, and Draw places the clock and the seconds number at the same offset
 * below the sliding background.
 */
using System;
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;


namespace Bible_Trivia_AE
{
    public class FinishtheVerseInstructScreen : Screen
    {
        Sprite background = new Sprite(@"Bonus Round//Finish the Verse//background");
        Sprite clock = new Sprite(@"Bonus Round//Clock//clock", 4, 10, 140, 140, 37, 37f);

        /// <summary>
        /// Update counts this down by frame time; Draw shows only its whole-seconds part, so 10.7
        /// seconds left shows as 10.
        /// </summary>
        TimeSpan timeLeft = TimeSpan.FromSeconds(11);

        public FinishtheVerseInstructScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            currentScreenState = ScreenState.TransitionOn;

            clock.Play( 10, false);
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
            // Unloads everything loaded through this screen's content manager before the base
            // class runs its own unload.
            content.Unload();
            base.UnloadContent();
        }

        public override void SwappedHandler()
        {
            base.SwappedHandler();
        }

        public override void HandleInput()
        {
            if (currentScreenState != Screen.ScreenState.Active) return;


            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();

            clock.Update(gameTime);

            timeLeft -= gameTime.ElapsedGameTime;

            // The timer keeps running during the slide-on transition. Once it reaches zero it is
            // clamped there so Draw shows 0, and the swap is made only while the screen is Active.
            if (timeLeft <= TimeSpan.Zero)
            {
                timeLeft = TimeSpan.Zero;

                if(currentScreenState == ScreenState.Active)
                {
                    screenManager.SwapReplace(myName, "Verse");
                    screenManager.LoadScreen("Verse");
                    GameManager.audio.PlaySound("Net Swish");
                }
            }
 
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            Vector2 position = TransitionEffect.slideInAndOut(new Vector2(640, -360), new Vector2(640, 360),
                new Vector2(640, 360), new Vector2(640, 360 * 3), transitionPosition, currentScreenState);

            background.Draw(spriteBatch, position, Color.White);
            clock.Draw(spriteBatch, position + new Vector2(0, 34), Color.White);
            GameManager.gameText["Main"].Draw(timeLeft.Seconds.ToString(), position + new Vector2(0, 34), Color.White);

            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
    }
}
