#region Using Statements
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

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

using XNALibrary;
#endregion

namespace Bible_Trivia_AE
{
    public class StarterGame : Game
    {
        #region Fields

        #region Graphics general

        /// <summary>
        /// isTrial and TrialQueried are written outside this file; the upgrade check in Update
        /// needs both set to act.
        /// </summary>
        public static bool isTrial = false;
        public static bool TrialQueried = false;
        public static bool drawDots = false;
        const float moveScale = 100.0f;

        #endregion

        #region SunBurn

        SunBurnCoreSystem sunBurnCoreSystem;
        FrameBuffers frameBuffers;
        SplashScreenGameComponent splashScreenGameComponent;
        SceneState sceneState;
        SceneInterface sceneInterface;
        ContentRepository contentRepository;
        SceneEnvironment environment;

        #endregion

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        GameManager gameMan;

        #region 3d model test stuff

        Avatar player1;
        Avatar player2;
        Avatar player3;
        Avatar player4;

        AvatarAnimation player1Anim;
        AvatarAnimation player2Anim;
        AvatarAnimation player3Anim;
        AvatarAnimation player4Anim;

        AvatarRenderer renderer1;
        AvatarRenderer renderer2;
        AvatarRenderer renderer3;
        AvatarRenderer renderer4;

        #endregion

        #region Sprites

        Sprite background = new Sprite("Misc//color background");
        Sprite circlesL = new Sprite("Misc//circles go left");
        Sprite circlesR = new Sprite("Misc//circles go right");
        Sprite dotsL = new Sprite("Misc//dots go left");
        Sprite dotsR = new Sprite("Misc//dots go right");

        Sprite b = new Sprite("Misc//ButtonBFinished");
        Sprite x = new Sprite("Misc//ButtonXFinished");
        Sprite y = new Sprite("Misc//ButtonYFinished");
        Sprite a = new Sprite("Misc//ButtonAFinished");
        Sprite back = new Sprite("Misc//ButtonBackFinished");
        Sprite thumb = new Sprite("Misc//Left Thumbstick");
        Sprite start = new Sprite("Misc//ButtonStartFinished");

        #endregion

        List<SlideInControl> currentControls = new List<SlideInControl>();
        List<SlideInControl> newControls = new List<SlideInControl>();

        #endregion

        public StarterGame()
        {
            graphics = new GraphicsDeviceManager(this);
            // The 1280x720 back buffer is what the 640,360 centre and the ±640 and 1920 scroll
            // bounds are based on.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";

            graphics.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;
            graphics.PreferMultiSampling = true;

            Components.Add(new GamerServicesComponent(this));

            // The game manager is added as a component here so it runs before Initialize registers
            // text and screens against its static members.
            gameMan = new GameManager(this, Content, graphics);
            this.Components.Add(gameMan);
        }

        #region Initialization

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            GameManager.audio.XACTProject("Audio", "Bible Trivia AE");

            // Keys here must match the lookups elsewhere, such as "Controls" used by
            // SlideInControl.Draw; a missing key throws at draw time.
            GameManager.gameText.Add("Debug", new Text("Debug"));
            GameManager.gameText.Add("Scroll", new Text("Scroll"));
            GameManager.gameText.Add("Main", new Text("Main"));
            GameManager.gameText.Add("Controls", new Text("Controls"));
            GameManager.gameText.Add("Other Games", new Text("Other Games"));
            GameManager.gameText.Add("Answers", new Text("Answers"));
            GameManager.gameText.Add("ScoreBoard", new Text("ScoreBoard"));
            GameManager.gameText.Add("Score", new Text("Score"));

            GameManager.screens.AddScreen("CompanyIntro", new CompanyIntroScreen(GameManager.screens));
            GameManager.screens.AddScreen("ChoosePlayers", new ChoosePlayersScreen(GameManager.screens));
            GameManager.screens.AddScreen("Cover", new CoverScreen(GameManager.screens));
            GameManager.screens.AddScreen("ObjectofGame", new ObjectofGameScreen(GameManager.screens));
            GameManager.screens.AddScreen("MainMenu", new MainMenuScreen(GameManager.screens));
            GameManager.screens.AddScreen("ExitConfirmation", new ExitConfirmationScreen(GameManager.screens));
            GameManager.screens.AddScreen("Options", new OptionsScreen(GameManager.screens));
            GameManager.screens.AddScreen("Other", new OtherGamesScreen(GameManager.screens));
            // Living Room is the only screen registered with the extra false flag.
            GameManager.screens.AddScreen("Living Room", new LivingRoomScreen(GameManager.screens), false);
            GameManager.screens.AddScreen("Credits", new CreditsScreen(GameManager.screens));
            GameManager.screens.AddScreen("ExitMainMenu", new ExitToMainMenuScreen(GameManager.screens));
            GameManager.screens.AddScreen("Win", new WinScreen(GameManager.screens));
            GameManager.screens.AddScreen("BecomeAChristian", new BecomeAChristianScreen(GameManager.screens));
            GameManager.screens.AddScreen("Loading", new LoadLivingRoomScreen(GameManager.screens));
            GameManager.screens.AddScreen("Trial", new TrialScreen(GameManager.screens));

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            #region Regular content loading

            background.LoadContent(GameManager.content);
            circlesL.LoadContent(GameManager.content);
            circlesR.LoadContent(GameManager.content);
            dotsL.LoadContent(GameManager.content);
            dotsR.LoadContent(GameManager.content);

            circlesL.Position = new Vector2(640, 360);
            circlesR.Position = new Vector2(640, 360);
            dotsL.Position = new Vector2(640, 360);
            dotsR.Position = new Vector2(640, 360);

            b.LoadContent(GameManager.content);
            x.LoadContent(GameManager.content);
            y.LoadContent(GameManager.content);
            a.LoadContent(GameManager.content);
            back.LoadContent(GameManager.content);
            thumb.LoadContent(GameManager.content);
            thumb.Scale = new Vector2(.5f);
            start.LoadContent(GameManager.content);

            #endregion

            GameManager.screens.LoadContent();
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            ScrollLeft(gameTime);
            ScrollRight(gameTime);

            UpdateControls(gameTime);

            // Runs once the trial state has been queried and Guide no longer reports trial mode: a
            // player who bought mid-session is sent to the main menu and isTrial is cleared so
            // this fires only once.
            if (TrialQueried && !Guide.IsTrialMode && isTrial)
            {
                if (GameManager.screens.activeScreen != null)
                {
                    GameManager.screens.SwapScreen(GameManager.screens.activeScreen.myName, "MainMenu");
                    GameManager.audio.PlaySound("Net Swish");
                    ChangeControls(new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630), new Vector2(160, 630), new Color(255, 255, 255)));
                    drawDots = true;
                    isTrial = false;
                }
            }
            base.Update(gameTime);
        }

        private void UpdateControls(GameTime gameTime)
        {
            // The new prompt set replaces the current one only after every current prompt has slid
            // fully out; an empty current list counts as ready at once.
            if (ControlsReady())
                currentControls = new List<SlideInControl>(newControls);

            for (int i = 0; i < currentControls.Count; i++)
            {
                currentControls[i].Update(gameTime);
            }
        }

        private void ScrollLeft(GameTime gameTime)
        {
            // Movement is per frame, not scaled by elapsed time, so scroll speed follows the frame
            // rate.
            circlesL.Position -= new Vector2(.5f, 0);
            dotsL.Position -= new Vector2(1.5f, 0);

            // Layers wrap back to centre after moving one screen width, and the extra copy drawn
            // 1280 px away hides the jump.
            if (circlesL.Position.X < -640)
                circlesL.Position = new Vector2(640, 360);
            if (dotsL.Position.X < -640)
                dotsL.Position = new Vector2(640, 360);
        }

        private void ScrollRight(GameTime gameTime)
        {
            circlesR.Position += new Vector2(1.5f, 0);
            dotsR.Position += new Vector2(.5f, 0);

            if (circlesR.Position.X > 1920)
                circlesR.Position = new Vector2(640, 360);
            if (dotsR.Position.X > 1920)
                dotsR.Position = new Vector2(640, 360);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            DrawBubbles();
            DrawControls();
                
                              
            base.Draw(gameTime);
        }

        public void DrawBubbles()
        {
            
            {
                if (drawDots)
                {
                    // The backdrop is drawn before the prompts and before base.Draw so screens and
                    // prompts draw over it.
                    spriteBatch.Begin();

                    background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);

                    circlesL.Draw(spriteBatch);
                    circlesR.Draw(spriteBatch);
                    dotsL.Draw(spriteBatch);
                    dotsR.Draw(spriteBatch);

                    // ugly drawing of extra images so that there's no "holes" while loading
                    circlesL.Draw(spriteBatch, circlesL.Position + new Vector2(1280, 0), Color.White);
                    circlesR.Draw(spriteBatch, circlesR.Position - new Vector2(1280, 0), Color.White);
                    dotsL.Draw(spriteBatch, dotsL.Position + new Vector2(1280, 0), Color.White);
                    dotsR.Draw(spriteBatch, dotsR.Position - new Vector2(1280, 0), Color.White);

                    spriteBatch.End();
                }
            }
        }
        
        public void DrawControls()
        {
            XNALibrary.GameManager.spriteBatch.Begin();
            // Each ButtonType picks its icon sprite; dpad uses the thumbstick image at a smaller
            // scale with a 2 px nudge.
            for (int i = 0; i < currentControls.Count; i++)
            {
                if(currentControls[i].myButton == SlideInControl.ButtonType.a)
                    currentControls[i].Draw(XNALibrary.GameManager.spriteBatch, a);
                if (currentControls[i].myButton == SlideInControl.ButtonType.x)
                    currentControls[i].Draw(XNALibrary.GameManager.spriteBatch, x);
                if (currentControls[i].myButton == SlideInControl.ButtonType.b)
                    currentControls[i].Draw(XNALibrary.GameManager.spriteBatch, b);
                if (currentControls[i].myButton == SlideInControl.ButtonType.y)
                    currentControls[i].Draw(XNALibrary.GameManager.spriteBatch, y);
                if (currentControls[i].myButton == SlideInControl.ButtonType.back)
                    currentControls[i].Draw(XNALibrary.GameManager.spriteBatch, back);
                if (currentControls[i].myButton == SlideInControl.ButtonType.dpad)
                    currentControls[i].Draw(XNALibrary.GameManager.spriteBatch, thumb, new Vector2(.175f), new Vector2(0,2));
                if (currentControls[i].myButton == SlideInControl.ButtonType.start)
                    currentControls[i].Draw(XNALibrary.GameManager.spriteBatch, start);

            }
            XNALibrary.GameManager.spriteBatch.End();
        }

        /// <summary>
        /// Despite the name, this clears holdBack on every current prompt so all can slide in
        /// again.
        /// </summary>
        public void HoldBack()
        {
            for (int i = 0; i < currentControls.Count; i++)
            {
                currentControls[i].holdBack = false;
            }
        }

        /// <summary>
        /// Holds back just the prompt at the given index; an index outside currentControls throws.
        /// </summary>
        public void HoldBack(int controls)
        {
            for (int i = 0; i < currentControls.Count; i++)
            {
                currentControls[i].holdBack = false;
            }
            currentControls[controls].holdBack = true;
        }

        /// <summary>
        /// Queues a new prompt set and disengages the current one; the queued set only appears once
        /// ControlsReady sees every old prompt off screen.
        /// </summary>
        public void ChangeControls(params SlideInControl[] newControls)
        {
            // Asking again for the same buttons and labels in the same order is ignored, so
            // prompts already on screen do not replay their slide; an empty request is never
            // treated as the same.
            if (newControls.Length == currentControls.Count)
            {
                bool same = true;
                for (int i = 0; i < newControls.Count(); i++)
                {
                    if (newControls[i].myButton != currentControls[i].myButton || newControls[i].myString != currentControls[i].myString)
                    {
                        same = false;
                        break;
                    }
                }
                if (same && newControls.Length > 0)
                    return;
            }

            // A later call before the swap replaces the queued set, so only the last request
            // shows.
            this.newControls.Clear();

            for (int i = 0; i < newControls.Length; i++)
            {
                this.newControls.Add(newControls[i]);
            }

            for (int i = 0; i < currentControls.Count; i++)
            {
                currentControls[i].engaged = false;
            }
        }

        private bool ControlsReady()
        {
            for (int i = 0; i < currentControls.Count; i++)
            {
                if (!currentControls[i].offScreen)
                    return false;
            }
            return true;
        }

        #endregion

        static class Program
        {
            [STAThread]
            static void Main(string[] args)
            {
                using (StarterGame game = new StarterGame())
                {
                    game.Run();
                }
            }
        }
    }
}
