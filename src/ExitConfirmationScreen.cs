/*
 * Asks whether to quit the game through a two-entry Yes/No row that left/right input moves and A
 * confirms. Choosing No swaps back to MainMenu. Choosing Yes stops all sounds, plays "Thanks",
 * passes StarterGame an empty SlideInControl array and starts an eight-second countdown, and
 * Update calls Game.Exit when it ends. Draw slides the panel with the screen transition and puts
 * the highlight under the selected entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using XNALibrary;

namespace Bible_Trivia_AE
{
    public class ExitConfirmationScreen : MenuScreen
    {
        Sprite background = new Sprite("Misc//Exit Confirmation");
        Sprite highlight = new Sprite("Misc//highlight");

        /// <summary>
        /// Countdown to exit; Update only decrements it while exitting is true, and confirming Yes
        /// resets it to eight seconds.
        /// </summary>
        TimeSpan exitTime = TimeSpan.FromSeconds(8);
        bool exitting = false;

        public ExitConfirmationScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            screenManager = screenMan;
            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "Yes"));
            menuEntries.Add(new MenuEntry(1, "No"));

            highlight.Scale = new Vector2(0.95f);

            // Starts on entry 1, "No", so confirming without moving the selection returns to the
            // main menu instead of quitting.
            selectedEntry = 1;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent(ContentManager content)
        {
            background.LoadContent(GameManager.content);
            highlight.LoadContent(GameManager.content);

            base.LoadContent(content);
        }

        public override void HandleInput()
        {
            // Input is ignored while the screen is not Active, but Update keeps running the exit
            // countdown either way.
            if (currentScreenState != ScreenState.Active)
                return;

            HandleMenuInput(GameManager.mainPlayer.Index);

            // The selection is updated before the confirm check, so a left/right press and an A
            // press in the same frame act on the new selection.
            if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                switch (selectedEntry)
                {
                    case 0:
                        // This guard makes repeated Yes confirmations during the countdown do
                        // nothing, so the timer is not pushed back to eight seconds and "Thanks"
                        // is not restarted.
                        if (!exitting)
                        {
                            exitTime = TimeSpan.FromSeconds(8);
                            exitting = true;
                            GameManager.audio.StopAllSounds(false);
                            GameManager.audio.PlaySound("Thanks");
                            (GameManager.game as StarterGame).ChangeControls(new SlideInControl[0]);
                        }
                        break;
                    case 1:
                        GameManager.screens.SwapScreen(myName, "MainMenu", myName);
                        GameManager.audio.PlaySound("Net Swish");
                        break;
                }
            }

            base.HandleInput();
        }

        public override void HandleMenuInput(PlayerIndex player)
        {
            if (GameManager.input.KeyPressed(Keys.Left) || GameManager.input.ButtonPressed(player, Buttons.DPadLeft) 
                || GameManager.input.ThumbStickTimedLeft(player, false))
            {
                selectedEntry--;
                GameManager.audio.PlaySound("Click");
            }
            if (GameManager.input.KeyPressed(Keys.Right) || GameManager.input.ButtonPressed(player, Buttons.DPadRight) 
                || GameManager.input.ThumbStickTimedRight(player, false))
            {
                selectedEntry++;
                GameManager.audio.PlaySound("Click");
            }

            // Wraps at both ends: with two entries, -1 becomes 1 and 2 becomes 0.
            if (selectedEntry < 0)
                selectedEntry = menuEntries.Count - 1;

            if (selectedEntry > menuEntries.Count - 1)
                selectedEntry = 0;
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();

            if (exitting)
            {
                // The elapsed frame time is subtracted each update, and <= makes the exit fire on
                // the frame the time reaches or passes zero, about 480 frames at 60 per second.
                exitTime -= gameTime.ElapsedGameTime;

                if (exitTime <= TimeSpan.Zero)
                {
                    GameManager.game.Exit();
                }
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // Passes the point above the screen (Y -360), the centre twice and the point below it
            // (Y 1080), with transitionPosition and the screen state, to place the panel during
            // transitions.
            Vector2 pointOnScreen = TransitionEffect.slideInAndOut(new Vector2(640, -720 / 2), new Vector2(640, 720 / 2),
                new Vector2(640, 720 / 2), new Vector2(640, 720 + 720 / 2), transitionPosition, currentScreenState);

            background.Draw(spriteBatch, pointOnScreen, Color.White);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Highlight X depends only on selectedEntry, 554 under Yes and 724 under No. Y is
                // pointOnScreen.Y - 360 + 408, so it is 408 when the panel is centred at Y 360 and
                // moves with the panel while it slides.
                switch (selectedEntry)
                {
                    case 0:
                        highlight.Draw(spriteBatch, new Vector2(554, pointOnScreen.Y - 720f/2f + 408), Color.White);
                        break;
                    case 1:
                        highlight.Draw(spriteBatch, new Vector2(724, pointOnScreen.Y - 720f/2f + 408), Color.White);
                        break;
                }
            }

            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
    }
}
