/*
 * Runs the main menu: a row of five choices (Play, Options, Other Games, Credits, Exit) plus a
 * separate "Become a Christian" button below them, all addressed by selectedEntry 0 to 5.
 * HandleMenuInput moves the selection: Left and Right cycle the row, and Up or Down toggles
 * between the row and the lower button. HandleInput then acts on A by swapping to the chosen
 * screen, playing a swish and installing that screen's bottom prompts, while Back opens the exit
 * confirmation. Draw slides the background and places a highlight at the selected entry's fixed
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace Bible_Trivia_AE
{
    public class MainMenuScreen : MenuScreen
    {
        /// <summary>
        /// The values match entry indices 0 to 4. The lower button at index 5 has no member, and
        /// the input code switches on the raw numbers.
        /// </summary>
        public enum Controls { Play, Options, AnimateAbom, Credits, Exit };

        /// <summary>
        /// Holds the row entry that was selected before Up or Down jumped to entry 5, so the next
        /// Up or Down can return to it.
        /// </summary>
        int prevSelectedEntry;

        Sprite background = new Sprite("Main Menu//Main Menu");
        Sprite highlight = new Sprite("Misc//highlight");
        Sprite BecomeAChristian = new Sprite("Main Menu//How to become a Christian");
        Sprite BecomeAChristianHighlight = new Sprite("Main Menu//How to become a Christian highlight");

        public MainMenuScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            // Starts in TransitionOn so the first frames slide in, and HandleInput ignores input
            // until the state becomes Active.
            currentScreenState = ScreenState.TransitionOn;

            // List order is the index order used by selectedEntry, the A switch and the highlight
            // positions in Draw; indices 0 to 4 are the row and 5 is the lower button.
            menuEntries = new List<MenuEntry>();

            menuEntries.Add(new MenuEntry(0, "Play"));
            menuEntries.Add(new MenuEntry(1, "Options"));
            menuEntries.Add(new MenuEntry(2, "Other Games"));
            menuEntries.Add(new MenuEntry(3, "Credits"));
            menuEntries.Add(new MenuEntry(4, "Exit"));

            menuEntries.Add(new MenuEntry(5, "Become a Christian"));

            // Shrinks the row highlight to 95 percent; the lower button has its own highlight
            // sprite, which is not scaled.
            highlight.Scale = new Vector2(.95f);

        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            background.LoadContent(content);
            highlight.LoadContent(content);
            BecomeAChristian.LoadContent(content);
            BecomeAChristianHighlight.LoadContent(content);
            base.LoadContent(content);
        }

        public override void SwappedHandler()
        {
            base.SwappedHandler();
        }

        public override void HandleInput()
        {
            if (currentScreenState != Screen.ScreenState.Active) return;
            // Back Button
            if (GameManager.input.KeyPressed(Keys.Back) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.Back))
            {
                GameManager.screens.SwapScreen(myName, "ExitConfirmation");
                GameManager.audio.PlaySound("Net Swish");
            }

            // The selection moves before A is checked, so a move and an A in the same frame act on
            // the new entry.
            HandleMenuInput(GameManager.mainPlayer.Index);

            if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                // Each case swaps to its screen, passing this screen's name as a third argument,
                // then sets the bottom prompts: CONTINUE and Back for Play, CONTINUE and SELECT
                // for Options, CONTINUE alone for Other Games, Credits and Exit, and NEXT for
                // Become a Christian.
                switch (selectedEntry)
                {
                    case (0):
                        screenManager.SwapScreen(myName, "ObjectofGame", myName);
                        GameManager.audio.PlaySound("Net Swish");

                        // Button positions chain along y 630: the second prompt's first point, x
                        // 160, is the first prompt's second point, and its second point is x 340.
                        SlideInControl continueButton = new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630),
                            new Vector2(160, 630), new Color(255, 255, 255), Text.Justification.Center);

                        SlideInControl backButton = new SlideInControl(SlideInControl.ButtonType.b, "Back", new Vector2(160, 630),
                            new Vector2(340, 630), new Color(255, 255, 255), Text.Justification.Center);
                        (GameManager.game as StarterGame).ChangeControls(continueButton, backButton);
                        break;
                    case (1):
                        screenManager.SwapScreen(myName, "Options", myName);
                        GameManager.audio.PlaySound("Net Swish");

                        SlideInControl continueButton1 = new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630),
                            new Vector2(160, 630), new Color(255, 255, 255), Text.Justification.Center);

                        SlideInControl selectButton1 = new SlideInControl(SlideInControl.ButtonType.x, "SELECT", new Vector2(160, 630),
                            new Vector2(340, 630), new Color(255, 255, 255), Text.Justification.Center);
                        (GameManager.game as StarterGame).ChangeControls(continueButton1, selectButton1);

                        break;
                    case (2):
                        screenManager.SwapScreen(myName, "Other", myName);
                        GameManager.audio.PlaySound("Net Swish");

                        SlideInControl backButton2 = new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630),
                            new Vector2(160, 630), new Color(255, 255, 255), Text.Justification.Center);
                        (GameManager.game as StarterGame).ChangeControls(backButton2);
                        break;
                    case (3):
                        screenManager.SwapScreen(myName, "Credits", myName);
                        GameManager.audio.PlaySound("Net Swish");

                        SlideInControl backButton3 = new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630),
                            new Vector2(160, 630), new Color(255, 255, 255), Text.Justification.Center);
                        (GameManager.game as StarterGame).ChangeControls(backButton3);

                        break;
                    case (4):
                        screenManager.SwapScreen(myName, "ExitConfirmation", myName);
                        GameManager.audio.PlaySound("Net Swish");

                        SlideInControl backButton4 = new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630),
                            new Vector2(160, 630), new Color(255, 255, 255), Text.Justification.Center);
                        (GameManager.game as StarterGame).ChangeControls(backButton4);

                        break;
                    case (5):
                        screenManager.SwapScreen(myName, "BecomeAChristian", myName);
                        GameManager.audio.PlaySound("Net Swish");

                        SlideInControl backButton5 = new SlideInControl(SlideInControl.ButtonType.a, "NEXT", new Vector2(0, 630),
                            new Vector2(160, 630), new Color(255, 255, 255), Text.Justification.Center);
                        (GameManager.game as StarterGame).ChangeControls(backButton5);

                        break;
                }
            }

            base.HandleInput();
        }

        public override void HandleMenuInput(PlayerIndex player)
        {
            // Left and Right cycle only within the row, so from 0 Left wraps to 4. From the lower
            // button (5), Left goes to 4, and Right goes to 6, which the check below wraps to 0.
            if (GameManager.input.KeyPressed(Keys.Left) || GameManager.input.ButtonPressed(player, Buttons.DPadLeft)
                || GameManager.input.ThumbStickTimedLeft(player))
            {
                selectedEntry--;
                GameManager.audio.PlaySound("Click");
                
                if (selectedEntry < 0)
                    selectedEntry = 4;
            }
            if (GameManager.input.KeyPressed(Keys.Right) || GameManager.input.ButtonPressed(player, Buttons.DPadRight) ||
                GameManager.input.ThumbStickTimedRight(player))
            {
                selectedEntry++;
                GameManager.audio.PlaySound("Click");
                if (selectedEntry > 4)
                    selectedEntry = 0;
            }

            if (GameManager.input.KeyPressed(Keys.Down) || GameManager.input.ButtonPressed(player, Buttons.DPadDown) ||
                GameManager.input.ThumbStickTimedDown(player))
            {
                // Down toggles between the row and the lower button: from a row entry it remembers
                // that entry and jumps to 5, and from 5 it returns to the remembered entry. For
                // example, from 3, Down gives 5 and a second Down gives 3 again.
                if (selectedEntry != 5)
                {
                    prevSelectedEntry = selectedEntry;
                    selectedEntry = 5;
                    GameManager.audio.PlaySound("Click");
                }
                else
                {
                    selectedEntry = prevSelectedEntry;
                    GameManager.audio.PlaySound("Click");
                }
            }

            // Up behaves exactly like Down, so either direction toggles between the row and the
            // lower button.
            if (GameManager.input.KeyPressed(Keys.Up) || GameManager.input.ButtonPressed(player, Buttons.DPadUp) ||
                                 GameManager.input.ThumbStickTimedUp(player))
            {
                if (selectedEntry != 5)
                {
                    prevSelectedEntry = selectedEntry;
                    selectedEntry = 5;
                    GameManager.audio.PlaySound("Click");
                }
                else
                {
                    selectedEntry = prevSelectedEntry;
                    GameManager.audio.PlaySound("Click");
                }
            }

            // Wraps over the full six-entry list, so a negative value ends at 5 and a value above
            // 5 ends at 0.
            if (selectedEntry < 0)
                selectedEntry = menuEntries.Count - 1;
            if (selectedEntry > menuEntries.Count - 1)
                selectedEntry = 0;
        }

        public override void Update(GameTime gameTime)
        {
            // Input is read before base.Update, so it sees the screen state left by the last
            // frame.
            HandleInput();

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // Only the y coordinate moves during the slide, and each highlight below adds
            // position.Y - 360 so it travels with the background.
            Vector2 position = TransitionEffect.slideInAndOut(new Vector2(640, -360), new Vector2(640, 360),
                new Vector2(640, 360), new Vector2(640, 360 * 3), transitionPosition, currentScreenState);

            background.Draw(spriteBatch, position, Color.White);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                // At rest (position.Y 360), row highlights sit at y 408 with x 288, 464, 633, 808
                // and 975 for entries 0 to 4. Entry 5 uses its own highlight at (640, 580).
                switch (selectedEntry)
                {
                    case (0):
                        highlight.Draw(spriteBatch, new Vector2(205 + 83, position.Y - 360 + 408), Color.White);
                        break;
                    case (1):
                        highlight.Draw(spriteBatch, new Vector2(464, position.Y - 360 + 408), Color.White);
                        break;
                    case (2):
                        highlight.Draw(spriteBatch, new Vector2(633, position.Y - 360 + 408), Color.White);
                        break;
                    case (3):
                        highlight.Draw(spriteBatch, new Vector2(808, position.Y - 360 + 408), Color.White);
                        break;
                    case (4):
                        highlight.Draw(spriteBatch, new Vector2(975, position.Y - 360 + 408), Color.White);
                        break;
                    case (5):
                        BecomeAChristianHighlight.Draw(spriteBatch, new Vector2(640, position.Y - 360 + 580), Color.White);
                        break;

                }
            }

            // The lower button is drawn after its highlight, so it lies on top of it, and it is
            // drawn whether or not it is selected.
            BecomeAChristian.Draw(spriteBatch, new Vector2(640, position.Y - 360 + 580), Color.White);

            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
    }
}
