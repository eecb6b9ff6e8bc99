/*
 * Shows the title screen: a background, two animated camel sprites that drift right each frame,
 * and a logo that is stamped in after a delay. Update runs HandleInput first and then advances the
 * camels and the stamp, so input is read before anything moves. When the screen is swapped in, it
 * starts the music and shows a START GAME prompt. Pressing A on the keyboard or on any of the four
 * gamepads makes that pad's player the main player and swaps to the main menu. Every sprite's
 * colour is scaled by transitionPosition, so the whole screen fades with the transition.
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
    public class CoverScreen : Screen
    {
        Sprite background = new Sprite("Cover//cover");
        Sprite camelGirl = new Sprite("Cover//camel with girl", 2, 5, 218, 243, 8, 5);
        Sprite camelBoy = new Sprite("Cover//camel with boy", 2, 4, 263, 315, 8, 5);

        Sprite stamp = new Sprite("Cover//Avatar Edition");

        /// <summary>
        /// Counts down before the stamp appears. stamped flips only once, when the countdown passes
        /// zero, so the stamp sound plays a single time.
        /// </summary>
        TimeSpan timeUntilStamp = TimeSpan.FromSeconds(1);
        bool stamped = false;

        public CoverScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            screenManager = screenMan;

            currentScreenState = ScreenState.TransitionOn;

            // These are only starting points: Update keeps moving the camels right, and Draw uses
            // whatever position they have reached.
            camelGirl.Position = new Vector2(640, 450);
            camelGirl.Scale = new Vector2(0.7f);
            camelBoy.Position = new Vector2(264, 420);
            camelBoy.Scale = new Vector2(0.7f);

            // The logo starts at 3.5 times its size and fully transparent. StampLogo shrinks it
            // and fades it in once it is stamped.
            stamp.Scale = new Vector2(3.5f);
            stamp.Opacity = 0;
        }

        public override void Initialize()
        {          
            base.Initialize();
        }       

        public override void LoadContent(ContentManager content)
        {
            background.LoadContent(content);
            camelGirl.LoadContent(content);
            camelBoy.LoadContent(content);

            stamp.LoadContent(content);

            base.LoadContent(content);
        }

        public override void SwappedHandler()
        {
            GameManager.audio.PlaySong("Funk Game Loop");
            ((StarterGame)GameManager.game).ChangeControls(new SlideInControl(SlideInControl.ButtonType.a, "START GAME", new Vector2(0, 630), new Vector2(160, 630), new Color(255, 255, 255)));
            base.SwappedHandler();
        }

        public override void HandleInput()
        {            
            // Input is ignored while the screen is transitioning, so a press during the fade-in or
            // fade-out does nothing.
            if (currentScreenState != ScreenState.Active)
                return;

            for (int playerIndex = 0; playerIndex < 4; playerIndex++)
            {
                // The keyboard A key is tested inside the loop, so it is caught on the first pass
                // (playerIndex 0) and selects player1.
                if ((GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed((PlayerIndex)playerIndex, Buttons.A)))
                {
                    switch (playerIndex)
                    {
                        case 0:
                            GameManager.mainPlayer = GameManager.player1;
                            break;
                        case 1:
                            GameManager.mainPlayer = GameManager.player2;
                            break;
                        case 2:
                            GameManager.mainPlayer = GameManager.player3;
                            break;
                        case 3:
                            GameManager.mainPlayer = GameManager.player4;
                            break;
                    }

                    // The first match ends the loop, so later pads in the same frame cannot
                    // reassign mainPlayer.
                    GameManager.screens.SwapScreen(myName, "MainMenu", myName);
                    // Before leaving, the prompt is replaced with CONTINUE and drawDots is
                    // switched on.
                    GameManager.audio.PlaySound("Net Swish");
                    ((StarterGame)GameManager.game).ChangeControls(new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630), new Vector2(160, 630), new Color(255, 255, 255)));
                    StarterGame.drawDots = true;
                    break;
                }
            }

            
            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();

            camelGirl.Update(gameTime);
            // The camels move a fixed 0.777 pixels per frame, not per second, so their speed
            // follows the update rate. At 60 updates a second that is about 46.6 pixels a second.
            camelGirl.Position += new Vector2(0.777f, 0);

            camelBoy.Update(gameTime);
            camelBoy.Position += new Vector2(0.777f, 0);

            StampLogo(gameTime);

            base.Update(gameTime);
        }

        private void StampLogo(GameTime gameTime)
        {
            if (!stamped)
            {
                // The countdown uses elapsed game time, so with its one-second start the stamp
                // lands on the first update after more than a second has passed.
                timeUntilStamp -= gameTime.ElapsedGameTime;
                if (timeUntilStamp < TimeSpan.Zero)
                {
                    stamped = true;
                    GameManager.audio.PlaySound("Stamp");
                }
            }
            if (stamped)
            {
                // After stamping, each call adds 0.25 opacity and removes 0.3 scale. Opacity
                // reaches 1 on the fourth frame and is clamped there. Scale goes 3.5, 3.2, and so
                // on down to 1.1, then 0.8, which is snapped to 1 on the ninth frame and held.
                stamp.Opacity += 0.25f;
                stamp.Opacity = MathHelper.Clamp(stamp.Opacity, 0, 1);
                stamp.Scale -= new Vector2(.3f);
                if (stamp.Scale.X < 1)
                    stamp.Scale = Vector2.One;
            }
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            Vector2 pos = TransitionEffect.slideInAndOut(new Vector2(640, -360), new Vector2(640, 360), new Vector2(640, 360), new Vector2(640, 1080), transitionPosition, currentScreenState); 
            background.Draw(spriteBatch, screenManager.screenCenter, Color.White * transitionPosition);

            camelGirl.Draw(spriteBatch, camelGirl.Position, Color.White * transitionPosition);
            camelBoy.Draw(spriteBatch, camelBoy.Position, Color.White * transitionPosition);

            // The stamp is drawn at a fixed point, not at a position stored on the sprite.
            stamp.Draw(spriteBatch, new Vector2(885, 250), Color.White * transitionPosition);

            spriteBatch.End();

            ((StarterGame)GameManager.game).DrawControls();
            
            base.Draw(spriteBatch, primBatch);
        }        
    }
}
