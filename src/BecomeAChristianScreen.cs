/*
 * Shows a four-page sequence of full-screen images, one page at a time, sliding in and out with
 * the screen transition. Pressing A moves currPage forward and replaces the bottom prompt,
 * labelled NEXT until page three, where it becomes CONTINUE. A on the fourth page, or Back at any
 * time, swaps back to the main menu. SwappedHandler puts the screen back on page one each time it
 * is swapped in, and Draw picks the background sprite from currPage.
 */
using System;
using System.Linq;
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace Bible_Trivia_AE
{
    public class BecomeAChristianScreen : Screen
    {
        /// <summary>
        /// Enum order is the reading order; HandleInput only moves forward through it, one step per
        /// A press.
        /// </summary>
        enum Page { one, two, three, four };

        private Sprite background1 = new Sprite("Become a Christian//Believer's Page 1");
        private Sprite background2 = new Sprite("Become a Christian//Believer's Page 2");
        private Sprite background3 = new Sprite("Become a Christian//Believer's Page 3");
        private Sprite background4 = new Sprite("Become a Christian//Believer's Page 4");

        /// <summary>
        /// Read by Draw to choose the background and by HandleInput to choose the next step;
        /// SwappedHandler resets it to one.
        /// </summary>
        private Page currPage = Page.one;

        public BecomeAChristianScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            // Starting in TransitionOn means HandleInput ignores presses until the base class
            // makes the screen Active.
            currentScreenState = ScreenState.TransitionOn;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            // All four pages are loaded up front, so turning a page never loads content.
            background1.LoadContent(content);
            background2.LoadContent(content);
            background3.LoadContent(content);
            background4.LoadContent(content);
            base.LoadContent(content);
        }

        public override void SwappedHandler()
        {
            // Without this reset, a second visit would reopen on the page where the last visit
            // ended.
            currPage = Page.one;

            base.SwappedHandler();
        }

        public override void HandleInput()
        {
            // Input is ignored while the screen slides on or off, so a press cannot turn pages
            // mid-transition.
            if (currentScreenState != Screen.ScreenState.Active) return;
            // Back Button
            if (GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.Back))
            {
                screenManager.SwapScreen(myName, "MainMenu");
                GameManager.audio.PlaySound("Net Swish");
                StarterGame.drawDots = true;
            }

            if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                switch (currPage)
                {
                    // Pages one and two show NEXT for the following page; page three switches the
                    // label to CONTINUE because the next A press leaves the screen.
                    case Page.one:
                        currPage = Page.two;

                        SlideInControl continueButton = new SlideInControl(SlideInControl.ButtonType.a, "NEXT", new Vector2(0, 630),
                            new Vector2(160, 630), new Color(255, 255, 255), Text.Justification.Center);
                        (GameManager.game as StarterGame).ChangeControls(continueButton);                
                        
                        break;
                    case Page.two:
                        currPage = Page.three;
                        SlideInControl continueButton1 = new SlideInControl(SlideInControl.ButtonType.a, "NEXT", new Vector2(0, 630),
                            new Vector2(160, 630), new Color(255, 255, 255), Text.Justification.Center);
                        (GameManager.game as StarterGame).ChangeControls(continueButton1);
                        break;
                    case Page.three:
                        currPage = Page.four;
                        SlideInControl continueButton2 = new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630),
                            new Vector2(160, 630), new Color(255, 255, 255), Text.Justification.Center);
                        (GameManager.game as StarterGame).ChangeControls(continueButton2);
                        break;
                    // The last page returns to the main menu without touching currPage;
                    // SwappedHandler resets it on the next visit.
                    case Page.four:
                        GameManager.screens.SwapScreen(myName, "MainMenu");
                        GameManager.audio.PlaySound("Net Swish");

                        break;
                }
            }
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

            // The first two points are the slide-in path from y -360 to the rest point (640, 360),
            // and the last two are the slide-out path down to y 1080; transitionPosition and the
            // state pick the point along them.
            Vector2 position = TransitionEffect.slideInAndOut(new Vector2(640, -360), new Vector2(640, 360),
                new Vector2(640, 360), new Vector2(640, 360 * 3), transitionPosition, currentScreenState);

            if(currPage == Page.one)
                background1.Draw(spriteBatch, position, Color.White);
            else if(currPage == Page.two)
                background2.Draw(spriteBatch, position, Color.White);
            else if(currPage == Page.three)
                background3.Draw(spriteBatch, position, Color.White);
            else if(currPage == Page.four)
                background4.Draw(spriteBatch, position, Color.White);

            spriteBatch.End();

            (GameManager.game as StarterGame).DrawControls();
            base.Draw(spriteBatch, primBatch);
        }
    }
}
