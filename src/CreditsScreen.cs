/*
 * Shows the credits page. Left and right move a highlight across five entries copied from the main
 * menu, and each entry shows its own credit picture beneath it. HandleMenuInput wraps the
 * selection at both ends, and SwappedHandler resets it to the first entry each time the screen is
 * swapped in. Pressing A or B returns to the main menu. Draw slides the background with the screen
 * transition and shifts the highlight and picture by the same amount, so all of them move
 * together.
 */
using System;
using System.Collections.Generic;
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
    public class CreditsScreen : MenuScreen
    {
        Sprite background = new Sprite("Credits//Credits");
        Sprite highlight = new Sprite("Misc//highlight");

        Sprite Bible = new Sprite("Credits//Bible");
        Sprite sam = new Sprite("Credits//Sam");
        Sprite elsavex = new Sprite("Credits//Elsavex");
        Sprite seldador = new Sprite("Credits//Seldador");
        Sprite obvodex = new Sprite("Credits//Obvodex");

        public CreditsScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            currentScreenState = ScreenState.TransitionOn;

            // The entries reuse MainMenuScreen.Controls values as ids. Draw and HandleMenuInput
            // here use only the entry count and the selected index.
            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry((int)(MainMenuScreen.Controls.Play), "Play"));
            menuEntries.Add(new MenuEntry((int)(MainMenuScreen.Controls.Options), "Options"));
            menuEntries.Add(new MenuEntry((int)(MainMenuScreen.Controls.AnimateAbom), "Other Games"));
            menuEntries.Add(new MenuEntry((int)(MainMenuScreen.Controls.Credits), "Credits"));
            menuEntries.Add(new MenuEntry((int)(MainMenuScreen.Controls.Exit), "Exit"));

            highlight.Scale = new Vector2(0.95f);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent(ContentManager content)
        {
            background.LoadContent(content);
            highlight.LoadContent(content);

            Bible.LoadContent(content);
            sam.LoadContent(content);
            elsavex.LoadContent(content);
            seldador.LoadContent(content);
            obvodex.LoadContent(content);

            base.LoadContent(content);
        }

        public override void SwappedHandler()
        {
            selectedEntry = 0;
            base.SwappedHandler();
        }

        public override void HandleInput()
        {
            // Only the active screen reads input, so presses during the slide in or out are
            // ignored.
            if (currentScreenState != ScreenState.Active)
                return;

            // Navigation is read first, from the main player's pad. The keyboard arrows work
            // whichever player that is.
            HandleMenuInput(GameManager.mainPlayer.Index);

            // B returns to the menu and also sets drawDots. The A branch below returns without
            // setting it.
            if (GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.B))
            {
                screenManager.SwapScreen(myName, "MainMenu");
                GameManager.audio.PlaySound("Net Swish");
                StarterGame.drawDots = true;
            }

            if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                GameManager.screens.SwapScreen(myName, "MainMenu");
                GameManager.audio.PlaySound("Net Swish");
            }


            base.HandleInput();
        }

        public override void HandleMenuInput(PlayerIndex player)
        {
            // The three sources are OR'd together, so the selection moves at most one step left
            // per frame, however many of them fire.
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

            // Wraps around. From entry 0, Left gives -1, which becomes Count - 1 (4). From entry
            // 4, Right gives 5, which becomes 0.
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
            // pos.Y - 360 is how far the background is from its resting height. Adding it below
            // keeps the highlight and picture fixed relative to the background. At rest the
            // highlight sits at y 377 and the picture at y 500; halfway through a slide from y
            // -360 everything is 360 pixels higher.
            Vector2 pos = TransitionEffect.slideInAndOut(new Vector2(640, -360), new Vector2(640, 360), new Vector2(640, 360), new Vector2(640, 1080), transitionPosition, currentScreenState);
            background.Draw(spriteBatch, pos, Color.White);
           
                for (int i = 0; i < menuEntries.Count; i++)
                {
                    // Each case places the highlight over one entry's x position and draws that
                    // entry's credit picture centred below. The fifth picture sits 7 pixels lower
                    // than the others.
                    switch (selectedEntry)
                    {
                        case 0:
                            highlight.Draw(spriteBatch, new Vector2(291, pos.Y - 360 + 377), Color.White);
                            elsavex.Draw(spriteBatch, new Vector2(640, pos.Y - 360 + 500), Color.White);
                            break;
                        case 1:
                            highlight.Draw(spriteBatch, new Vector2(469, pos.Y - 360 + 377), Color.White);
                            obvodex.Draw(spriteBatch, new Vector2(640, pos.Y - 360 + 500), Color.White);
                            break;
                        case 2:
                            highlight.Draw(spriteBatch, new Vector2(640, pos.Y - 360 + 377), Color.White);
                            sam.Draw(spriteBatch, new Vector2(640, pos.Y - 360 + 500), Color.White);
                            break;
                        case 3:
                            highlight.Draw(spriteBatch, new Vector2(815, pos.Y - 360 + 377), Color.White);
                            seldador.Draw(spriteBatch, new Vector2(640, pos.Y - 360 + 500), Color.White);
                            break;
                        case 4:
                            highlight.Draw(spriteBatch, new Vector2(987, pos.Y - 360 + 377), Color.White);
                            Bible.Draw(spriteBatch, new Vector2(640, pos.Y - 360 + 507), Color.White);
                            break;
                    }
                }
            
            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }        

    }
}
