/*
 * Shows a popup over a running screen that asks whether to leave for the main menu, using a Yes/No
 * row with wrap-around selection and a sliding panel. Confirming Yes sets StarterGame.drawDots and
 * swaps to MainMenu. Confirming No resumes all sounds and swaps back to the screen named by
 * covering.myName. The selection goes back to No each time the screen is swapped in, and input is
 * read only while the screen is Active.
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
    public class ExitToMainMenuScreen : MenuScreen
    {
        Sprite background = new Sprite("Misc//Exit Confirmation");
        Sprite highlight = new Sprite("Misc//highlight");

        public ExitToMainMenuScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            screenManager = screenMan;
            IsPopup = true;
            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "Yes"));
            menuEntries.Add(new MenuEntry(1, "No"));
            highlight.Scale = new Vector2(0.95f);
            // The default of entry 1 means confirming straight away takes the No branch.
            selectedEntry = 1;
        }

        public override void SwappedHandler()
        {
            // Without this reset, the popup would reopen on whichever entry was selected last
            // time, because the constructor sets the selection only once.
            selectedEntry = 1;
            base.SwappedHandler();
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
            // No selection change or confirmation is handled unless the screen is Active.
            if (currentScreenState != ScreenState.Active)
                return;

            HandleMenuInput(GameManager.mainPlayer.Index);

            // Left/right is applied first through HandleMenuInput, so the switch below sees this
            // frame's selection.
            if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                switch (selectedEntry)
                {
                        case 0:
                        // Only the Yes branch sets drawDots. Sounds are resumed only in the No
                        // branch, so leaving for the menu does not resume the paused audio.
                        StarterGame.drawDots = true;
                        screenManager.SwapScreen(myName, "MainMenu", myName);
                        GameManager.audio.PlaySound("Net Swish");
                        break;
                    case 1:
                        GameManager.audio.ResumeAllSounds();
                        // Swaps back to the screen whose name is covering.myName, which relies on
                        // covering being set while the popup is shown.
                        screenManager.SwapScreen(myName, covering.myName, myName);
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

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // Same four points as the quit screen: above the screen, the centre twice and below
            // it, chosen by transitionPosition and the screen state.
            Vector2 pointOnScreen = TransitionEffect.slideInAndOut(new Vector2(640, -720 / 2), new Vector2(640, 720 / 2),
                new Vector2(640, 720 / 2), new Vector2(640, 720 + 720 / 2), transitionPosition, currentScreenState);

            background.Draw(spriteBatch, pointOnScreen, Color.White);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Yes is highlighted at X 554 and No at X 724. Y is pointOnScreen.Y - 360 + 408,
                // which is 408 when the panel is centred and follows it while sliding.
                switch (selectedEntry)
                {
                    case 0:
                        highlight.Draw(spriteBatch, new Vector2(554, pointOnScreen.Y - 720f / 2f + 408), Color.White);
                        break;
                    case 1:
                        highlight.Draw(spriteBatch, new Vector2(724, pointOnScreen.Y - 720f / 2f + 408), Color.White);
                        break;
                }
            }

            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
    }
}
