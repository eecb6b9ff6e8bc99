/*
 * Runs the player-select screen for up to four local controller slots and defines a small trivia
 * question record. Each slot gets an avatar, loaded from a signed-in gamer's profile or randomly
 * created, and the avatar is copied into GameManager.data. Pressing Start joins a slot. Pressing X
 * re-rolls a signed-out slot's avatar. Every active frame, each joined avatar is drawn into its
 * own render target, and that target is then cropped and blitted into a portrait box. Pressing A
 * drops the unjoined slots, picks who goes first and starts a fade to black. When the fade
 * completes, the screen swaps to a loading screen that loads "Living Room".
 */
using System;
using System.Linq;
using XNALibrary;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Bible_Trivia_AE
{
    /// <summary>
    /// Sign-in event handlers are attached in SwappedHandler and must be detached on both exits
    /// (Back/B and the end of the fade), or the next swap-in would subscribe them a second time.
    /// </summary>
    public class ChoosePlayersScreen : Screen
    {
        /// <summary>
        /// Avatar description per slot. It is replaced on sign-in (async profile fetch), sign-out,
        /// Start or X, and each assignment is mirrored into GameManager.data.
        /// </summary>
        AvatarDescription player1, player2, player3, player4 = null;
        /// <summary>
        /// Recreated as the Stand0 preset every time the screen is swapped in; RenderTargetAvatars
        /// draws them.
        /// </summary>
        AvatarAnimation player1Anim, player2Anim, player3Anim, player4Anim;
        /// <summary>
        /// A renderer is only created when its description reports IsValid; otherwise the slot
        /// keeps whatever renderer it had before.
        /// </summary>
        AvatarRenderer renderer1, renderer2, renderer3, renderer4;

        /// <summary>
        /// Camera matrices are built once in Initialize and shared by all four renderers, so every
        /// avatar is framed identically.
        /// </summary>
        Matrix world;
        Matrix view;
        Matrix projection;
        /// <summary>
        /// One back-buffer-sized target per slot; DrawAvatars copies only a 183x183 region of each.
        /// </summary>
        RenderTarget2D avatarTarget1, avatarTarget2, avatarTarget3, avatarTarget4;

        /// <summary>
        /// Join flags decide which slots are rendered, drawn and kept when play starts;
        /// SwappedHandler resets them so only the main player is joined on entry.
        /// </summary>
        bool joinedIn1 = false;
        bool joinedIn2 = false;
        bool joinedIn3 = false;
        bool joinedIn4 = false;

        Sprite background = new Sprite("Choose Players//Play Screen");
        Sprite avatarBack = new Sprite("Choose Players//avatar background");

        Sprite black = new Sprite("Cover//Black Screen");
        /// <summary>
        /// Alpha for the full-screen black overlay, running from 0 to 1; it only advances while
        /// fading is true.
        /// </summary>
        float blackTran = 0.0f;
        bool fading = false;

        public ChoosePlayersScreen(ScreenManager screenMan)
            : base(screenMan)
        {
        }

        public override void SwappedHandler()
        {
            // Sign-in events are subscribed each time the screen is swapped in. They are detached
            // when leaving, either back to the menu or on to loading.
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);

            // Fresh animations on each entry, so every slot starts from the beginning of the
            // standing pose.
            player1Anim = new AvatarAnimation(AvatarAnimationPreset.Stand0);
            player2Anim = new AvatarAnimation(AvatarAnimationPreset.Stand0);
            player3Anim = new AvatarAnimation(AvatarAnimationPreset.Stand0);
            player4Anim = new AvatarAnimation(AvatarAnimationPreset.Stand0);

            //keeps player joined in as person who hit start and randomizes their avatar
            switch (GameManager.mainPlayer.Index)
            {
                case PlayerIndex.One:
                    joinedIn1 = true;
                    joinedIn2 = false;
                    joinedIn3 = false;
                    joinedIn4 = false;
                    RandomizePlayer1Avatar();
                    break;
                case PlayerIndex.Two:
                    joinedIn2 = true;
                    joinedIn1 = false;
                    joinedIn3 = false;
                    joinedIn4 = false;
                    RandomizePlayer2Avatar();
                    break;
                case PlayerIndex.Three:
                    joinedIn3 = true;
                    joinedIn1 = false;
                    joinedIn2 = false;
                    joinedIn4 = false;
                    RandomizePlayer3Avatar();
                    break;
                case PlayerIndex.Four:
                    joinedIn4 = true;
                    joinedIn1 = false;
                    joinedIn2 = false;
                    joinedIn3 = false;
                    RandomizePlayer4Avatar();
                    break;
            }

            base.SwappedHandler();
        }

        /// <summary>
        /// Gives a signed-out slot a random avatar in place of its profile one; the Randomize
        /// methods skip any slot whose player still reports being signed in.
        /// </summary>
        void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            if (e.Gamer.PlayerIndex == PlayerIndex.One)
                RandomizePlayer1Avatar();
            if (e.Gamer.PlayerIndex == PlayerIndex.Two)
                RandomizePlayer2Avatar();
            if (e.Gamer.PlayerIndex == PlayerIndex.Three)
                RandomizePlayer3Avatar();
            if (e.Gamer.PlayerIndex == PlayerIndex.Four)
                RandomizePlayer4Avatar();
        }

        /// <summary>
        /// Starts an asynchronous profile-avatar fetch; the matching LoadPlayerN callback receives
        /// the result whenever it completes.
        /// </summary>
        void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            if (e.Gamer.PlayerIndex == PlayerIndex.One)
                AvatarDescription.BeginGetFromGamer(e.Gamer, LoadPlayer1Avatar, null);
            if (e.Gamer.PlayerIndex == PlayerIndex.Two)
                AvatarDescription.BeginGetFromGamer(e.Gamer, LoadPlayer2Avatar, null);
            if (e.Gamer.PlayerIndex == PlayerIndex.Three)
                AvatarDescription.BeginGetFromGamer(e.Gamer, LoadPlayer3Avatar, null);
            if (e.Gamer.PlayerIndex == PlayerIndex.Four)
                AvatarDescription.BeginGetFromGamer(e.Gamer, LoadPlayer4Avatar, null); 
        }

        /// <summary>
        /// Async callback: stores the fetched description in both the field and the shared game
        /// data, then builds a renderer only if the description is valid.
        /// </summary>
        void LoadPlayer1Avatar(IAsyncResult result)
        {
            player1 = AvatarDescription.EndGetFromGamer(result);
            GameManager.data.player1 = player1;
            if (player1.IsValid)
                renderer1 = new AvatarRenderer(player1, false);
        }

        void LoadPlayer2Avatar(IAsyncResult result)
        {
            player2 = AvatarDescription.EndGetFromGamer(result);
            GameManager.data.player2 = player2;
            if (player2.IsValid)
                renderer2 = new AvatarRenderer(player2, false);
        }

        void LoadPlayer3Avatar(IAsyncResult result)
        {
            player3 = AvatarDescription.EndGetFromGamer(result);
            GameManager.data.player3 = player3;
            if (player3.IsValid)
                renderer3 = new AvatarRenderer(player3, false);
        }

        void LoadPlayer4Avatar(IAsyncResult result)
        {
            player4 = AvatarDescription.EndGetFromGamer(result);
            GameManager.data.player4 = player4;
            if (player4.IsValid)
                renderer4 = new AvatarRenderer(player4);
        }


        // Randomize the local player's avatar.
        void RandomizePlayer1Avatar()
        {
            // Signed-in players keep their profile avatar, so Start and X leave them unchanged and
            // only the join flag is affected.
            if (GameManager.player1.IsSignedIn())
                return;

            player1 = AvatarDescription.CreateRandom();
            GameManager.data.player1 = player1;

            if (player1.IsValid)
                renderer1 = new AvatarRenderer(player1, false);
        }

        void RandomizePlayer2Avatar()
        {
            if (GameManager.player2.IsSignedIn())
                return;

            player2 = AvatarDescription.CreateRandom();
            GameManager.data.player2 = player2;

            if (player2.IsValid)
                renderer2 = new AvatarRenderer(player2, false);
        }

        void RandomizePlayer3Avatar()
        {
            if (GameManager.player3.IsSignedIn())
                return;

            player3 = AvatarDescription.CreateRandom();
            GameManager.data.player3 = player3;

            if (player3.IsValid)
                renderer3 = new AvatarRenderer(player3, false);
        }

        void RandomizePlayer4Avatar()
        {
            if (GameManager.player4.IsSignedIn())
                return;

            player4 = AvatarDescription.CreateRandom();
            GameManager.data.player4 = player4;

            if (player4.IsValid)
                renderer4 = new AvatarRenderer(player4, false);
        }

        public override void Initialize()
        {
            // Turns the model half a turn about the Y axis. The view places the camera 3 units
            // back at height 1, looking level at (0,1,0).
            world = Matrix.CreateRotationY(MathHelper.Pi);
            view = Matrix.CreateLookAt(new Vector3(0, 1, 3),
                                       new Vector3(0, 1, 0), Vector3.Up);
            // 45-degree field of view using the viewport's aspect ratio, with near and far planes
            // at 0.01 and 200.
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4,
                GameManager.graphics.GraphicsDevice.Viewport.AspectRatio, 0.01f, 200);
            base.Initialize();
        }

        public override void LoadContent(ContentManager content)
        {
            background.LoadContent(content);
            avatarBack.LoadContent(content);

            // Each target has a 24-bit depth/8-bit stencil buffer, a multisample count of 3 and
            // DiscardContents usage, so its contents aren't kept across target switches and must
            // be redrawn every frame.
            avatarTarget1 = new RenderTarget2D(GameManager.graphics.GraphicsDevice, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth,
                                              GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8, 3, RenderTargetUsage.DiscardContents);
            avatarTarget2 = new RenderTarget2D(GameManager.graphics.GraphicsDevice, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth,
                                              GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8, 3, RenderTargetUsage.DiscardContents);
            avatarTarget3 = new RenderTarget2D(GameManager.graphics.GraphicsDevice, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth,
                                              GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8, 3, RenderTargetUsage.DiscardContents);
            avatarTarget4 = new RenderTarget2D(GameManager.graphics.GraphicsDevice, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth,
                                              GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8, 3, RenderTargetUsage.DiscardContents);

            black.LoadContent(content);
            base.LoadContent(content);
        }

        public override void HandleInput()
        {
            // Input is ignored while the screen is sliding in or out.
            if (currentScreenState != ScreenState.Active)
                return;

            if (GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.Back) || 
                GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.B))//go back to main menu
            {
                screenManager.SwapReplace(myName, "MainMenu");//replace so could not get back to it
                screenManager.LoadScreen("MainMenu", GameManager.content);
                GameManager.audio.PlaySound("Net Swish");
                StarterGame.drawDots = true;
                (GameManager.game as StarterGame).ChangeControls(new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE",
                    new Vector2(0, 630), new Vector2(160, 630), new Color(255, 255, 255)));
                // Removing a newly constructed delegate works because C# delegate equality
                // compares target and method, so this detaches the handlers added in
                // SwappedHandler.
                SignedInGamer.SignedIn -= new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);
                SignedInGamer.SignedOut -= new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
            }

            if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))//go to living room
            {
                // Slots may hold avatar data even when nobody joined them (from sign-in events or
                // X presses), so unjoined slots are nulled for the screens that follow.
                if (!joinedIn1)
                    GameManager.data.player1 = null;
                if (!joinedIn2)
                    GameManager.data.player2 = null;
                if (!joinedIn3)
                    GameManager.data.player3 = null;
                if (!joinedIn4)
                    GameManager.data.player4 = null;

                //determines player to go first which is the lowest joined player
                if (GameManager.data.player4 != null)
                    GameManager.data.playersTurn = 3;
                if (GameManager.data.player3 != null)
                    GameManager.data.playersTurn = 2;
                if (GameManager.data.player2 != null)
                    GameManager.data.playersTurn = 1;
                if (GameManager.data.player1 != null)
                    GameManager.data.playersTurn = 0;

                // Only starts the fade; the screen swap happens in UpdateFade once the overlay is
                // fully opaque.
                fading = true;
                (GameManager.game as StarterGame).ChangeControls();
            }

            // Joining re-rolls a signed-out player's avatar but keeps a signed-in player's profile
            // avatar, then publishes whichever the field now holds.
            if (GameManager.input.ButtonPressed(GameManager.player1.Index, Buttons.Start))
            {
                RandomizePlayer1Avatar();
                GameManager.data.player1 = player1;
                joinedIn1 = true;
            }

            if (GameManager.input.ButtonPressed(GameManager.player2.Index, Buttons.Start))
            {
                RandomizePlayer2Avatar();
                GameManager.data.player2 = player2;
                joinedIn2 = true;
            }

            if (GameManager.input.ButtonPressed(GameManager.player3.Index, Buttons.Start))
            {
                RandomizePlayer3Avatar();
                GameManager.data.player3 = player3;
                joinedIn3 = true;
            }

            if (GameManager.input.ButtonPressed(GameManager.player4.Index, Buttons.Start))
            {
                RandomizePlayer4Avatar();
                GameManager.data.player4 = player4;
                joinedIn4 = true;
            }

            // X re-rolls the avatar without changing join state; it has no effect for signed-in
            // players.
            if (GameManager.input.ButtonPressed(GameManager.player1.Index, Buttons.X))
            {
                RandomizePlayer1Avatar();
            }

            if (GameManager.input.ButtonPressed(GameManager.player2.Index, Buttons.X))
            {
                RandomizePlayer2Avatar();
            }

            if (GameManager.input.ButtonPressed(GameManager.player3.Index, Buttons.X))
            {
                RandomizePlayer3Avatar();
            }

            if (GameManager.input.ButtonPressed(GameManager.player4.Index, Buttons.X))
            {
                RandomizePlayer4Avatar();
            }

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            // Input is handled before the fade advances, so an A press starts the fade on the same
            // update.
            HandleInput();
            UpdateFade(gameTime);
            base.Update(gameTime);
        }

        void UpdateFade(GameTime gameTime)
        {
            if (fading)
            {
                // The step is fixed per update and not scaled by elapsed time, so the overlay
                // needs about twenty updates to pass 1.0.
                blackTran += 0.05f;
                if (blackTran > 1.0f)
                {
                    // Clamped to 1 so the overlay stays fully black while the loading screen takes
                    // over.
                    blackTran = 1.0f;
                    fading = false;
                    screenManager.SwapScreen(myName, "Loading");
                    ((screenManager.ScreenList["Loading"] as LoadingScreen)).FinishedLoading += new LoadingScreen.FinishedLoadingHandler(ChoosePlayersScreen_FinishedLoading);
                    ((screenManager.ScreenList["Loading"] as LoadingScreen)).Load("Living Room");
                    SignedInGamer.SignedIn -= new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);
                    SignedInGamer.SignedOut -= new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
                    // Scores are zeroed here, when leaving for the game, not on entry, so backing
                    // out to the menu leaves them untouched.
                    GameManager.data.player1Score = 0;
                    GameManager.data.player2Score = 0;
                    GameManager.data.player3Score = 0;
                    GameManager.data.player4Score = 0;
                }
            }
        }

        /// <summary>
        /// Invoked by the loading screen when it finishes. It swaps to "Living Room", then detaches
        /// itself so later loads don't call back into this screen.
        /// </summary>
        void ChoosePlayersScreen_FinishedLoading(object sender, EventArgs e)
        {
            screenManager.SwapScreen("Loading", "Living Room", "Loading");
            (screenManager.ScreenList["Loading"] as LoadingScreen).FinishedLoading -= new LoadingScreen.FinishedLoadingHandler(ChoosePlayersScreen_FinishedLoading);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            //Draws the avatars allowing us to create textures from them
            RenderTargetAvatars();


            // The avatar render targets are filled before this batch starts, and
            // SetRenderTarget(null) restores the back buffer before any sprite is drawn to it.
            spriteBatch.Begin();


            //Draws background overlay
            if (currentScreenState == ScreenState.Active)
                (GameManager.game as StarterGame).DrawBubbles();

            // Slides the screen from (640,-360) to the centre and out to (640,1080). transY is the
            // offset from centre: 0 when fully in, and -720 at the very start of the slide-in.
            Vector2 transition = TransitionEffect.slideInAndOut(new Vector2(640, -360), new Vector2(640, 360), new Vector2(640, 360), new Vector2(640, 360 * 3), transitionPosition, currentScreenState);

            int transY = (int)(transition.Y - 360);

            background.Draw(spriteBatch, transition, Color.White);

            DrawAvatars(spriteBatch, transY);

            spriteBatch.End();

            // A second batch draws the overlay above everything in the first batch, tinted by
            // blackTran so it is invisible at 0 and solid at 1.
            spriteBatch.Begin();

            //draws back black screen the faded in
            black.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White * blackTran);

            spriteBatch.End();

            //Draws controls on bottom
            (GameManager.game as StarterGame).DrawControls();

            base.Draw(spriteBatch, primBatch);
        }

        void RenderTargetAvatars()
        {
            // Targets are only refreshed while active; DrawAvatars still draws them during
            // transitions.
            if (currentScreenState == ScreenState.Active)
            {
                // Per slot: point the device at the slot's target, clear it to transparent so only
                // the avatar shows over avatarBack, apply the shared camera, draw the pose, then
                // return to the back buffer.
                if (player1 != null && joinedIn1)
                {
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(avatarTarget1);
                    GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);
                    renderer1.World = world;
                    renderer1.View = view;
                    renderer1.Projection = projection;
                    renderer1.Draw(player1Anim);
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(null);
                }
                if (player2 != null && joinedIn2)
                {
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(avatarTarget2);
                    GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);
                    renderer2.World = world;
                    renderer2.View = view;
                    renderer2.Projection = projection;
                    renderer2.Draw(player2Anim);
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(null);
                }
                if (player3 != null && joinedIn3)
                {
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(avatarTarget3);
                    GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);
                    renderer3.World = world;
                    renderer3.View = view;
                    renderer3.Projection = projection;
                    renderer3.Draw(player3Anim);
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(null);
                }
                if (player4 != null && joinedIn4)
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
        /// <summary>
        /// Boxes are 123 pixels square at x = 321, 496, 669 and 842, and slide with the screen
        /// through transY. The 183x183 source crop is scaled down into each box.
        /// </summary>
        void DrawAvatars(SpriteBatch spriteBatch, int transY)
        {
            float playerHeight;
            if (player1 != null && joinedIn1)
            {
                // The crop's top edge moves up as Height grows, since y = 204 - Height/3 is
                // truncated to an int. For example, a Height of 1.8 gives 203.4, which becomes
                // 203.
                playerHeight = player1.Height;

                avatarBack.Draw(spriteBatch, new Rectangle(321, transY + 275, 123, 123), Color.White);
                spriteBatch.Draw(avatarTarget1, new Rectangle(321, transY + 275, 123, 123), new Rectangle(559, (int)(204 - playerHeight / 3), 183, 183), Color.White);
            }

            if (player2 != null && joinedIn2)
            {
                playerHeight = player2.Height;

                avatarBack.Draw(spriteBatch, new Rectangle(496, transY + 275, 123, 123), Color.White);
                spriteBatch.Draw(avatarTarget2, new Rectangle(496, transY + 275, 123, 123), new Rectangle(559, (int)(204 - playerHeight / 3), 183, 183), Color.White);
            }

            if (player3 != null && joinedIn3)
            {
                playerHeight = player3.Height;

                avatarBack.Draw(spriteBatch, new Rectangle(669, transY + 275, 123, 123), Color.White);
                spriteBatch.Draw(avatarTarget3, new Rectangle(669, transY + 275, 123, 123), new Rectangle(559, (int)(204 - playerHeight / 3), 183, 183), Color.White);
            }

            if (player4 != null && joinedIn4)
            {
                playerHeight = player4.Height;

                avatarBack.Draw(spriteBatch, new Rectangle(842, transY + 275, 123, 123), Color.White);
                spriteBatch.Draw(avatarTarget4, new Rectangle(842, transY + 275, 123, 123), new Rectangle(559, (int)(204 - playerHeight / 3), 183, 183), Color.White);
            }
        }

        /// <summary>
        /// Stops any fade in progress and makes the overlay fully transparent again, so the screen
        /// is not drawn black the next time it is shown.
        /// </summary>
        public void ResetFade()
        {
            fading = false;
            blackTran = 0.0f;
        }
    }

    /// <summary>
    /// Encapsulates the properties of a trivia question and its possible answers
    /// </summary>
    public class Question 
    {
        /// <summary>
        /// Three answer texts plus a verse string; correct identifies the right answer as a number.
        /// </summary>
        public string question, answer1, answer2, answer3, verse;
        public int correct;

        /// <summary>
        /// Stores every argument as given, with no null or range checks on correct.
        /// </summary>
        public Question(string question, string ans1, string ans2, string ans3, string verse, int correct)
        {
            this.question = question;
            answer1 = ans1;
            answer2 = ans2;
            answer3 = ans3;
            this.verse = verse;
            this.correct = correct;
        }
    }
}
