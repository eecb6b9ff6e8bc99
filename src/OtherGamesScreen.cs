/*
 * Shows a two-row, five-column menu of ten entries over a background that slides in and out with
 * the screen transition, and returns to the main menu on A or Back. Each frame, Update calls
 * HandleInput. HandleInput first moves selectedEntry through HandleMenuInput's grid wrapping, then
 * acts on button presses, and only then runs the base handling. Draw reads the same selectedEntry
 * to place one highlight sprite over the chosen cell and a caption between the rows. Both are
 * offset by the background's slide, so they move together. Both sprites get their content in
 * LoadContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;
using XNALibrary;

namespace Bible_Trivia_AE
{
    public class OtherGamesScreen : MenuScreen
    {
        /// <summary>
        /// Full-screen background, drawn centred on the position that the transition slide
        /// computes.
        /// </summary>
        private Sprite background = new Sprite("Other Games//Other Games");
        /// <summary>
        /// A single highlight sprite is reused for whichever cell is selected. It is moved in Draw,
        /// never duplicated.
        /// </summary>
        private Sprite highlight = new Sprite("Misc//highlight");


        public OtherGamesScreen(ScreenManager screenMan) :
            base(screenMan)
        {
            // Create our menu entries.
            menuEntries = new List<MenuEntry>();
            // Entries are added in row order: indices 0 to 4 form the top row and 5 to 9 the
            // bottom row. HandleMenuInput's wrap numbers and Draw's positions both assume this
            // layout.
            menuEntries.Add(new MenuEntry(0, "Ice"));
            menuEntries.Add(new MenuEntry(1, "Ye Olde'"));
            menuEntries.Add(new MenuEntry(0, "Bible"));
            menuEntries.Add(new MenuEntry(1, "Gma"));
            menuEntries.Add(new MenuEntry(0, "Gma Winter"));
            menuEntries.Add(new MenuEntry(1, "Bunny"));
            menuEntries.Add(new MenuEntry(0, "Battle"));
            menuEntries.Add(new MenuEntry(1, "Mouse"));
            menuEntries.Add(new MenuEntry(0, "Biblets"));
            menuEntries.Add(new MenuEntry(1, "Hang"));

            // Scaled once here, so every later Draw call uses the reduced size.
            highlight.Scale = new Vector2(0.9f);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent(ContentManager content)
        {
            // Both sprites load before the base content.
            background.LoadContent(content);
            highlight.LoadContent(content);
            base.LoadContent(content);
        }

        public override void HandleInput()
        {
            // Only an Active screen reacts. In any other state, navigation, the presses below and
            // base.HandleInput are all skipped.
            if (currentScreenState != ScreenState.Active) { return; }
            // Navigation runs first, so the A checks below see the cell chosen in this same frame.
            HandleMenuInput(GameManager.mainPlayer.Index);
            //Select
            if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                // A leaves for the main menu and slides in a CONTINUE prompt for the A button,
                // from x 0 to x 160 at y 630.
                GameManager.screens.SwapScreen(myName, "MainMenu", myName);
                GameManager.audio.PlaySound("Net Swish");
                (GameManager.game as StarterGame).ChangeControls(new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630), new Vector2(160, 630), Color.White));
            }
            //Back
            if (GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.Back))
            {
                // Back uses the two-argument swap. Unlike A, it sets StarterGame.drawDots and
                // leaves the controls prompt unchanged.
                screenManager.SwapScreen(myName, "MainMenu");
                GameManager.audio.PlaySound("Net Swish");
                StarterGame.drawDots = true;
            }
            //Confirm Selection
            if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                // This uses the same condition as the first A test, so it runs in the same frame
                // that the swap to the main menu was started.
                switch (selectedEntry)
                {
                    case 0:
                        #region ICE
                        break;
                        #endregion
                    case 1:
                        #region HANGMAN
                        break;
                        #endregion
                    case 2:
                        #region TRIVIA
                        break;
                        #endregion
                    case 3:
                        #region GRANDMA
                        break;
                        #endregion
                    case 4:
                        #region WINTER
                        break;
                        #endregion
                    case 5:
                        #region BUNNY
                        break;
                        #endregion
                    case 6:
                        #region BACKYARD
                        break;
                        #endregion
                    case 7:
                        #region MOUSE
                        break;
                        #endregion
                    case 8:
                        #region BIBLETS
                        break;
                        #endregion
                    case 9:
                        #region HANG
                        break;
                        #endregion
                    default: break;
                }//close switch                
            }//close if
            //--------------------------------------
            base.HandleInput();
        }

        /// <summary>
        /// Treats the ten entries as a 2×5 grid. Left and right wrap within a row, and up and down
        /// jump between rows. Every move plays the Click sound, even when it wraps.
        /// </summary>
        public override void HandleMenuInput(PlayerIndex player)
        {
            //Left
            if (GameManager.input.KeyPressed(Keys.Left) ||
                GameManager.input.ButtonPressed(player, Buttons.DPadLeft) ||
                GameManager.input.ThumbStickTimedLeft(player, false))
            {
                // Left from 0 gives -1, which jumps to 4, the end of the top row. Left from 5
                // gives 4, which jumps to 9, the end of the bottom row.
                selectedEntry--;
                GameManager.audio.PlaySound("Click");
                if (selectedEntry == -1)
                {
                    selectedEntry = 4;
                }
                else if (selectedEntry == 4)
                {
                    selectedEntry = 9;
                }
            }
            //-------------------------------------
            //Right
            if (GameManager.input.KeyPressed(Keys.Right) ||
                GameManager.input.ButtonPressed(player, Buttons.DPadRight) ||
                GameManager.input.ThumbStickTimedRight(player, false))
            {
                // Right mirrors Left. From 4 it gives 5, which jumps back to 0. From 9 it gives
                // 10, which jumps back to 5.
                selectedEntry++;
                GameManager.audio.PlaySound("Click");
                if (selectedEntry == 10)
                {
                    selectedEntry = 5;
                }
                else if (selectedEntry == 5)
                {
                    selectedEntry = 0;
                }
            }
            //-------------------------------------
            //Up
            if (GameManager.input.KeyPressed(Keys.Up) ||
                GameManager.input.ButtonPressed(player, Buttons.DPadUp) ||
                GameManager.input.ThumbStickTimedUp(player, false))
            {
                // Up subtracts five to change row and adds ten to wrap into the bottom row. For
                // example, 2 becomes -3, then 7.
                selectedEntry -= 5;
                GameManager.audio.PlaySound("Click");
                if (selectedEntry < 0)
                {
                    selectedEntry += 10;
                }
            }
            //-------------------------------------
            //Down
            if (GameManager.input.KeyPressed(Keys.Down) ||
                GameManager.input.ButtonPressed(player, Buttons.DPadDown) ||
                GameManager.input.ThumbStickTimedDown(player, false))
            {
                // Down adds five and wraps back by ten. For example, 7 becomes 12, then 2. The
                // test reads menuEntries.Count, but the step sizes assume ten entries.
                selectedEntry += 5;
                GameManager.audio.PlaySound("Click");
                if (selectedEntry > menuEntries.Count - 1)
                {
                    selectedEntry -= 10;
                }
            }
            //-------------------------------------
            if (selectedEntry < 0) { selectedEntry = menuEntries.Count - 1; }
            // A final range guard sends anything below 0 to the last index and anything past the
            // end to 0. This keeps both switches on a valid index.
            if (selectedEntry > menuEntries.Count - 1) { selectedEntry = 0; }
        }

        /// <summary>
        /// Input is handled before the base update each frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            HandleInput();       
            base.Update(gameTime);
        }   

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            // One Begin/End pair wraps the background, the highlight and the caption.
            spriteBatch.Begin();
            //Draw background
            Vector2 pos = TransitionEffect.slideInAndOut(new Vector2(640, -360), new Vector2(640, 360), new Vector2(640, 360), new Vector2(640, 1080), transitionPosition, currentScreenState);
            // pos rests at (640, 360) and slides between points above and below. Every later y
            // uses pos.Y - 360, which is 0 at rest, so the highlight and caption follow the
            // background.
            background.Draw(spriteBatch, pos, Color.White);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                switch (selectedEntry)
                {
                    case 0://Ice
                        // Highlight x offsets from 640 (-325, -161, +1, +164, +328) mark the five
                        // columns. y 300 is the top row and 494 the bottom row. The caption for
                        // every entry sits at x 640, y 395, between the rows.
                        highlight.Draw(spriteBatch, new Vector2(640 - 325, pos.Y - 360 + 300), Color.White);
                        GameManager.gameText["Other Games"].Draw("Icebreaker", new Vector2(640, pos.Y - 360 + 395), Color.Black);
                        break;
                    case 1://HangmanGame
                        highlight.Draw(spriteBatch, new Vector2(640 - 161, pos.Y - 360 + 300), Color.White);
                        GameManager.gameText["Other Games"].Draw("Ye Olde' Hangman Game", new Vector2(640, pos.Y - 360 + 395), Color.Black);
                        break;
                    case 2://Trivia
                        highlight.Draw(spriteBatch, new Vector2(640 + 1, pos.Y - 360 + 300), Color.White);
                        GameManager.gameText["Other Games"].Draw("Bible Trivia", new Vector2(640, pos.Y - 360 + 395), Color.Black);
                        break;
                    case 3://Grandma
                        highlight.Draw(spriteBatch, new Vector2(640 + 164, pos.Y - 360 + 300), Color.White);
                        GameManager.gameText["Other Games"].Draw("A Day at Grandma's House", new Vector2(640, pos.Y - 360 + 395), Color.Black);
                        break;
                    case 4:
                        highlight.Draw(spriteBatch, new Vector2(640 + 328, pos.Y - 360 + 300), Color.White);
                        GameManager.gameText["Other Games"].Draw("A Day at Gma's House in Winter", new Vector2(640, pos.Y - 360 + 395), Color.Black);
                        break;
                    //-----------------------------------
                    case 5:
                        highlight.Draw(spriteBatch, new Vector2(640 - 325, pos.Y - 360 + 494), Color.White);
                        GameManager.gameText["Other Games"].Draw("The Bunny Game", new Vector2(640, pos.Y - 360 + 395), Color.Black);
                        break;
                    case 6:
                        highlight.Draw(spriteBatch, new Vector2(640 - 161, pos.Y - 360 + 494), Color.White);
                        // Captions for indices 6 to 9 are drawn with the "Main" text entry rather
                        // than "Other Games".
                        GameManager.gameText["Main"].Draw("Backyard Battles", new Vector2(640, pos.Y - 360 + 395), Color.Black);
                        break;
                    case 7:
                        highlight.Draw(spriteBatch, new Vector2(640 + 1, pos.Y - 360 + 494), Color.White);
                        GameManager.gameText["Main"].Draw("Mouse Maze", new Vector2(640, pos.Y - 360 + 395), Color.Black);
                        break;
                    case 8:
                        highlight.Draw(spriteBatch, new Vector2(640 + 164, pos.Y - 360 + 494), Color.White);
                        GameManager.gameText["Main"].Draw("The Book of Biblets", new Vector2(640, pos.Y - 360 + 395), Color.Black);
                        break;
                    case 9:
                        highlight.Draw(spriteBatch, new Vector2(640 + 328, pos.Y - 360 + 494), Color.White);
                        GameManager.gameText["Main"].Draw("Hang 'em High a Hangman Game", new Vector2(640, pos.Y - 360 + 395), Color.Black);
                        break;
                    default: break;
                }
            }
            spriteBatch.End();

            // Base drawing runs after End, once this screen's sprites are submitted.
            base.Draw(spriteBatch, primBatch);
        }
    }
}
