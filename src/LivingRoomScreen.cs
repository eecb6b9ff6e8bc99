/*
 * Runs the 3D living-room hub between question games: it loads a lit scene with a working wall
 * clock, seats up to four avatar players, and walks the camera through a state machine from the
 * intro to the current player's turn and on to the TV. At the TV a nested screen manager runs one
 * question game, which hands control back through GoBack. GoBack checks for a 50-point winner,
 * passes the turn to the next filled seat, and, after the last seat has played, may arm an
 * all-play round at 15, 30 or 45 points. Each Update ticks players, Bill, camera, all-play timer,
 * idle remarks, fade and clock before input. Draw first renders each avatar into its own render
 * target, then the scene, then score cards built from those targets. LoadContent and then
 * SwappedHandler, arriving from "Loading", must both run before the screen is updated, since they
 * create Bill, the clock objects and the players.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

#region SynapseGaming Using Statements

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

#endregion

#endregion

namespace Bible_Trivia_AE
{
    /// <summary>
    /// The living room is where the players perform all the activities of Bible Trivia
    /// </summary>
    public class LivingRoomScreen : Screen 
    {
        /// <summary>
        /// Camera-driven turn states: intro runs once, then timer, waiting, center and tv. The tv
        /// state sets finished, which no branch here advances, so the screen waits there until
        /// GoBack sets timer again.
        /// </summary>
        enum GameState
        {
            intro,
            timer,
            waiting,
            center,
            player,
            tv,
            finished,
            winner,
        }
        /// <summary>
        /// The next score threshold that arms an all-play round. SwappedHandler resets it to
        /// fifteen when a game starts from the loading screen.
        /// </summary>
        enum allPlayIntervals
        {
            fifteen,
            thirty,
            fourtyFive,
            noMore,
        }

        /// <summary>
        /// A player wins at 50 points or more. The same constant also sets the 50-by-50 pixel size
        /// of the portrait square in DrawScoreCard, so changing it resizes the score cards too.
        /// </summary>
        const int winPoint = 50;

        #region e2bEditor Fields

        SunBurnCoreSystem sunBurnCoreSystem;
        FrameBuffers frameBuffers;
        SplashScreenGameComponent splashScreenGameComponent;
        SceneState sceneState;
        SceneInterface sceneInterface;
        ContentRepository contentRepository;
        SceneEnvironment environment;
        Scene scene;

        #endregion
        /// <summary>
        /// Camera steered through DesiredPosition and DesiredYaw. The pose (3.42, 0.9, -12.47) with
        /// a 90-degree yaw is the home view that UpdateCam treats as arrived, and the only pose in
        /// which score cards and narration are allowed.
        /// </summary>
        BTEACam cam = new BTEACam();
        Player player1;
        Player player2;
        Player player3;
        Player player4;
        AvatarAnimation player1Anim;
        AvatarAnimation player2Anim;
        AvatarAnimation player3Anim;
        AvatarAnimation player4Anim;
        AvatarRenderer renderer1;
        AvatarRenderer renderer2;
        AvatarRenderer renderer3;
        AvatarRenderer renderer4;
        
        /// <summary>
        /// Fixed matrices shared by all four avatar renderers: the avatar is turned by pi to face a
        /// viewpoint 3 units away at height 1. The projection uses the back buffer aspect ratio
        /// because each target matches the back buffer size.
        /// </summary>
        Matrix world, view, projection;
        /// <summary>
        /// One back-buffer-sized target per seat. DrawScoreCard later crops a 183-pixel square out
        /// of it for the portrait.
        /// </summary>
        RenderTarget2D avatarTarget1;
        RenderTarget2D avatarTarget2;
        RenderTarget2D avatarTarget3;
        RenderTarget2D avatarTarget4;
        /// <summary>
        /// Starts as timer, but SwappedHandler sets intro before the first real turn.
        /// </summary>
        GameState currState = GameState.timer;
        /// <summary>
        /// Seven-second countdown that runs in the timer state. When it expires the state becomes
        /// waiting, and the idle countdown may only start once it has expired.
        /// </summary>
        TimeSpan avatarAnimTimer = TimeSpan.FromSeconds(7);
        Bill bill;
        //--------------Clock---------//
        SceneObject hour;
        SceneObject minute;
        SceneObject pendulum;
        Vector3 hourPos;
        Vector3 minutePos;
        Vector3 pendPos;
        //--------------Fade----------//
        Sprite black = new Sprite("Cover//Black Screen");
        /// <summary>
        /// Opacity of the full-screen black cover. It starts opaque and UpdateFade lowers it to
        /// zero once.
        /// </summary>
        float blackTran = 1;
        bool fading = true;
        //----------------Avatar Background-----//
        Sprite avatarBack = new Sprite("Choose Players//avatar background");
        Sprite redBack = new Sprite("Misc//highlight for score red");
        Sprite greenBack = new Sprite("Misc//highlight for score green");
        //---------------Idle----------//
        bool allPlaySpoken = false;
        /// <summary>
        /// Starts true so no turn announcement is made before the intro's own. GoBack clears it so
        /// UpdateCam announces the next player once the camera is home.
        /// </summary>
        bool playerPresented = true;
        /// <summary>
        /// One-shot flag so the whistle narration at the end of the idle countdown plays once per
        /// turn.
        /// </summary>
        bool whistle = false;
        bool intro = true;
        TimeSpan introTime = TimeSpan.FromSeconds(15);
        /// <summary>
        /// Nested manager holding the TV games and their instruction screens. It is only updated
        /// and drawn while drawMyManager is true.
        /// </summary>
        ScreenManager livingRoomScreenManager;
        /// <summary>
        /// Waiting-time budget: a random remark when 20 seconds remain, which is after 10 seconds
        /// of waiting, and the whistle at zero.
        /// </summary>
        TimeSpan idle = TimeSpan.FromSeconds(30);
        bool remarked = false;
        /// <summary>
        /// True while a TV game is running. It suppresses the Back-to-exit input and pauses the
        /// all-play countdown.
        /// </summary>
        bool drawMyManager = false;
        /// <summary>
        /// Marks an all-play round. In this state A presses are ignored, every score card is green,
        /// and UpdateAllPlay moves the camera to the TV on its own.
        /// </summary>
        bool allPlay = false;
        Random rand = new Random();
        /// <summary>
        /// Pause in the waiting state before an all-play round heads to the TV by itself.
        /// </summary>
        TimeSpan allPlaySuspense = TimeSpan.FromSeconds(7);
        allPlayIntervals currAPInterval;
        int startOfRoundScore = 0;
        /// <summary>
        /// Set once SwappedHandler has built the players, renderers and animations.
        /// </summary>
        public bool loaded = false;
        /// <summary>
        /// Set by GoBack when someone has reached the winning score. It mutes further narration in
        /// UpdateCam.
        /// </summary>
        bool win = false;
        /// <summary>
        /// Score cards are drawn only while this is true. UpdateCam recomputes it every frame from
        /// whether the camera is at home.
        /// </summary>
        bool drawOverlays = true;

        /// <summary>
        /// Builds the rendering services and places the camera at the home view, looking down the
        /// negative x axis toward x -10.777.
        /// </summary>
        public LivingRoomScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            screenManager = screenMan;
            currentScreenState = ScreenState.TransitionOn;
            overlapTransition = false;
            // Whenever the base class raises this event with 0, the screen drops all its loaded
            // content.
            transitionEvent += new FinishedTransitioning(LivingRoomScreen_transitionEvent);

            // The splash component is added to the game's components, and Draw shows only the base
            // screen until SplashScreenGameComponent.DisplayComplete becomes true.
            splashScreenGameComponent = new SplashScreenGameComponent(GameManager.game);
            GameManager.game.Components.Add(splashScreenGameComponent);
            sunBurnCoreSystem = new SunBurnCoreSystem(GameManager.game.Services, GameManager.game.Content);
            sceneState = new SceneState();
            sceneInterface = new SceneInterface();
            sceneInterface.CreateDefaultManagers(false, true);
            frameBuffers = new FrameBuffers(DetailPreference.Disabled,DetailPreference.Low);
            // The scene's resource manager takes ownership of the frame buffers, so their lifetime
            // follows that manager rather than this screen.
            sceneInterface.ResourceManager.AssignOwnership(frameBuffers);
            cam.currMode = Camera3D.CameraMode.player;
            cam.DesiredPosition = new Vector3(3.42f, 0.9f, -12.47f);
            cam.Yaw = MathHelper.ToRadians(90);
            cam.Position = new Vector3(3.42f, 0.9f, -12.47f);
            cam.Target = new Vector3(-10.777f, 0.9f, -12.47f);
        }
        private void LivingRoomScreen_transitionEvent(int onOrOff)
        {
            if (onOrOff == 0)
            {
                UnloadContent();
            }
        }
        public override void Initialize()
        {
            // Created here so that LoadContent can register the TV screens on it.
            livingRoomScreenManager = new ScreenManager(GameManager.game);
            base.Initialize();
        }

        /// <summary>
        /// Order matters here: the nested screens are registered and initialized before they load
        /// content, and the scene is submitted before Bill is built on the scene interface and
        /// before the clock objects are looked up in it.
        /// </summary>
        public override void LoadContent()
        {
            world = Matrix.CreateRotationY(MathHelper.Pi);
            view = Matrix.CreateLookAt(new Vector3(0.0f, 1.0f, 3.0f), new Vector3(0.0f, 1.0f, 0.0f), Vector3.Up);
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4,GameManager.graphics.GraphicsDevice.Viewport.AspectRatio,0.01f,200.0f);
            livingRoomScreenManager.AddScreen("WhosMissing", new WhosMissingScreen(livingRoomScreenManager));
            livingRoomScreenManager.AddScreen("WhosMissingInstruct", new WhosMissingInstructScreen(livingRoomScreenManager));
            livingRoomScreenManager.AddScreen("WhoAmI", new WhoAmIScreen(livingRoomScreenManager));
            livingRoomScreenManager.AddScreen("WhoAmIInstruct", new WhoAmIInstructScreen(livingRoomScreenManager));
            livingRoomScreenManager.AddScreen("Verse", new FinishtheVerseScreen(livingRoomScreenManager));
            livingRoomScreenManager.AddScreen("VerseInstruct", new FinishtheVerseInstructScreen(livingRoomScreenManager));
            livingRoomScreenManager.AddScreen("NameIt", new NameItScreen(livingRoomScreenManager));
            livingRoomScreenManager.AddScreen("NameItInstruct", new NameItInstructScreen(livingRoomScreenManager));
            livingRoomScreenManager.AddScreen("MainGame", new MainGameScreen(livingRoomScreenManager));
            livingRoomScreenManager.Initialize();
            //-------------------------SunBurn-----------------//
            contentRepository = content.Load<ContentRepository>("Content");
            scene = content.Load<Scene>("Scenes/Scene");
            sceneInterface.Submit(scene);
            environment = content.Load<SceneEnvironment>("Environment/Environment");
           
            //-------------avatars-------------//

            avatarTarget1 = new RenderTarget2D(GameManager.graphics.GraphicsDevice, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Rgba64, DepthFormat.Depth24, 0, RenderTargetUsage.PreserveContents);
            avatarTarget2 = new RenderTarget2D(GameManager.graphics.GraphicsDevice, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Rgba64, DepthFormat.Depth24, 0, RenderTargetUsage.PreserveContents);
            avatarTarget3 = new RenderTarget2D(GameManager.graphics.GraphicsDevice, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Rgba64, DepthFormat.Depth24, 0, RenderTargetUsage.PreserveContents);
            avatarTarget4 = new RenderTarget2D(GameManager.graphics.GraphicsDevice, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Rgba64, DepthFormat.Depth24, 0, RenderTargetUsage.PreserveContents);
            avatarBack.LoadContent(content);
            redBack.LoadContent(content);
            greenBack.LoadContent(content);
            black.LoadContent(content);
            livingRoomScreenManager.LoadContent();
            bill = new Bill(sceneInterface);
            bill.LoadContent(content);
            //-----------clock-----//
            sceneInterface.ObjectManager.Find<SceneObject>("hour", false, out hour);
            sceneInterface.ObjectManager.Find<SceneObject>("minute", false, out minute);
            sceneInterface.ObjectManager.Find<SceneObject>("pendulum", false, out pendulum);
            hourPos = hour.World.Translation;
            minutePos = minute.World.Translation;
            pendPos = pendulum.World.Translation;
            //---------------------------------------------------//
        }
        public override void SwappedHandler()
        {
            // Only a swap from the "Loading" screen starts a game. Swaps from any other screen
            // just fall through to the base handler.
            if (fromScreen.myName == "Loading")
            {
                StarterGame.drawDots = false;
                // Resets the per-game state: the camera heads home in transition mode, the intro
                // lasts 15 seconds, the turn timer lasts 7 seconds, and all-play starts disarmed
                // at the 15-point threshold.
                cam.DesiredYaw = MathHelper.ToRadians(90);
                cam.DesiredPosition = new Vector3(3.42f, 0.9f, -12.47f);
                currState = GameState.intro;
                cam.currMode = Camera3D.CameraMode.transition;
                introTime = TimeSpan.FromSeconds(15);
                avatarAnimTimer = TimeSpan.FromSeconds(7);
                win = false;
                currAPInterval = allPlayIntervals.fifteen;
                allPlay = false;
                
                (GameManager.game as StarterGame).ChangeControls(new SlideInControl[0]);

                // Each filled seat gets a Player on a row at x -7.5, with z at -9, -11, -14 and
                // -16. Its display name is the gamertag, or "Player N" when the gamertag is null.
                if (GameManager.data.player1 != null)
                {
                    player1 = new Player(sceneInterface, new Vector3(-7.5f, -2.3f, -9), 90, 2.3f);
                    player1.LoadContent(content, GameManager.data.player1);
                    if (GameManager.player1.Gamertag() != null)
                        GameManager.data.p1Name = GameManager.player1.Gamertag();
                    else
                        GameManager.data.p1Name = "Player 1";
                }
                if (GameManager.data.player2 != null)
                {
                    player2 = new Player(sceneInterface, new Vector3(-7.5f, -2.3f, -11), 90, 2.3f);
                    player2.LoadContent(content, GameManager.data.player2);
                    if (GameManager.player2.Gamertag() != null)
                        GameManager.data.p2Name = GameManager.player2.Gamertag();
                    else
                        GameManager.data.p2Name = "Player 2";
                }
                if (GameManager.data.player3 != null)
                {
                    player3 = new Player(sceneInterface, new Vector3(-7.5f, -2.3f, -14), 90, 2.3f);
                    player3.LoadContent(content, GameManager.data.player3);
                    if (GameManager.player3.Gamertag() != null)
                        GameManager.data.p3Name = GameManager.player3.Gamertag();
                    else
                        GameManager.data.p3Name = "Player 3";
                }
                if (GameManager.data.player4 != null)
                {
                    player4 = new Player(sceneInterface, new Vector3(-7.5f, -2.3f, -16), 90, 2.3f);
                    player4.LoadContent(content, GameManager.data.player4);
                    if (GameManager.player4.Gamertag() != null)
                        GameManager.data.p4Name = GameManager.player4.Gamertag();
                    else
                        GameManager.data.p4Name = "Player 4";
                }
                //-----avatar rendering----//
                if (GameManager.data.player1 != null)
                    renderer1 = new AvatarRenderer(GameManager.data.player1, false);
                if (GameManager.data.player2 != null)
                    renderer2 = new AvatarRenderer(GameManager.data.player2, false);
                if (GameManager.data.player3 != null)
                    renderer3 = new AvatarRenderer(GameManager.data.player3, false);
                if (GameManager.data.player4 != null)
                    renderer4 = new AvatarRenderer(GameManager.data.player4, false);
                // All four animations are created even for empty seats, because
                // RenderTargetAvatars only draws the seats whose data is filled.
                player1Anim = new AvatarAnimation(AvatarAnimationPreset.Stand0);
                
                player2Anim = new AvatarAnimation(AvatarAnimationPreset.Stand0);
                
                player3Anim = new AvatarAnimation(AvatarAnimationPreset.Stand0);
                
                player4Anim = new AvatarAnimation(AvatarAnimationPreset.Stand0);
                loaded = true;
                // Every seated player plays the intro with a -90 rotation while Bill starts the
                // intro narration and appears.
                if (player1 != null)
                    player1.Intro(-90);
                if (player2 != null)
                    player2.Intro(-90);
                if (player3 != null)
                    player3.Intro(-90);
                if (player4 != null)
                    player4.Intro(-90);
                bill.PlayAnimation(NarrationType.intro);
                bill.Appear();
            }
            base.SwappedHandler();
        }
        /// <summary>
        /// Clears the SunBurn scene and drops the players and Bill, then unloads every asset from
        /// this screen's content manager. LoadContent and SwappedHandler must run again before
        /// Update or Draw. The avatar targets are released too; LoadContent makes them again.
        /// </summary>
        public override void UnloadContent()
        {
            //-----sunburn-----//
            sceneInterface.Clear();
            sceneInterface.ObjectManager.Clear();
            sceneInterface.LightManager.Clear();
            environment = null;
            //------------screens------------//
            player1 = null;
            player2 = null;
            player3 = null;
            player4 = null;
            
            avatarTarget1.Dispose();
            avatarTarget2.Dispose();
            avatarTarget3.Dispose();
            avatarTarget4.Dispose();
            bill.UnloadContent(content);
            bill = null;
            content.Unload();
        }
        public override void HandleInput()
        {
            // Input is ignored while the screen is transitioning.
            if (currentScreenState != ScreenState.Active)
                return;

            // The camera takes input from the pad of the player whose turn it is.
            cam.HandleInput((PlayerIndex)GameManager.data.playersTurn);
            if (!drawMyManager)
            {
                // Back leaves for the exit menu only while no TV game is open, so Back inside a
                // game is left to that game.
                if (GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.Back) || GameManager.input.KeyPressed(Keys.Back))
                {
                    screenManager.SwapScreen(myName, "ExitMainMenu");
                    GameManager.audio.PauseAllSounds();
                    GameManager.audio.PlaySound("Net Swish");
                }
            }
            // During all-play no one presses A: UpdateAllPlay sends the camera to the TV instead.
            if (allPlay)
                return;
            if (currState == GameState.waiting)
            {
                // Either the current player's A button or the keyboard A key starts the move
                // toward the TV. It hides the score cards, stops the looping whistle sound and
                // hides Bill.
                if (GameManager.input.ButtonPressed((PlayerIndex)GameManager.data.playersTurn, Buttons.A) || GameManager.input.KeyPressed(Keys.A))
                {
                    drawOverlays = false;
                    currState = GameState.center;
                    GameManager.audio.StopSound("whistle", true);
                    cam.currMode = Camera3D.CameraMode.transition;
                    (GameManager.game as StarterGame).ChangeControls(new SlideInControl[0]);
                    bill.Disappear();
                }
            }
            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            sceneInterface.Update(gameTime);
            // Bill.Win is called on every frame in which any stored score has reached 50, not only
            // once.
            if (CheckIfWin())
            {
                bill.Win();
                
            }
            // Leaving for the Win screen waits until the waiting state, so the camera has come
            // home and the turn timer has run out first.
            if (CheckIfWin() && currentScreenState == ScreenState.Active && currState == GameState.waiting)
            {
                StarterGame.drawDots = true;
                screenManager.SwapScreen(myName, "Win");
                (GameManager.game as StarterGame).ChangeControls(new SlideInControl[1] { new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630), new Vector2(160, 630), new Color(255, 255, 255), Text.Justification.Center) });
                
            }
            UpdateAvatars(gameTime);
            UpdateBill(gameTime);
            UpdateCam(gameTime);
            UpdateAllPlay(gameTime);
            UpdateIdle(gameTime);
            UpdateFade(gameTime);
            UpdateClock(gameTime);
            // Input is read after UpdateCam, so a state change made by an A press is first acted
            // on by the camera in the next frame.
            HandleInput();
            if (drawMyManager)
                livingRoomScreenManager.Update(gameTime);
            base.Update(gameTime);
        }

        private void UpdateBill(GameTime gameTime)
        {
            bill.Update(gameTime);
        }

        private void UpdateAllPlay(GameTime gameTime)
        {
            // The countdown runs in any state while all-play is on and no TV game is open. GoBack
            // resets both this and avatarAnimTimer to 7 seconds, so in all-play the move toward
            // the TV comes as the waiting state begins.
            if (allPlay && !drawMyManager)
            {
                allPlaySuspense -= gameTime.ElapsedGameTime;
                if (allPlaySuspense < TimeSpan.Zero && currState == GameState.waiting)
                {
                    // A winning score leaves for the Win screen instead of starting another
                    // all-play game.
                    if (CheckIfWin() && currentScreenState == ScreenState.Active && currState == GameState.waiting)
                    {
                        StarterGame.drawDots = true;
                        screenManager.SwapScreen(myName, "Win");
                        return;
                    }
                    allPlaySuspense = TimeSpan.Zero;
                    currState = GameState.center;
                    cam.currMode = Camera3D.CameraMode.transition;
                    // This target only lasts one frame: the center branch of UpdateCam replaces it
                    // with (3.42, 0.4, -12.47) on its next run.
                    cam.DesiredPosition = new Vector3(-1.72f, 0.9f, -12.47f);
                    cam.DesiredYaw = MathHelper.ToRadians(90);
                    bill.Disappear();
                }
            }
        }

        private void UpdateAvatars(GameTime gameTime)
        {
            if (player1 != null)
            {
                player1.Update(gameTime);
            }
            if (player2 != null)
            {
                player2.Update(gameTime);
            }
            if (player3 != null)
            {
                player3.Update(gameTime);
            }
            if (player4 != null)
            {
                player4.Update(gameTime);
            }
        }

        private void UpdateCam(GameTime gameTime)
        {
            // Moves the camera toward its desired pose first, so every check below sees this
            // frame's position.
            cam.Update(Matrix.Identity);
            // Home test: within 0.05 units of (3.42, 0.9, -12.47) and with yaw within 0.00005
            // radians of the desired yaw.
            if ((cam.Position - new Vector3(3.42f, 0.9f, -12.47f)).Length() < .05f && Math.Abs(cam.DesiredYaw - cam.Yaw) < .00005f)
            {
                if (!win)
                {
                    if (allPlay && !allPlaySpoken)
                    {
                        bill.PlayAnimation(NarrationType.everyonePlays);
                        allPlaySpoken = true;
                    }
                    // Announces whose turn it is once per round, after GoBack has cleared
                    // playerPresented. The intro branch makes its own announcement, so this one is
                    // skipped there but still marked as done.
                    if (!playerPresented && !allPlay)
                    {
                        if (currState != GameState.intro)
                        {
                            // playersTurn 0 to 3 maps to narrations p1 to p4. Any other value
                            // plays nothing.
                            switch (GameManager.data.playersTurn)
                            {
                                case 0:
                                    bill.PlayAnimation(NarrationType.p1);
                                    break;
                                case 1:
                                    bill.PlayAnimation(NarrationType.p2);
                                    break;
                                case 2:
                                    bill.PlayAnimation(NarrationType.p3);
                                    break;
                                case 3:
                                    bill.PlayAnimation(NarrationType.p4);
                                    break;
                            }
                        }
                        playerPresented = true;
                    }
                }
                // Overlays follow the camera: they are shown at home and hidden in every other
                // pose. This also overrides the false set by an A press once the camera is back
                // home.
                drawOverlays = true;
            }
            else
            {
                drawOverlays = false;
            }
            //------------player camera mode------//
            if (cam.currMode == Camera3D.CameraMode.player)
            {
                // In player mode the free-moving camera is kept inside the room: x from -12.6 to
                // 3.42, y from 0.4 to 0.9, z from -19.8 to -4.89.
                cam.Position = Vector3.Clamp(cam.Position,
                                                   new Vector3(-12.600f, .4f, -19.8f),
                                                   new Vector3(3.42f, 0.9f, -4.89f));
            }
            if (currState == GameState.timer)
            {
                avatarAnimTimer -= gameTime.ElapsedGameTime;
                if (avatarAnimTimer <= TimeSpan.Zero)
                {
                    currState = GameState.waiting;
                    // Outside all-play, the CONTINUE and MOVE button hints slide in, since the
                    // player now steers with the d-pad and continues with A.
                    if(!allPlay)
                        (GameManager.game as StarterGame).ChangeControls(new SlideInControl[2] { new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630), new Vector2(160, 630), new Color(255, 255, 255)), new SlideInControl(SlideInControl.ButtonType.dpad, "MOVE", new Vector2(160, 630), new Vector2(340, 630), new Color(255, 255, 255)) });
                    
                }
            }
            if (currState == GameState.intro)
            {
                // After the 15-second intro the first turn begins: the current player stands, the
                // others sit, and Bill names that player.
                introTime -= gameTime.ElapsedGameTime;
                if (introTime <= TimeSpan.Zero)
                {
                    currState = GameState.timer;
                    JumpUp(GameManager.data.playersTurn);
                    switch (GameManager.data.playersTurn)
                    {
                        case 0:
                            bill.PlayAnimation(NarrationType.p1);
                            break;
                        case 1:
                            bill.PlayAnimation(NarrationType.p2);
                            break;
                        case 2:
                            bill.PlayAnimation(NarrationType.p3);
                            break;
                        case 3:
                            bill.PlayAnimation(NarrationType.p4);
                            break;
                    }
                }
            }
            if (currState == GameState.waiting)
            {
                // Once the camera has settled, control passes to the player so the d-pad can move
                // it.
                if (Movement.IsAtTarget3D(cam.Position, cam.DesiredPosition, cam.Speed) && Math.Abs(cam.DesiredYaw - cam.Yaw) < .00005f)
                {
                    cam.currMode = Camera3D.CameraMode.player;
                }
            }
            if (currState == GameState.center)
            {
                // The inequality check sets the target only once instead of every frame. (3.42,
                // 0.4, -12.47) is the home view lowered by 0.5 units.
                if (cam.DesiredPosition != new Vector3(3.42f, .4f, -12.47f) )
                {
                    cam.DesiredPosition = new Vector3(3.42f, .4f, -12.47f);
                    cam.DesiredYaw = MathHelper.ToRadians(90);
                }
                
                if (Movement.IsAtTarget3D(cam.Position, cam.DesiredPosition, cam.Speed) && Math.Abs(cam.DesiredYaw - cam.Yaw) < .00005f)
                {
                    currState = GameState.tv;
                }
            }
            // Last leg to the TV at x -12.777. The yaw tolerance here is 0.0005, ten times looser
            // than the tolerance used elsewhere.
            if (currState == GameState.tv)
            {
                if (cam.DesiredPosition != new Vector3(-12.777f, 0.9f, -12.47f) )
                {
                    cam.DesiredPosition = new Vector3(-12.777f, 0.9f, -12.47f);
                    cam.DesiredYaw = MathHelper.ToRadians(90);
                }
                
                if (Movement.IsAtTarget3D(cam.Position, cam.DesiredPosition, cam.Speed))
                {
                    if (Math.Abs(cam.Yaw - cam.DesiredYaw) < .0005f)
                    {
                        // Starts the TV game, then snaps the camera exactly onto its target and
                        // sets its speed to 0.15, so it rests there while the game runs.
                        ChooseTVGame();
                        currState = GameState.finished;
                        cam.Speed = .15f;
                        cam.Position = cam.DesiredPosition;
                        cam.Yaw = cam.DesiredYaw;
                    }
                }
            }
        }

        private void UpdateFade(GameTime gameTime)
        {
            // The fade steps by a fixed 0.05 per Update, not by elapsed time, so it finishes after
            // about 20 updates. fading is never set true again, so it runs once per screen
            // instance.
            if (fading)
            {                
                blackTran -= .05f;
                if (blackTran < 0)
                {
                    blackTran = 0;
                    fading = false;
                }
            }
        }

        private void UpdateIdle(GameTime gameTime)
        {
            // The idle countdown starts only after the 7-second turn timer has run out in the
            // waiting state, and GoBack refills it for each turn.
            if (currState == GameState.waiting && avatarAnimTimer <= TimeSpan.Zero)
            {
                idle -= gameTime.ElapsedGameTime;
                if (idle <= TimeSpan.FromSeconds(20) && !remarked)
                {
                    remarked = true;
                    // rand.Next(6) returns 0 to 5, so each of the six remarks is equally likely.
                    switch (rand.Next(6))
                    {
                        case 0:
                            bill.PlayAnimation(NarrationType.pressA);
                            break;
                        case 1:
                            bill.PlayAnimation(NarrationType.hurryUp);
                            break;
                        case 2:
                            bill.PlayAnimation(NarrationType.haveAllDay);
                            break;
                        case 3:
                            bill.PlayAnimation(NarrationType.partWaiting);
                            break;
                        case 4:
                            bill.PlayAnimation(NarrationType.specWaiting);
                            break;
                        case 5:
                            bill.PlayAnimation(NarrationType.SecondComing);
                            break;
                    }
                }
                if (idle <= TimeSpan.FromSeconds(0) && !whistle)
                {
                    bill.PlayAnimation(NarrationType.whistle);
                    whistle = true;
                }
            }
        }

        private void UpdateClock(GameTime gameTime)
        {
            // The hands follow the device's wall-clock time, not game time.
            int hours = System.DateTime.Now.Hour;
            int minutes = System.DateTime.Now.Minute;
            // The hour hand turns 30 degrees per hour plus a share for the minutes. At 3:30, (3 +
            // 0.5) * 30 = 105 degrees, so the rotation is -105 + 90 = -15 degrees. The minute hand
            // turns 6 degrees per minute, so at :30 its rotation is -180 + 90 = -90 degrees. For
            // 24-hour values such as 15, 15 * 30 = 450 degrees, which lands where 3 does.
            float nextHourPercent = minutes/60.0f;
            // swing = sin(time * speed) * magnitude
            float swing = (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 2);
            float swingMagnitude = 0.1f;
            // Rotation about X leaves M11 equal to the object's scale, so reading M11 keeps a
            // uniform scale while the matrix is rebuilt around the cached translation.
            hour.World = Matrix.CreateScale(hour.World.M11) * Matrix.CreateRotationX(-MathHelper.ToRadians((hours + nextHourPercent) * 30) + MathHelper.ToRadians(90)) * Matrix.CreateTranslation(hourPos);
            minute.World = Matrix.CreateScale(minute.World.M11) * Matrix.CreateRotationX(-MathHelper.ToRadians(minutes * 6) + MathHelper.ToRadians(90)) * Matrix.CreateTranslation(minutePos);
            pendulum.World = Matrix.CreateScale(pendulum.World.M11) * Matrix.CreateRotationX(swing * swingMagnitude) * Matrix.CreateTranslation(pendPos);
            
        }

        private bool CheckIfWin()
        {
            // Checks the stored scores in GameManager.data for all four slots, whether or not the
            // seat is filled, and ignores the screen state.
            if(GameManager.data.player1Score >= winPoint ||
               GameManager.data.player2Score >= winPoint ||
               GameManager.data.player3Score >= winPoint ||
               GameManager.data.player4Score >= winPoint)
            {
                return true;
            }
            return false;
        }
        private bool SomeoneWon()
        {
            // Same score test as CheckIfWin, but only while the screen is Active. If GoBack runs
            // at any other time, it takes the non-winning branch.
            if(currentScreenState == ScreenState.Active)
            {
                if(GameManager.data.player1Score >= winPoint ||
                   GameManager.data.player2Score >= winPoint ||
                   GameManager.data.player3Score >= winPoint ||
                   GameManager.data.player4Score >= winPoint)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Turns on the nested screen manager. A normal turn always loads a fresh MainGame.
        /// All-play picks one of four bonus games at random, and the game and its instruction
        /// screen are each replaced with a new instance so nothing is carried over from an earlier
        /// round.
        /// </summary>
        private void ChooseTVGame()
        {
            drawMyManager = true;
            if (!allPlay)
            {
                // Each TV game is swapped for a new instance, shown, then loaded, in that order.
                livingRoomScreenManager.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(livingRoomScreenManager));
                livingRoomScreenManager.TransitionOn("MainGame");
                livingRoomScreenManager.LoadScreen("MainGame");
                (GameManager.game as StarterGame).ChangeControls(new SlideInControl[0]);
            }
            else
            {
                GameManager.audio.PlaySong("Firebrand");
                // rand.Next(4) picks one of the four bonus games with equal odds. The instruction
                // screen is shown first, not the game itself.
                switch (rand.Next(4))
                {
                    case 0:
                        livingRoomScreenManager.ReplaceScreen("WhoAmI", "WhoAmI", new WhoAmIScreen(livingRoomScreenManager));
                        livingRoomScreenManager.ReplaceScreen("WhoAmIInstruct", "WhoAmIInstruct", new WhoAmIInstructScreen(livingRoomScreenManager));
                        livingRoomScreenManager.TransitionOn("WhoAmIInstruct");
                        livingRoomScreenManager.LoadScreen("WhoAmIInstruct");
                        (GameManager.game as StarterGame).ChangeControls(new SlideInControl[0]);
                        break;
                    case 1:
                        livingRoomScreenManager.ReplaceScreen("WhosMissing", "WhosMissing", new WhosMissingScreen(livingRoomScreenManager));
                        livingRoomScreenManager.ReplaceScreen("WhosMissingInstruct", "WhosMissingInstruct", new WhosMissingInstructScreen(livingRoomScreenManager));
                        livingRoomScreenManager.TransitionOn("WhosMissingInstruct");
                        livingRoomScreenManager.LoadScreen("WhosMissingInstruct");
                        (GameManager.game as StarterGame).ChangeControls(new SlideInControl[0]);
                        break;
                    case 2:
                        livingRoomScreenManager.ReplaceScreen("Verse", "Verse", new FinishtheVerseScreen(livingRoomScreenManager));
                        livingRoomScreenManager.ReplaceScreen("VerseInstruct", "VerseInstruct", new FinishtheVerseInstructScreen(livingRoomScreenManager));
                        livingRoomScreenManager.TransitionOn("VerseInstruct");
                        livingRoomScreenManager.LoadScreen("VerseInstruct");
                        (GameManager.game as StarterGame).ChangeControls(new SlideInControl[0]);
                        break;
                    case 3:
                        livingRoomScreenManager.ReplaceScreen("NameIt", "NameIt", new NameItScreen(livingRoomScreenManager));
                        livingRoomScreenManager.ReplaceScreen("NameItInstruct", "NameItInstruct", new NameItInstructScreen(livingRoomScreenManager));
                        livingRoomScreenManager.TransitionOn("NameItInstruct");
                        livingRoomScreenManager.LoadScreen("NameItInstruct");
                        (GameManager.game as StarterGame).ChangeControls(new SlideInControl[0]);
                        break;
                }
            }
        }
        private bool LastPlayer()
        {
            // Returns true when no filled seat has a higher index than the current turn, meaning
            // every seated player has now had a turn this cycle. With seats 0 and 2 filled, turn 0
            // gives false and turn 2 gives true. Turn 3 or any other value also gives true.
            switch (GameManager.data.playersTurn)
            {
                case 0:
                    if (GameManager.data.player2 != null)
                        return false;
                    else if (GameManager.data.player3 != null)
                        return false;
                    else if (GameManager.data.player4 != null)
                        return false;
                    else
                        break;
                case 1:
                    if (GameManager.data.player3 != null)
                        return false;
                    else if (GameManager.data.player4 != null)
                        return false;
                    else
                        break;
                case 2:
                    
                    if (GameManager.data.player4 != null)
                        return false;
                    else
                        break;
            }
            return true;
        }
        private void ChangePlayer()
        {
            // Sits the current player down and moves the turn to the next filled seat, wrapping
            // around. With seats 0 and 2 filled, turn 2 checks seat 3, which is empty, then moves
            // to 0. From seat 0 the search does not wrap, so a lone player 1 keeps the turn. The
            // Player for the current turn must exist, since SitDown is called without a null
            // check.
            switch (GameManager.data.playersTurn)
            {
                    
                case 0:
                    player1.SitDown();
                    if (GameManager.data.player2 != null)
                    {
                        GameManager.data.playersTurn = 1;
                    }
                    else if (GameManager.data.player3 != null)
                    {
                        GameManager.data.playersTurn = 2;
                    }
                    else if (GameManager.data.player4 != null)
                    {
                        GameManager.data.playersTurn = 3;
                    }
                    else
                        break;
                    break;
                case 1:
                    player2.SitDown();
                    if (GameManager.data.player3 != null)
                    {
                        GameManager.data.playersTurn = 2;
                    }
                    else if (GameManager.data.player4 != null)
                    {
                        GameManager.data.playersTurn = 3;
                    }
                    else if (GameManager.data.player1 != null)
                    {
                        GameManager.data.playersTurn = 0;
                    }
                    else
                        break;
                    break;
                case 2:
                    player3.SitDown();
                    if (GameManager.data.player4 != null)
                    {
                        GameManager.data.playersTurn = 3;
                    }
                    else if (GameManager.data.player1 != null)
                    {
                        GameManager.data.playersTurn =0 ;
                    }
                    else if (GameManager.data.player2 != null)
                    {
                        GameManager.data.playersTurn = 1;
                    }
                    else
                        break;
                    break;
                case 3:
                    player4.SitDown();
                    if (GameManager.data.player1 != null)
                    {
                        GameManager.data.playersTurn = 0;
                    }
                    else if (GameManager.data.player2 != null)
                    {
                        GameManager.data.playersTurn =  1;
                    }
                    else if (GameManager.data.player3 != null)
                    {
                        GameManager.data.playersTurn = 2;
                    }
                    else
                        break;
                    break;
            }
        }
        /// <summary>
        /// Each all-play threshold fires at most once a game and in order: 15, then 30, then 45, then
        /// noMore, which matches no case and disables the check. Only one interval advances per
        /// call, so a jump from 10 to 32 triggers the 15 all-play now and the 30 one at a later
        /// check.
        /// </summary>
        private void CheckIfPassedAllplayInterval()
        {
            switch (currAPInterval)
            {
                case allPlayIntervals.fifteen:
                    if (highestScore() >= 15)
                    {
                        allPlay = true;
                        currAPInterval = allPlayIntervals.thirty;
                    }
                    break;
                case allPlayIntervals.thirty:
                    if (highestScore() >= 30)
                    {
                        allPlay = true;
                        currAPInterval = allPlayIntervals.fourtyFive;
                    }
                    break;
                case allPlayIntervals.fourtyFive:
                    if (highestScore() >= 45)
                    {
                        allPlay = true;
                        currAPInterval = allPlayIntervals.noMore;
                    }
                    break;
            }
        }
        private int highestScore()
        {
            // Reads the stored scores in GameManager.data, not Player.Score. AddScore keeps the
            // two equal.
            int highest = GameManager.data.player1Score;
            if (GameManager.data.player2Score > highest)
                highest = GameManager.data.player2Score;
            if (GameManager.data.player3Score > highest)
                highest = GameManager.data.player3Score;
            if (GameManager.data.player4Score > highest)
                highest = GameManager.data.player4Score;
            return highest;
        }
        /// <summary>
        /// Allows the game screen to draw itself.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            //-------------avatar rendering---------//
            RenderTargetAvatars(spriteBatch);
            bill.RenderToTarget(spriteBatch);
            //------------Sunburn-------------//
            if (!SplashScreenGameComponent.DisplayComplete)
            {
                base.Draw(spriteBatch, primBatch, gameTime);
            }
            else
            {
                // With the scene editor attached only the 3D scene is rendered: no score cards,
                // Bill, TV game, hints or fade.
                if (sceneInterface.Editor.EditorAttached)
                {
                    sceneState.BeginFrameRendering(cam.viewMatrix, cam.projectionMatrix, gameTime, environment, frameBuffers, true);
                    sceneInterface.BeginFrameRendering(sceneState);
                    sceneInterface.RenderManager.Render();
                    sceneInterface.EndFrameRendering();
                    sceneState.EndFrameRendering();
                }
                else
                {
                    sceneState.BeginFrameRendering(cam.viewMatrix, cam.projectionMatrix, gameTime, environment, frameBuffers, true);
                    sceneInterface.BeginFrameRendering(sceneState);
                    sceneInterface.RenderManager.Render();
                    sceneInterface.EndFrameRendering();
                    sceneState.EndFrameRendering();
                    // Draw order sets the layering: scene, then score cards, Bill, the TV game,
                    // the button hints, the black fade cover on top, and the base screen last.
                    spriteBatch.Begin();
                    if (allPlay)
                        DrawAvatarsAllplay(spriteBatch);
                    else
                        DrawAvatars(spriteBatch);
                    spriteBatch.End();
                    bill.Draw(spriteBatch);
                    if (drawMyManager)
                        livingRoomScreenManager.Draw(spriteBatch, primBatch, gameTime);
                    (GameManager.game as StarterGame).DrawControls();
                    spriteBatch.Begin();
                    // The cover's alpha comes from blackTran, going from fully black at 1 to
                    // invisible at 0.
                    black.Draw(spriteBatch, GameManager.screens.screenCenter,Color.White * blackTran);
                    spriteBatch.End();
                    base.Draw(spriteBatch, primBatch, gameTime);
                }
            }
        }

        private void RenderTargetAvatars(SpriteBatch sprBatch)
        {
            if (currentScreenState == ScreenState.Active)
            {
                // Each filled seat's avatar is drawn alone into its own target, cleared to
                // transparent so the card background shows through. The back buffer is bound again
                // after each one and at the end. Renderers exist only for the seats SwappedHandler
                // filled, and this code relies on those same seats here.
                GameManager.graphics.GraphicsDevice.SetRenderTarget(null);
                if (GameManager.data.player1 != null)
                {
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(avatarTarget1);
                    GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);
                    renderer1.World = world;
                    renderer1.View = view;
                    renderer1.Projection = projection;
                    renderer1.Draw(player1Anim);
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(null);
                }
                if (GameManager.data.player2 != null)
                {
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(avatarTarget2);
                    GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);
                    renderer2.World = world;
                    renderer2.View = view;
                    renderer2.Projection = projection;
                    renderer2.Draw(player2Anim);
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(null);
                }
                if (GameManager.data.player3 != null)
                {
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(avatarTarget3);
                    GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);
                    renderer3.World = world;
                    renderer3.View = view;
                    renderer3.Projection = projection;
                    renderer3.Draw(player3Anim);
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(null);
                }
                if (GameManager.data.player4 != null)
                {
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(avatarTarget4);
                    GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);
                    renderer4.World = world;
                    renderer4.View = view;
                    renderer4.Projection = projection;
                    renderer4.Draw(player4Anim);
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(null);
                }
            }
        }
        private void DrawAvatars(SpriteBatch spriteBatch)
        {
            if (!drawOverlays)
                return;
            // Cards sit 230 pixels apart at x 174, 404, 634 and 864, on the row at y 557.
            if (GameManager.data.player1 != null)
                DrawScoreCard(spriteBatch, new Vector2(174, 557), 0, player1, GameManager.data.p1Name, avatarTarget1,false);
            if (GameManager.data.player2 != null)
                DrawScoreCard(spriteBatch, new Vector2(404, 557), 1, player2, GameManager.data.p2Name, avatarTarget2,false);
            if (GameManager.data.player3 != null)
                DrawScoreCard(spriteBatch, new Vector2(634, 557), 2, player3, GameManager.data.p3Name, avatarTarget3,false);
            if (GameManager.data.player4 != null)
                DrawScoreCard(spriteBatch, new Vector2(864, 557), 3, player4, GameManager.data.p4Name, avatarTarget4,false);
        }
        private void DrawAvatarsAllplay(SpriteBatch spriteBatch)
        {
            if (!drawOverlays)
                return;
            if (GameManager.data.player1 != null)
                DrawScoreCard(spriteBatch, new Vector2(174, 557), 0, player1, GameManager.data.p1Name, avatarTarget1,true);
            if (GameManager.data.player2 != null)
                DrawScoreCard(spriteBatch, new Vector2(404, 557), 1, player2, GameManager.data.p2Name, avatarTarget2, true);
            if (GameManager.data.player3 != null)
                DrawScoreCard(spriteBatch, new Vector2(634, 557), 2, player3, GameManager.data.p3Name, avatarTarget3, true);
            if (GameManager.data.player4 != null)
                DrawScoreCard(spriteBatch, new Vector2(864, 557), 3, player4, GameManager.data.p4Name, avatarTarget4, true);
        }
        /// <summary>
        /// Highlight colour: green for the player whose turn it is and red for the others. In
        /// all-play every card is green.
        /// </summary>
        private void DrawScoreCard(SpriteBatch spriteBatch, Vector2 pos, int turn, Player player, string name, RenderTarget2D target, bool allPlay)
        {
            if (!allPlay)
            {
                if (GameManager.data.playersTurn == turn)
                    greenBack.Draw(spriteBatch, pos + new Vector2(120, 16), Color.White * .5f);
                else
                    redBack.Draw(spriteBatch, pos + new Vector2(120, 16), Color.White * .5f);
            }
            else
            {
                greenBack.Draw(spriteBatch, pos + new Vector2(120, 16), Color.White * .5f);
            }
            // The portrait is a 50-pixel square at pos + (14, 2). Its source is the 183-pixel
            // square at (559, 204) in the full-screen avatar target, where the avatar lands with
            // the fixed view matrices.
            avatarBack.Draw(spriteBatch, new Rectangle((int)pos.X + 14, (int)pos.Y + 2, winPoint, winPoint), Color.White);
            spriteBatch.Draw(target, new Rectangle((int)pos.X + 14, (int)pos.Y + 2, winPoint, winPoint), new Rectangle(559, 204, 183, 183), Color.White);
            GameManager.gameText["ScoreBoard"].Draw(name, pos + new Vector2(15, -11), Color.Black, 0, Text.Justification.Center);
            // The score shown comes from Player.Score, while win checks read GameManager.data.
            // AddScore keeps the two in step.
            GameManager.gameText["Score"].Draw(player.Score.ToString(), pos + new Vector2(72, 32), Color.Black, 0, Text.Justification.Center);
        }
        /// <summary>
        /// Brings the living room back after a TV game: the camera returns home in the timer state,
        /// Bill reappears, the nested screens are unloaded, and all per-turn narration and idle
        /// flags are reset. Passing false keeps the same player's turn.
        /// </summary>
        public void GoBack(bool changePlayer)
        {
            // The main song is started only when it is not already playing, so a playing track is
            // not restarted.
            if (!GameManager.audio.IsSongPlaying("Funk Game Loop"))
                GameManager.audio.PlaySong("Funk Game Loop");
            drawMyManager = false;
            drawOverlays = true;
            cam.DesiredYaw = MathHelper.ToRadians(90);
            cam.DesiredPosition = new Vector3(3.42f, 0.9f, -12.47f);
            currState = GameState.timer;
            cam.currMode = Camera3D.CameraMode.transition;
            allPlaySuspense = TimeSpan.FromSeconds(7);
            avatarAnimTimer = TimeSpan.FromSeconds(7);
            bill.Appear();
            livingRoomScreenManager.UnloadScreens();
            allPlaySpoken = false;
            playerPresented = false;

            remarked = false;
            idle = TimeSpan.FromSeconds(30);
            whistle = false;
            // On a win, every seated player resets rotation and each seated player with at least
            // 50 points stands. Several players can win together, and all-play is left untouched.
            if (SomeoneWon())
            {
                if (player1 != null)
                    player1.ResetRotation();
                if (player2 != null)
                    player2.ResetRotation();
                if (player3 != null)
                    player3.ResetRotation();
                if (player4 != null)
                    player4.ResetRotation();
                win = true;
                if (player1 != null)
                {
                    if (player1.Score >= winPoint)
                    {
                        WinJump(0);
                    }
                }
                if (player2 != null)
                {
                    if (player2.Score >= winPoint)
                    {
                        WinJump(1);
                    }
                }
                if (player3 != null)
                {
                    if (player3.Score >= winPoint)
                    {
                        WinJump(2);
                    }
                }
                if (player4 != null)
                {
                    if (player4.Score >= winPoint)
                    {
                        WinJump(3);
                    }
                }
            }
            else
            {
                // The all-play check runs before ChangePlayer, so LastPlayer tests the seat that
                // has just played. Crossing a threshold after the last seat's turn makes the next
                // round an all-play.
                allPlay = false;
                if (LastPlayer())
                {
                    CheckIfPassedAllplayInterval();
                }
                if (player1 != null)
                    player1.ResetRotation();
                if (player2 != null)
                    player2.ResetRotation();
                if (player3 != null)
                    player3.ResetRotation();
                if (player4 != null)
                    player4.ResetRotation();
                if (changePlayer)
                    ChangePlayer();
                // JumpUp stands the current player and sits the rest. In all-play, every seated
                // player is then stood up again.
                JumpUp(GameManager.data.playersTurn);
                if (allPlay)
                {
                    if (player1 != null)
                        player1.ItsMyTurn(-90);
                    if (player2 != null)
                        player2.ItsMyTurn(-90);
                    if (player3 != null)
                        player3.ItsMyTurn(-90);
                    if (player4 != null)
                        player4.ItsMyTurn(-90);
                }
            }
        }
        private void WinJump(int who)
        {
            // Seat 0 to 3 stands that player. The caller has already checked that the seat is
            // filled.
            switch (who)
            {
                case 0:
                    player1.ItsMyTurn(-90);
                    break;
                case 1:
                    player2.ItsMyTurn(-90);
                    break;
                case 2:
                    player3.ItsMyTurn(-90);
                    break;
                case 3:
                    player4.ItsMyTurn(-90);
                    break;
            }
        }
        private void JumpUp(int whosTurn)
        {
            // The Player for whosTurn must exist. Every other seated player sits down, and values
            // outside 0 to 3 change nothing.
            switch (whosTurn)
            {
                case 0:
                    player1.ItsMyTurn(-90);
                    if (player2 != null)
                        player2.SitDown();
                    if (player3 != null)
                        player3.SitDown();
                    if (player4!= null)
                        player4.SitDown();
                    break;
                case 1:
                    player2.ItsMyTurn(-90);
                    if (player1 != null)
                        player1.SitDown();
                    if (player3 != null)
                        player3.SitDown();
                    if (player4 != null)
                        player4.SitDown();
                    break;
                case 2:
                    player3.ItsMyTurn(-90);
                    if (player1 != null)
                        player1.SitDown();
                    if (player2 != null)
                        player2.SitDown();
                    if (player4 != null)
                        player4.SitDown();
                    break;
                case 3:
                    player4.ItsMyTurn(-90);
                    if (player1 != null)
                        player1.SitDown();
                    if (player2 != null)
                        player2.SitDown();
                    if (player3 != null)
                        player3.SitDown();
                    break;
            }
        }
        public void AddScore(int player, int score)
        {
            // Adds to the seat's Player and copies the new total into GameManager.data, because
            // win and all-play checks read only the stored scores. A negative score lowers the
            // total. The seat must be filled, and indexes outside 0 to 3 are ignored.
            switch (player)
            {
                case 0:
                    player1.Score += score;
                    GameManager.data.player1Score = player1.Score;
                    break;
                case 1:
                    player2.Score += score;
                    GameManager.data.player2Score = player2.Score;
                    break;
                case 2:
                    player3.Score += score;
                    GameManager.data.player3Score = player3.Score;
                    break;
                case 3:
                    player4.Score += score;
                    GameManager.data.player4Score = player4.Score;
                    break;
            }
            
        }
    }
}
