/*
 * Shows the end-of-game results: up to four player avatars in a 3D scene, each celebrating if its
 * score reached winPoint or crying otherwise, with a score card for each player. SwappedHandler
 * runs when the screen becomes active, copying each present player from GameManager.data, creating
 * a renderer for it and choosing its animation. Each frame, Update advances those animations and
 * polls for the A button, which returns to the main menu. Draw first renders a standing pose of
 * each player into its own off-screen target, then builds score cards and the 3D avatars into a
 * full-screen target, and finally draws that target over the background bubbles.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
#endregion

namespace Bible_Trivia_AE
{
    /// <summary>
    /// A screen that gets displayed after someone wins
    /// Shows scores and player avatars celebrating or crying
    /// </summary>
    public class WinScreen : Screen
    {
        #region Fields

        /// <summary>
        /// Score at or above this counts as a win, for the animation choice and the green/red card
        /// highlight. The same value also sets the width and height, in pixels, of every avatar
        /// thumbnail slot, so changing it resizes the thumbnails too.
        /// </summary>
        const int winPoint = 50;

        /// <summary>
        /// Avatar descriptions for the four player slots, copied from GameManager.data in
        /// SwappedHandler; a null slot means that player is not in the game, and Update and
        /// DrawAvatars skip it.
        /// </summary>
        AvatarDescription player1;
        AvatarDescription player2;
        AvatarDescription player3;
        AvatarDescription player4;

        /// <summary>
        /// Full-size animations for the main scene, chosen per player by score and body type in
        /// AvatarAnimations.
        /// </summary>
        AvatarAnimation player1Anim;
        AvatarAnimation player2Anim;
        AvatarAnimation player3Anim;
        AvatarAnimation player4Anim;

        /// <summary>
        /// One renderer per present player, recreated on every SwappedHandler call and shared by
        /// the main scene and the thumbnail pass, which each set World/View/Projection before
        /// drawing.
        /// </summary>
        AvatarRenderer renderer1;
        AvatarRenderer renderer2;
        AvatarRenderer renderer3;
        AvatarRenderer renderer4;

        /// <summary>
        /// Camera for the large avatars; world is overwritten per player in DrawAvatars to place
        /// each one.
        /// </summary>
        Matrix world;
        Matrix view;
        Matrix projection;

        /// <summary>
        /// Full-screen target holding the score cards and 3D avatars, drawn over the bubbles at the
        /// end of Draw.
        /// </summary>
        RenderTarget2D target;

        /// <summary>
        /// The sb* animations and sb* renderers are not assigned anywhere in this class; the
        /// thumbnail pass uses the main renderers with the sb* matrices instead.
        /// </summary>
        AvatarAnimation sbPlayer1Anim;
        AvatarAnimation sbPlayer2Anim;
        AvatarAnimation sbPlayer3Anim;
        AvatarAnimation sbPlayer4Anim;

        AvatarRenderer sbRenderer1;
        AvatarRenderer sbRenderer2;
        AvatarRenderer sbRenderer3;
        AvatarRenderer sbRenderer4;

        /// <summary>
        /// Camera for the thumbnail renders; values match the main camera but are kept separately
        /// so the thumbnail pass can change them on its own.
        /// </summary>
        Matrix sbWorld;
        Matrix sbView;
        Matrix sbProjection;

        /// <summary>
        /// Off-screen targets, one per player, that hold a full-size render of the standing avatar,
        /// later cropped into the score card thumbnails.
        /// </summary>
        RenderTarget2D avatarTarget1;
        RenderTarget2D avatarTarget2;
        RenderTarget2D avatarTarget3;
        RenderTarget2D avatarTarget4;


        /// <summary>
        /// Standing pose shared by all four thumbnail renders, so thumbnails do not show the win or
        /// lose animation.
        /// </summary>
        AvatarAnimation anim;

        /// <summary>
        /// Background drawn behind each thumbnail, and the translucent green (win) and red (lose)
        /// highlights behind each score; all three load in LoadContent.
        /// </summary>
        Sprite avatarBack = new Sprite("Choose Players//avatar background");
        Sprite redBack = new Sprite("Misc//highlight for score red");
        Sprite greenBack = new Sprite("Misc//highlight for score green");
        #endregion

        #region Initialize
        /// <summary>
        /// Fades in over 1.5 seconds and leaves with no transition.
        /// </summary>
        public WinScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            currentScreenState = ScreenState.TransitionOn;
            transitionOnTime = TimeSpan.FromSeconds(1.5);
            transitionOffTime = TimeSpan.FromSeconds(0);
        }

        public override void Initialize()
        {
            #region Screen
            // Rotating by Pi turns the avatar to face a camera at z = 3 looking toward (0, 1, 0),
            // about chest height; the projection uses a 45-degree field of view with near 0.01 and
            // far 200.
            world = Matrix.CreateRotationY(MathHelper.Pi);
            view = Matrix.CreateLookAt(new Vector3(0, 1, 3), new Vector3(0, 1, 0), Vector3.Up);
            projection = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.PiOver4, GameManager.graphics.GraphicsDevice.Viewport.AspectRatio, 0.01f, 200); 
            #endregion

            #region Score Board
            sbWorld = Matrix.CreateRotationY(MathHelper.Pi);
            sbView = Matrix.CreateLookAt(new Vector3(0, 1, 3), new Vector3(0, 1, 0), Vector3.Up);
            sbProjection = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.PiOver4, GameManager.graphics.GraphicsDevice.Viewport.AspectRatio, 0.01f, 200); 
            #endregion

            base.Initialize();
        }

        public override void LoadContent(ContentManager content)
        {
            // The composite target matches the viewport and uses no multisampling; each avatar
            // target matches the back buffer with a multisample count of 3 and a depth-stencil
            // buffer, which the 3D avatar draws need for correct depth. DiscardContents means each
            // target's contents are valid only for the frame that drew them.
            target = new RenderTarget2D(GameManager.graphics.GraphicsDevice, GameManager.graphics.GraphicsDevice.Viewport.Width, GameManager.graphics.GraphicsDevice.Viewport.Height, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8, 0, RenderTargetUsage.DiscardContents);
            avatarTarget1 = new RenderTarget2D(GameManager.graphics.GraphicsDevice, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8, 3, RenderTargetUsage.DiscardContents);
            avatarTarget2 = new RenderTarget2D(GameManager.graphics.GraphicsDevice, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8, 3, RenderTargetUsage.DiscardContents);
            avatarTarget3 = new RenderTarget2D(GameManager.graphics.GraphicsDevice, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8, 3, RenderTargetUsage.DiscardContents);
            avatarTarget4 = new RenderTarget2D(GameManager.graphics.GraphicsDevice, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth, GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8, 3, RenderTargetUsage.DiscardContents);

            // Sprites must be loaded here, before the first Draw uses them.
            avatarBack.LoadContent(content);
            greenBack.LoadContent(content);
            redBack.LoadContent(content);

            base.LoadContent(content);
        }
        #endregion

        #region SwapHandlers
        public override void SwappedHandler()
        {
            // Runs each time this screen is swapped in, so music, renderers and animations are
            // fresh for every finished game.
            GameManager.audio.PlaySong("Win");
            
            #region Screen
            // A renderer is created only for players present in the game data. Draw and Update
            // check for null before using any renderer, so the last game's players are cleared.
            player1 = player2 = player3 = player4 = null;
            // Each present slot's description is copied and gets its own renderer; absent slots
            // keep the null set just above.
            if (GameManager.data.player1 != null)
            {
                player1 = GameManager.data.player1;
                renderer1 = new AvatarRenderer(player1, true);
            }

            if (GameManager.data.player2 != null)
            {
                player2 = GameManager.data.player2;
                renderer2 = new AvatarRenderer(player2, true);
            }

            if (GameManager.data.player3 != null)
            {
                player3 = GameManager.data.player3;
                renderer3 = new AvatarRenderer(player3, true);
            }

            if (GameManager.data.player4 != null)
            {
                player4 = GameManager.data.player4;
                renderer4 = new AvatarRenderer(player4, true);
            }
            // Animations are chosen after the descriptions are set, since the choice reads each
            // player's body type.
            AvatarAnimations(); 
            #endregion

            base.SwappedHandler();
        }

        private void AvatarAnimations()
        {
            // The standing pose is rebuilt on each swap and used only by RenderTargetAvatars.
            anim = new AvatarAnimation(AvatarAnimationPreset.Stand0);

            if (GameManager.data.player1 != null)
            {
                // Winners (score >= 50) get Clap for a female body and Celebrate otherwise; others
                // get FemaleCry or MaleCry. For example, a male avatar with 49 points gets
                // MaleCry, and with 50 gets Celebrate. Several players can reach 50 and all
                // celebrate.
                if (GameManager.data.player1Score >= winPoint)
                {
                    if (GameManager.data.player1.BodyType == AvatarBodyType.Female)
                        player1Anim = new AvatarAnimation(AvatarAnimationPreset.Clap);
                    else
                        player1Anim = new AvatarAnimation(AvatarAnimationPreset.Celebrate);
                }
                else
                {
                    if (GameManager.data.player1.BodyType == AvatarBodyType.Female)
                        player1Anim = new AvatarAnimation(AvatarAnimationPreset.FemaleCry);
                    else
                        player1Anim = new AvatarAnimation(AvatarAnimationPreset.MaleCry);
                }
            }

            // Same rule for player 2 as for player 1.
            if (GameManager.data.player2 != null)
            {
                if (GameManager.data.player2Score >= winPoint)
                {
                    if (GameManager.data.player2.BodyType == AvatarBodyType.Female)
                        player2Anim = new AvatarAnimation(AvatarAnimationPreset.Clap);
                    else
                        player2Anim = new AvatarAnimation(AvatarAnimationPreset.Celebrate);
                }
                else
                {
                    if (GameManager.data.player2.BodyType == AvatarBodyType.Female)
                        player2Anim = new AvatarAnimation(AvatarAnimationPreset.FemaleCry);
                    else
                        player2Anim = new AvatarAnimation(AvatarAnimationPreset.MaleCry);
                }
            }

            // Same rule for player 3.
            if (GameManager.data.player3 != null)
            {
                if (GameManager.data.player3Score >= winPoint)
                {
                    if (GameManager.data.player3.BodyType == AvatarBodyType.Female)
                        player3Anim = new AvatarAnimation(AvatarAnimationPreset.Clap);
                    else
                        player3Anim = new AvatarAnimation(AvatarAnimationPreset.Celebrate);
                }
                else
                {
                    if (GameManager.data.player3.BodyType == AvatarBodyType.Female)
                        player3Anim = new AvatarAnimation(AvatarAnimationPreset.FemaleCry);
                    else
                        player3Anim = new AvatarAnimation(AvatarAnimationPreset.MaleCry);
                }
            }

            // Same rule for player 4.
            if (GameManager.data.player4 != null)
            {
                if (GameManager.data.player4Score >= winPoint)
                {
                    if (GameManager.data.player4.BodyType == AvatarBodyType.Female)
                        player4Anim = new AvatarAnimation(AvatarAnimationPreset.Clap);
                    else
                        player4Anim = new AvatarAnimation(AvatarAnimationPreset.Celebrate);
                }
                else
                {
                    if (GameManager.data.player4.BodyType == AvatarBodyType.Female)
                        player4Anim = new AvatarAnimation(AvatarAnimationPreset.FemaleCry);
                    else
                        player4Anim = new AvatarAnimation(AvatarAnimationPreset.MaleCry);
                }
            }
        }
        #endregion

        #region Handle Input
        public override void HandleInput()
        {
            // Accepts A on the main player's gamepad or the A key on the keyboard.
            if (GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A) || GameManager.input.KeyPressed(Keys.A))
            {
                // Sets the global drawDots flag on the game before leaving for the main menu.
                StarterGame.drawDots = true;

                // Swaps this screen out for MainMenu, then plays a sound and replaces the
                // on-screen control hint with a slide-in "CONTINUE" prompt for the A button.
                screenManager.SwapScreen(myName, "MainMenu", myName);

                GameManager.audio.PlaySound("Net Swish");

                (GameManager.game as StarterGame).ChangeControls(new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", new Vector2(0, 630), new Vector2(160, 630), new Color(255, 255, 255)));
            }

            base.HandleInput();
        }
        #endregion

        #region Update
        public override void Update(GameTime gameTime)
        {
            // Input is polled each frame from Update, before the animations advance.
            HandleInput();

            // The null check on the description guards the matching animation, since both are set
            // under the same condition in SwappedHandler; passing true makes each animation loop.
            if (player1 != null)
                player1Anim.Update(gameTime.ElapsedGameTime, true);
            if (player2 != null)
                player2Anim.Update(gameTime.ElapsedGameTime, true);
            if (player3 != null)
                player3Anim.Update(gameTime.ElapsedGameTime, true);
            if (player4 != null)
                player4Anim.Update(gameTime.ElapsedGameTime, true);

            base.Update(gameTime);
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws the main background screen with the avatars
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            // Order matters: the thumbnails must be rendered into the avatar targets before
            // DrawAvatars samples them as textures, and a target cannot be read while it is bound
            // for drawing.
            RenderTargetAvatars();
            DrawAvatars(spriteBatch);

            // DrawAvatars has already unbound its target and cleared the back buffer, so the
            // bubbles draw first and the composite target is laid over them.
            spriteBatch.Begin();
            (GameManager.game as StarterGame).DrawBubbles();
            spriteBatch.Draw(target, Vector2.Zero, Color.White);
            spriteBatch.End();

            (GameManager.game as StarterGame).DrawControls();

            // make sure to draw at the end (or when you want on top)
            base.Draw(spriteBatch, primBatch);
        }

        private void RenderTargetAvatars()
        {
            // While the screen is fading in, the thumbnail targets are not redrawn, so the score
            // cards read them without a fresh render that frame.
            if (currentScreenState != ScreenState.TransitionOn)
            {
                if (GameManager.data.player1 != null)
                {
                    // Each present player is rendered alone into its own target, cleared to
                    // transparent so only the avatar shows over the card background; the target is
                    // unbound right after so the next one can be set.
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(avatarTarget1);
                    GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);
                    renderer1.World = sbWorld;
                    renderer1.View = sbView;
                    renderer1.Projection = sbProjection;
                    renderer1.Draw(anim);
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(null);
                }

                if (GameManager.data.player2 != null)
                {
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(avatarTarget2);
                    GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);
                    renderer2.World = sbWorld;
                    renderer2.View = sbView;
                    renderer2.Projection = sbProjection;
                    renderer2.Draw(anim);
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(null);
                }

                if (GameManager.data.player3 != null)
                {
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(avatarTarget3);
                    GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);
                    renderer3.World = sbWorld;
                    renderer3.View = sbView;
                    renderer3.Projection = sbProjection;
                    renderer3.Draw(anim);
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(null);
                }

                if (GameManager.data.player4 != null)
                {
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(avatarTarget4);
                    GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);
                    renderer4.World = sbWorld;
                    renderer4.View = sbView;
                    renderer4.Projection = sbProjection;
                    renderer4.Draw(anim);
                    GameManager.graphics.GraphicsDevice.SetRenderTarget(null);
                }
            }
        }

        /// <summary>
        /// Draws one score card at pos inside its own Begin/End pair, so a bound render target can
        /// be active. The highlight sits at pos + (120, 16), the thumbnail at pos + (14, 2), the
        /// name at pos + (15, -11) and the score at pos + (72, 32). For example, pos (174, 117)
        /// puts the thumbnail in the rectangle (188, 119, 50, 50).
        /// </summary>
        private void DrawScoreCard(SpriteBatch spriteBatch, Vector2 pos, int playNum, int score, string name, RenderTarget2D target, bool iWon)
        {
            spriteBatch.Begin();

            if (iWon)
            {
                greenBack.Draw(spriteBatch, pos + new Vector2(120, 16), Color.White * 0.5f);
            }
            else
            {
                redBack.Draw(spriteBatch, pos + new Vector2(120, 16), Color.White * 0.5f);
            }

            avatarBack.Draw(spriteBatch, new Rectangle((int)pos.X + 14, (int)pos.Y + 2, winPoint, winPoint), Color.White);
            // Crops a 183-pixel square at (559, 204) from the full-size avatar render and scales
            // it into the 50 by 50 slot over the background sprite.
            spriteBatch.Draw(target, new Rectangle((int)pos.X + 14, (int)pos.Y + 2, winPoint, winPoint), new Rectangle(559, 204, 183, 183), Color.White);
            GameManager.gameText["ScoreBoard"].Draw(name, pos + new Vector2(15, -11), Color.Black, 0, Text.Justification.Center);
            GameManager.gameText["Score"].Draw(score.ToString(), pos + new Vector2(72, 32), Color.Black, 0, Text.Justification.Center);

            spriteBatch.End();
        }

        /// <summary>
        /// Draws a scoreboard row with columns 253 pixels apart (138, 391, 644, 897), highlighting
        /// in green the player whose index 0 to 3 equals playersTurn and the others in red. It
        /// calls no Begin itself, so the caller must have begun the sprite batch.
        /// </summary>
        private void DrawAvatarsScoreBoard(SpriteBatch spriteBatch)
        {
            if (GameManager.data.player1 != null)
            {
                if (GameManager.data.playersTurn == 0)
                    greenBack.Draw(spriteBatch, new Vector2(256, 117), Color.White * 0.5f);
                else
                    redBack.Draw(spriteBatch, new Vector2(256, 117), Color.White * 0.5f);
                avatarBack.Draw(spriteBatch, new Rectangle(138, 105, winPoint, winPoint), Color.White);
                spriteBatch.Draw(avatarTarget1, new Rectangle(138, 105, winPoint, winPoint), new Rectangle(559, 204, 183, 183), Color.White);
                // Shows the player's gamertag when Gamertag() returns non-null, else a "Player N"
                // label placed two pixels further right.
                if (GameManager.player1.Gamertag() != null)
                    GameManager.gameText["ScoreBoard"].Draw(GameManager.player1.Gamertag(), new Vector2(136, 90), Color.Black, 0, Text.Justification.Center);
                else
                    GameManager.gameText["ScoreBoard"].Draw("Player 1", new Vector2(138, 90), Color.Black, 0, Text.Justification.Center);
                GameManager.gameText["Score"].Draw(GameManager.data.player1Score.ToString(), new Vector2(208, 129), Color.Black, 0, Text.Justification.Center);
            }
            if (GameManager.data.player2 != null)
            {
                if (GameManager.data.playersTurn == 1)
                    greenBack.Draw(spriteBatch, new Vector2(508, 117), Color.White * 0.5f);
                else
                    redBack.Draw(spriteBatch, new Vector2(508, 117), Color.White * 0.5f);
                avatarBack.Draw(spriteBatch, new Rectangle(391, 105, winPoint, winPoint), Color.White);
                spriteBatch.Draw(avatarTarget2, new Rectangle(391, 105, winPoint, winPoint), new Rectangle(559, 204, 183, 183), Color.White);
                if (GameManager.player2.Gamertag() != null)
                    GameManager.gameText["ScoreBoard"].Draw(GameManager.player2.Gamertag(), new Vector2(389, 90), Color.Black, 0, Text.Justification.Center);
                else
                    GameManager.gameText["ScoreBoard"].Draw("Player 2", new Vector2(391, 90), Color.Black, 0, Text.Justification.Center);
                GameManager.gameText["Score"].Draw(GameManager.data.player2Score.ToString(), new Vector2(461, 129), Color.Black, 0, Text.Justification.Center);
            }
            if (GameManager.data.player3 != null)
            {
                if (GameManager.data.playersTurn == 2)
                    greenBack.Draw(spriteBatch, new Vector2(761, 117), Color.White * 0.5f);
                else
                    redBack.Draw(spriteBatch, new Vector2(761, 117), Color.White * 0.5f);
                avatarBack.Draw(spriteBatch, new Rectangle(644, 105, winPoint, winPoint), Color.White);
                spriteBatch.Draw(avatarTarget3, new Rectangle(644, 105, winPoint, winPoint), new Rectangle(559, 204, 183, 183), Color.White);
                if (GameManager.player3.Gamertag() != null)
                    GameManager.gameText["ScoreBoard"].Draw(GameManager.player3.Gamertag(), new Vector2(642, 90), Color.Black, 0, Text.Justification.Center);
                else
                    GameManager.gameText["ScoreBoard"].Draw("Player 3", new Vector2(644, 90), Color.Black, 0, Text.Justification.Center);
                GameManager.gameText["Score"].Draw(GameManager.data.player3Score.ToString(), new Vector2(714, 129), Color.Black, 0, Text.Justification.Center);
            }
            if (GameManager.data.player4 != null)
            {
                if (GameManager.data.playersTurn == 3)
                    greenBack.Draw(spriteBatch, new Vector2(1014, 117), Color.White * 0.5f);
                else
                    redBack.Draw(spriteBatch, new Vector2(1014, 117), Color.White * 0.5f);
                avatarBack.Draw(spriteBatch, new Rectangle(897, 105, winPoint, winPoint), Color.White);
                spriteBatch.Draw(avatarTarget4, new Rectangle(897, 105, winPoint, winPoint), new Rectangle(559, 204, 183, 183), Color.White);
                if (GameManager.player4.Gamertag() != null)
                    GameManager.gameText["ScoreBoard"].Draw(GameManager.player4.Gamertag(), new Vector2(895, 90), Color.Black, 0, Text.Justification.Center);
                else
                    GameManager.gameText["ScoreBoard"].Draw("Player 4", new Vector2(897, 90), Color.Black, 0, Text.Justification.Center);
                GameManager.gameText["Score"].Draw(GameManager.data.player4Score.ToString(), new Vector2(967, 129), Color.Black, 0, Text.Justification.Center);
            }
        }

        /// <summary>
        /// Binds the full-screen target and clears it to transparent so only cards and avatars end
        /// up in it; the render target is bound here and stays bound until the last avatar is
        /// drawn.
        /// </summary>
        private void DrawAvatars(SpriteBatch spriteBatch)
        {
            GameManager.graphics.GraphicsDevice.SetRenderTarget(target);
            GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);
            // Cards are placed 230 pixels apart (x = 174, 404, 634, 864), each taking that
            // player's name, score, thumbnail target and a win flag from score >= winPoint.
            if (GameManager.data.player1 != null)
                DrawScoreCard(spriteBatch, new Vector2(174, 117), 0, GameManager.data.player1Score, GameManager.data.p1Name, avatarTarget1, GameManager.data.player1Score >= winPoint);
            if (GameManager.data.player2 != null)
                DrawScoreCard(spriteBatch, new Vector2(404, 117), 1, GameManager.data.player2Score, GameManager.data.p2Name, avatarTarget2, GameManager.data.player2Score >= winPoint);
            if (GameManager.data.player3 != null)
                DrawScoreCard(spriteBatch, new Vector2(634, 117), 2, GameManager.data.player3Score, GameManager.data.p3Name, avatarTarget3, GameManager.data.player3Score >= winPoint);
            if (GameManager.data.player4 != null)
                DrawScoreCard(spriteBatch, new Vector2(864, 117), 3, GameManager.data.player4Score, GameManager.data.p4Name, avatarTarget4, GameManager.data.player4Score >= winPoint);

            #region Drawing Main Avatars
            // Players stand in a row at x = -2, -0.6, 0.7 and 2, two units behind the origin, each
            // rotated to face the camera; world is reassigned before each renderer takes it.
            if (GameManager.data.player1Score >= winPoint) // who won was P1
                world = Matrix.CreateScale(1) * Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(-2, 0, -2));
            else
                world = Matrix.CreateScale(1) * Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(-2, 0, -2));

            // Checks the local description rather than game data because renderer1 and player1Anim
            // exist only when SwappedHandler found that player.
            if (player1 != null)
            {
                renderer1.World = world;
                renderer1.View = view;
                renderer1.Projection = projection;
                renderer1.Draw(player1Anim);
            }

            if (GameManager.data.player2Score >= winPoint) // who won was P2
                world = Matrix.CreateScale(1) * Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(-0.6f, 0, -2));
            else
                world = Matrix.CreateScale(1) * Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(-0.6f, 0, -2));

            if (player2 != null)
            {
                renderer2.World = world;
                renderer2.View = view;
                renderer2.Projection = projection;
                renderer2.Draw(player2Anim);
            }

            if (GameManager.data.player3Score >= winPoint) // who won was P3
                world = Matrix.CreateScale(1) * Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(0.7f, 0, -2));
            else
                world = Matrix.CreateScale(1) * Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(0.7f, 0, -2));

            if (player3 != null)
            {
                renderer3.World = world;
                renderer3.View = view;
                renderer3.Projection = projection;
                renderer3.Draw(player3Anim);
            }

            if (GameManager.data.player4Score >= winPoint) // who won was P4
                world = Matrix.CreateScale(1) * Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(2, 0, -2));
            else
                world = Matrix.CreateScale(1) * Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(2, 0, -2));

            if (player4 != null)
            {
                renderer4.World = world;
                renderer4.View = view;
                renderer4.Projection = projection;
                renderer4.Draw(player4Anim);
            }
            #endregion
            // Unbinds the composite target so later draws go to the back buffer, then clears the
            // back buffer to transparent before Draw puts the bubbles and composite on it.
            GameManager.graphics.GraphicsDevice.SetRenderTarget(null);
            GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);
        }
        #endregion
    }
}
