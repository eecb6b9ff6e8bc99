/*
 * Runs the trial purchase prompt, a two-choice Yes/No menu that starts on No. Left and Right cycle
 * the choice. A on Yes opens the marketplace if the main player may buy content, and A on No swaps
 * to player selection with new CONTINUE and BACK prompts. Back or B returns to the main menu
 * instead. Draw slides the background and places a highlight under the chosen answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

namespace Bible_Trivia_AE
{
    public class TrialScreen : MenuScreen
    {
        private Sprite background = new Sprite("Trial//Purchase Screen");

        private Sprite highlight = new Sprite("Misc//highlight");

        public TrialScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            screenManager = screenMan;

            menuEntries = new List<MenuEntry>();

            menuEntries.Add(new MenuEntry(0, "Yes"));
            menuEntries.Add(new MenuEntry(1, "No"));

            highlight.Scale = new Vector2(.95f);

            // Defaults to No (index 1), so an A pressed straight away continues the trial rather
            // than opening the marketplace.
            selectedEntry = 1;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            // The sprites load through the shared GameManager.content manager, while the base
            // class receives the manager passed in.
            background.LoadContent(GameManager.content);
            highlight.LoadContent(GameManager.content);

            base.LoadContent(content);
        }

        public override void HandleInput()
        {
            if (currentScreenState != Screen.ScreenState.Active) return;
            // The selection moves before Back or A are checked, so an A in the same frame acts on
            // the new choice.
            HandleMenuInput(GameManager.mainPlayer.Index);

            // Back Button
            if (GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.Back)
                || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.B))
            {
                screenManager.SwapScreen(myName, "MainMenu");
                GameManager.audio.PlaySound("Net Swish");

                // Returning to the menu sets the static drawDots flag and replaces the prompts
                // with a single CONTINUE, built without the Justification argument the other
                // prompts pass.
                StarterGame.drawDots = true;
                (GameManager.game as StarterGame).ChangeControls(new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630),
                    new Vector2(160, 630), new Color(255, 255, 255)));
            }

            // Select Button
            if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                switch (selectedEntry)
                {
                    case (0):       // Purchase Main Game
                        // A player who cannot buy content, or any exception thrown while opening
                        // the marketplace, gets the "Wrong" sound and leaves the screen where it
                        // is.
                        if (GameManager.mainPlayer.IsAbleToPurchaseContent())       // Can the player purchase content?
                        {
                            try
                            {
                                Guide.ShowMarketplace(GameManager.mainPlayer.Index);
                            }
                            catch (Exception)
                            {
                                GameManager.audio.PlaySound("Wrong");
                            }
                        }
                        else
                        {
                            GameManager.audio.PlaySound("Wrong");
                        }
                        break;
                    case (1):       // Continue to player selection
                        screenManager.SwapScreen(myName, "ChoosePlayers", myName);
                        ((screenManager.ScreenList["ChoosePlayers"] as ChoosePlayersScreen)).ResetFade();
                        GameManager.audio.PlaySound("Net Swish");

                        SlideInControl continueButton = new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630),
                            new Vector2(160, 630), new Color(255, 255, 255), Text.Justification.Center);

                        SlideInControl backButton = new SlideInControl(SlideInControl.ButtonType.b, "BACK", new Vector2(160, 630),
                            new Vector2(340, 630), new Color(255, 255, 255), Text.Justification.Center);

                        (GameManager.game as StarterGame).ChangeControls(
                            continueButton,
                            backButton);
                        break;
                }
            }

            base.HandleInput();
        }

        public override void HandleMenuInput(PlayerIndex player)
        {
            if (GameManager.input.KeyPressed(Keys.Left)
                || GameManager.input.ButtonPressed(player, Buttons.DPadLeft)
                || GameManager.input.ThumbStickTimedLeft(player))
            {
                // With two entries, both directions act as a toggle: from 0, Left gives -1, which
                // wraps to 1, and from 1, Right gives 2, which wraps to 0.
                selectedEntry--;
                GameManager.audio.PlaySound("Click");
            }
            if (GameManager.input.KeyPressed(Keys.Right) || GameManager.input.ButtonPressed(player, Buttons.DPadRight)
                || GameManager.input.ThumbStickTimedRight(player))
            {
                selectedEntry++;
                GameManager.audio.PlaySound("Click");
            }

            if (selectedEntry < 0)
                selectedEntry = menuEntries.Count - 1;
            if (selectedEntry > menuEntries.Count - 1)
                selectedEntry = 0;
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();
            // Input is handled before base.Update, as on the other screens.
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            Vector2 position = TransitionEffect.slideInAndOut(new Vector2(640, -360), new Vector2(640, 360),
                new Vector2(640, 360), new Vector2(640, 360 * 3), transitionPosition, currentScreenState);

            background.Draw(spriteBatch, position, Color.White);

            // At rest (position.Y 360), the highlight sits at (554, 463) for Yes and (724, 463)
            // for No, and it moves up and down with the slide.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                switch (selectedEntry)
                {
                    case (0):
                        highlight.Draw(spriteBatch, new Vector2(125 + 429, position.Y - 360 + 463), Color.White);
                        break;
                    case (1):
                        highlight.Draw(spriteBatch, new Vector2(338 + 386, position.Y - 360 + 463), Color.White);
                        break;
                }
            }

            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
    }
}
