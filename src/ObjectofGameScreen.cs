using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace Bible_Trivia_AE
{
    public class ObjectofGameScreen : Screen
    {
        #region Fields

        Sprite background = new Sprite("Object of Game//Object of game");

        #endregion

        public ObjectofGameScreen(ScreenManager screenMan)
            : base(screenMan)
        {

        }

        public override void SwappedHandler()
        {
            base.SwappedHandler();
        }

        public override void Initialize()
        {
            base.Initialize();

        }

        public override void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            background.LoadContent(content);
            
            base.LoadContent(content);
        }

        public override void HandleInput()
        {
            // Input is ignored while the screen is sliding in or out, so one press cannot trigger
            // a swap twice.
            if (currentScreenState != ScreenState.Active)
                return;
            SlideInControl choose;
            SlideInControl back;

            
            #region Back to main menu
            // Both Back and B return to the main menu and switch the backdrop on for it.
            if (GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.Back) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.B))
            {
                screenManager.SwapScreen(myName, "MainMenu");
                GameManager.audio.PlaySound("Net Swish");
                StarterGame.drawDots = true;
                ((StarterGame)GameManager.game).ChangeControls(new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630), new Vector2(160, 630), new Color(255, 255, 255)));
            }
            #endregion
            #region Start Game/Trial
            if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                // Trial players are routed to the upgrade screen instead of player selection; the
                // extra myName argument is passed to the swap for both destinations.
                if (Guide.IsTrialMode)
                {
                    screenManager.SwapScreen(myName, "Trial", myName);
                    GameManager.audio.PlaySound("Net Swish");
                    choose = new SlideInControl(SlideInControl.ButtonType.a, "CHOOSE", new Vector2(0, 630), new Vector2(160, 630), new Color(255, 255, 255), Text.Justification.left);
                    back = new SlideInControl(SlideInControl.ButtonType.b, "BACK", new Vector2(160, 630), new Vector2(320, 630), new Color(255, 255, 255), Text.Justification.left);
                    ((StarterGame)GameManager.game).ChangeControls(choose, back);
                }
                else
                {
                    screenManager.SwapScreen(myName, "ChoosePlayers", myName);
                    ((ChoosePlayersScreen)screenManager.ScreenList["ChoosePlayers"]).ResetFade();
                    GameManager.audio.PlaySound("Net Swish");
                    choose = new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630), new Vector2(160, 630), new Color(255, 255, 255), Text.Justification.left);
                    // The BACK prompt ends 20 px further right here than on the trial path.
                    back = new SlideInControl(SlideInControl.ButtonType.b, "BACK", new Vector2(160, 630), new Vector2(340, 630), new Color(255, 255, 255), Text.Justification.left);
                    ((StarterGame)GameManager.game).ChangeControls(choose, back);
                }
            }
            #endregion
            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // The rules image slides down from above the screen to its centre on entry and leaves
            // downward past the bottom edge.
            Vector2 backPos = TransitionEffect.slideInAndOut(new Vector2(640, -360), new Vector2(640, 360), new Vector2(640, 360), new Vector2(640, 1080), transitionPosition, currentScreenState);
            background.Draw(spriteBatch, backPos, Color.White);

           
            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
    }
}
