/*
 * Options menu with four entries in a row: the first two turn the music volume on or off, and the
 * last two turn the "Default" sound group on or off. Left and right move a wrapping selection. X
 * applies the selected entry's volume, and A or the gamepad Back button returns to the main menu.
 * Update runs HandleInput, which moves the selection before checking X and A, so both act on the
 * entry chosen in the same frame. Draw slides the background in and places a highlight sprite at a
 * fixed spot for the selected entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

namespace Bible_Trivia_AE
{
    public class OptionsScreen : MenuScreen
    {
        Sprite background = new Sprite("Options//Options");
        Sprite highlight = new Sprite("Misc//highlight");

        #region Initialization
        public OptionsScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            // Entries are indexed 0 to 3, and HandleInput and Draw switch on these same indices,
            // so adding or reordering entries needs matching cases in both places.
            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "Yes"));
            menuEntries.Add(new MenuEntry(1, "No"));
            menuEntries.Add(new MenuEntry(2, "Yes"));
            menuEntries.Add(new MenuEntry(3, "No"));

            // Shrinks the highlight slightly; Draw places it at the selected entry's fixed
            // position.
            highlight.Scale = new Vector2(.95f);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent(ContentManager content)
        {
            // Background
            background.LoadContent(content);
            // Both sprites load from the given content manager before the base class loads its own
            // content.
            highlight.LoadContent(content);
            base.LoadContent(content);
        }
        #endregion

        public override void HandleInput()
        {
            // Do not receive input if not fulled transitioned on
            if (currentScreenState != ScreenState.Active)
                return;

            // The selection moves first, so an X or A press in the same frame acts on the new
            // index.
            HandleMenuInput(GameManager.mainPlayer.Index);

            // X applies the setting. Entries 0 and 1 set the song volume to 1 or 0, and entries 2
            // and 3 call SoundVolumeAll on the "Default" group with 1 or 0. Only moving the
            // selection changes nothing.
            if (GameManager.input.KeyPressed(Keys.X) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.X))
            {
                switch (selectedEntry)
                {
                    case 0:
                        GameManager.audio.SongVolume(1);
                        break;
                    case 1:
                        GameManager.audio.SongVolume(0);
                        break;
                    case 2:
                        GameManager.audio.SoundVolumeAll("Default", 1);
                        break;
                    case 3:
                        GameManager.audio.SoundVolumeAll("Default", 0);
                        break;
                }
            }

            // A leaves the screen the same way for every entry and does not apply the selected
            // volume, so a setting takes effect only if X was pressed first.
            if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                switch (selectedEntry)
                {
                    case 0:
                        GameManager.screens.SwapScreen(myName, "MainMenu", myName);
                        GameManager.audio.PlaySound("Net Swish");
                        // The as-cast yields null if the game is not a StarterGame, and the
                        // call would then throw.
                        (GameManager.game as StarterGame).ChangeControls(new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630), new Vector2(160, 630), new Color(255, 255, 255)));
                        break;
                    case 1:
                        GameManager.screens.SwapScreen(myName, "MainMenu", myName);
                        GameManager.audio.PlaySound("Net Swish");
                        (GameManager.game as StarterGame).ChangeControls(new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630), new Vector2(160, 630), new Color(255, 255, 255)));
                        break;
                    case 2:
                        GameManager.screens.SwapScreen(myName, "MainMenu", myName);
                        GameManager.audio.PlaySound("Net Swish");
                        (GameManager.game as StarterGame).ChangeControls(new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630), new Vector2(160, 630), new Color(255, 255, 255)));
                        break;
                    case 3:
                        GameManager.screens.SwapScreen(myName, "MainMenu", myName);
                        GameManager.audio.PlaySound("Net Swish");
                        (GameManager.game as StarterGame).ChangeControls(new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630), new Vector2(160, 630), new Color(255, 255, 255)));
                        break;
                }
            }

            // Back is read only from the gamepad, with no keyboard key. This path sets
            // StarterGame.drawDots instead of replacing the control prompt as the A path does.
            if (GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.Back))
            {
                screenManager.SwapScreen(myName, "MainMenu");
                GameManager.audio.PlaySound("Net Swish");
                StarterGame.drawDots = true;
            }

            base.HandleInput();
        }

        public override void HandleMenuInput(PlayerIndex player)
        {
            // Move selected entry up in the list
            if ((GameManager.input.KeyPressed(Keys.Left) || GameManager.input.ButtonPressed(player, Buttons.DPadLeft) || GameManager.input.ThumbStickTimedLeft(player, false)))
            {
                selectedEntry--;

                GameManager.audio.PlaySound("Click");
            }

            // Move selected entry down in the list
            if ((GameManager.input.KeyPressed(Keys.Right) || GameManager.input.ButtonPressed(player, Buttons.DPadRight) || GameManager.input.ThumbStickTimedRight(player, false)))
            {
                selectedEntry++;

                GameManager.audio.PlaySound("Click");
            }

            // Wraps the index. Stepping left from 0 gives -1, which becomes Count - 1 = 3, and
            // stepping right from 3 gives 4, which becomes 0. If left and right are both pressed
            // in one frame, they cancel out, but the click plays twice.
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

            // The background's centre comes from four points, running from above the screen
            // through the centre to below it, chosen by transitionPosition and the screen state.
            // The menu therefore slides in from the top and leaves downward.
            Vector2 backPos = TransitionEffect.slideInAndOut(new Vector2(GameManager.widthOfScreen / 2, -GameManager.heightOfScreen / 2),
                                                             new Vector2(GameManager.widthOfScreen / 2, GameManager.heightOfScreen / 2),
                                                             new Vector2(GameManager.widthOfScreen / 2, GameManager.heightOfScreen / 2),
                                                             new Vector2(GameManager.widthOfScreen / 2, GameManager.heightOfScreen / 2 + GameManager.heightOfScreen),
                                                             transitionPosition, currentScreenState);

            background.Draw(spriteBatch, backPos, Color.White);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                // The highlight x is fixed per entry (330, 502, 770, 945). Its y is 408 below the
                // background's top edge, so with the background centred (backPos.Y = height / 2)
                // it lands at y = 408, and it follows the background while sliding.
                switch (selectedEntry)
                {
                    case 0:
                        highlight.Draw(spriteBatch, new Vector2(330, backPos.Y - GameManager.heightOfScreen / 2 + 408), Color.White);
                        break;
                    case 1:
                        highlight.Draw(spriteBatch, new Vector2(502, backPos.Y - GameManager.heightOfScreen / 2 + 408), Color.White);
                        break;
                    case 2:
                        highlight.Draw(spriteBatch, new Vector2(770, backPos.Y - GameManager.heightOfScreen / 2 + 408), Color.White);
                        break;
                    case 3:
                        highlight.Draw(spriteBatch, new Vector2(945, backPos.Y - GameManager.heightOfScreen / 2 + 408), Color.White);
                        break;
                }

            }

            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }
    }
}
