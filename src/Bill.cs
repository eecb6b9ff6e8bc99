/*
 * Drives an on-screen host avatar: it builds the avatar from a byte description file, loads its
 * narration animations, and pairs each animation with a sound cue when a narration is requested.
 * Update advances the blended animation each frame, and it also runs the delayed intro and the
 * random follow-up line after a player-number call. RenderToTarget draws the avatar into one
 * render target and composes it with background and frame sprites into a second target. Draw then
 * puts that composite, or the winner background after Win, onto the scene's billboard mesh. The
 * required call order is: construct, LoadContent, then per frame Update, RenderToTarget and Draw.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SynapseGaming.LightingSystem.Effects.Forward;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using XNALibrary;
using XNALibrary.Avatars;


namespace Bible_Trivia_AE
{
    /// <summary>
    /// Owns the host avatar, its animation players, the two render targets and the billboard scene
    /// object that displays the result.
    /// </summary>
    public class Bill
    {
        /// <summary>
        /// Scene object found by name in the constructor; its Visibility gates both RenderToTarget
        /// and Draw.
        /// </summary>
        SceneObject billboard;
        AvatarDescription bill;
        AvatarRenderer renderer;

        /// <summary>
        /// One player per narration clip, each filled in LoadContent and rewound to zero before
        /// every play.
        /// </summary>
        CustomAvatarAnimationPlayer everyonePlays;
        CustomAvatarAnimationPlayer player1;
        CustomAvatarAnimationPlayer player2;
        CustomAvatarAnimationPlayer player3;
        CustomAvatarAnimationPlayer player4;
        CustomAvatarAnimationPlayer intro;
        CustomAvatarAnimationPlayer hurryUp;
        CustomAvatarAnimationPlayer haveAllDay;
        CustomAvatarAnimationPlayer partWaiting;
        CustomAvatarAnimationPlayer specWaiting;
        CustomAvatarAnimationPlayer SecondComing;
        CustomAvatarAnimationPlayer whistle;
        CustomAvatarAnimationPlayer pressA;
        CustomAvatarAnimationPlayer comeBack;

        int currAnimation = 0;
        /// <summary>
        /// Passed to blendedAnim.Update each frame; PlayAnimation resets it to false and nothing
        /// shown sets it to true, so clips play once.
        /// </summary>
        bool loop = false;

        /// <summary>
        /// Single animation that every narration is routed through via Play, so the renderer only
        /// ever draws this object.
        /// </summary>
        AvatarBlendedAnimation blendedAnim;

        /// <summary>
        /// Scratch holder reused for each content load; only the players built from it are kept.
        /// </summary>
        CustomAvatarAnimationData animationData;
        CustomAvatarAnimationPlayer fingersReady;
        CustomAvatarAnimationPlayer yourTurn;
        CustomAvatarAnimationPlayer letsPlay;
        CustomAvatarAnimationPlayer letsSee;
        CustomAvatarAnimationPlayer turnToShine;
        CustomAvatarAnimationPlayer youreUp;
        CustomAvatarAnimationPlayer stepUp;
        CustomAvatarAnimationPlayer skills;
        ContentManager content;

        Vector3 position;

        /// <summary>
        /// Set by the p1 to p4 narrations so Update queues a random follow-up line once the
        /// player-number sound ends.
        /// </summary>
        bool playAddon = false;

        Random rand = new Random();

        Sprite avatarBack, box, winnerBack;

        RenderTarget2D avatarTarget, boxTarget;

        /// <summary>
        /// Stays false until the intro delay first expires, so the avatar animation does not
        /// advance before the welcome clip starts.
        /// </summary>
        bool started = false;
        /// <summary>
        /// Countdown for the intro delay; PlayAnimation(intro) resets it to 3 seconds and Update
        /// subtracts elapsed time from it.
        /// </summary>
        TimeSpan introLapse = TimeSpan.FromSeconds(3);
        bool timeIntro = false;

        Matrix world;
        Matrix view;
        Matrix projection;

        /// <summary>
        /// Once true, Draw shows the winner background instead of the composed avatar; nothing
        /// shown sets it back to false.
        /// </summary>
        bool wonGame=false;

        /// <summary>
        /// Reads HostAvatar.txt one line per byte, with each line parsed as a decimal value from 0
        /// to 255, into a fixed 1021-byte buffer. If the file has fewer lines, the remaining bytes
        /// stay zero. Convert.ToByte throws FormatException on a non-numeric line and
        /// OverflowException on a value above 255.
        /// </summary>
        byte[] LoadAvatarDescriptionString()
        {
            byte[] temp = new byte[1021];
            string line = string.Empty;
            int i = 0;
            // The relative path resolves against the process working directory, so the file must
            // ship next to the executable.
            using (StreamReader r = new StreamReader("HostAvatar.txt"))
            {
                while ((line = r.ReadLine()) != null)
                {
                    temp[i] = Convert.ToByte(line);
                    i++;
                }
            }
            return temp;
        }

        /// <summary>
        /// The billboard lookup runs here, so the scene must already contain an object named
        /// "billboard"; if Find fails, billboard stays null and the visibility checks in
        /// RenderToTarget and Draw will throw.
        /// </summary>
        public Bill(SceneInterface scene)
        {
            // Only the sprite objects are created here; their textures load later in LoadContent.
            avatarBack = new Sprite(@"Choose Players//avatar background");
            box = new Sprite(@"Bill//avatar background black box");
            winnerBack = new Sprite(@"Bill//Winner background");
            //AvatarDescription
            bill = new AvatarDescription(LoadAvatarDescriptionString());

            scene.ObjectManager.Find<SceneObject>("billboard", false, out billboard);
        }

        /// <summary>
        /// Loads the necessary textures
        /// </summary>
        /// <param name="content"></param>
        public void LoadContent(ContentManager content)
        {
            this.content = content;

            // The renderer is built from the description loaded in the constructor, so LoadContent
            // must run after construction and before any Draw or RenderToTarget call.
            renderer = new AvatarRenderer(bill, true);

            #region Load AvatarAnimations

            // Every clip follows the same pattern: load the data asset, then build a player from
            // its name, length, keyframes and expression keyframes. A missing asset makes
            // content.Load throw, which stops the remaining loads.
            animationData = content.Load<CustomAvatarAnimationData>
            (@"Bill/everyone plays");

            everyonePlays = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/player one");

            player1 = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/player two");

            player2 = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/player three");

            player3 = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/player four");

            player4 = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/fingers ready");

            fingersReady = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/its your turn");

            yourTurn = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/lets play");

            letsPlay = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/lets see what you know");

            letsSee = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/turn to shine");

            turnToShine = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/youre up");

            youreUp = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/step on up");

            stepUp = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/show your skills");

            skills = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/welcome");

            intro = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/hurry up");

            hurryUp = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/um we dont have all day");

            haveAllDay = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/special reason");

            specWaiting = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/particular reason");

            partWaiting = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/second coming");

            SecondComing = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/whistle");

            whistle = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);


            animationData = content.Load<CustomAvatarAnimationData>
           (@"Bill/push the green");

            pressA = new CustomAvatarAnimationPlayer(
                animationData.Name, animationData.Length, animationData.Keyframes, animationData.ExpressionKeyframes);

            #endregion

            // Starts the blend on the intro clip so blendedAnim is never empty, although it is not
            // updated until started becomes true.
            blendedAnim = new AvatarBlendedAnimation(intro);

            // Both targets are back-buffer sized with 3 multisamples and DiscardContents, so their
            // contents are only valid right after RenderToTarget fills them each frame.
            avatarTarget = new RenderTarget2D(GameManager.graphics.GraphicsDevice,
                GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth,
                 GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false,
                 SurfaceFormat.Color, DepthFormat.Depth24Stencil8, 3, RenderTargetUsage.DiscardContents);

            boxTarget = new RenderTarget2D(GameManager.graphics.GraphicsDevice,
                GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth,
                 GameManager.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false,
                 SurfaceFormat.Color, DepthFormat.Depth24Stencil8, 3, RenderTargetUsage.DiscardContents);

            // A half-turn about Y makes the avatar face the camera, which sits at z = 3 looking
            // back at the origin.
            world = Matrix.CreateRotationY(MathHelper.Pi);

            // The eye and target are both at height 1, so the view is level and roughly
            // chest-height on the avatar.
            view = Matrix.CreateLookAt(new Vector3(0, 1, 3),
                                       new Vector3(0, 1, 0),
                                       Vector3.Up);

            // The aspect ratio is read once here, so a later viewport change is not reflected in
            // the projection.
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4,
                                                             GameManager.graphics.GraphicsDevice.Viewport.AspectRatio,
                                                             0.01f, 200);

            avatarBack.LoadContent(content);
            box.LoadContent(content);
            winnerBack.LoadContent(content);
        }

        /// <summary>
        /// Releases the animation players and the render targets
        /// </summary>
        /// <param name="content"></param>
        public void UnloadContent(ContentManager content)
        {
            // After this call, the players are null and the targets are disposed, so Update,
            // PlayAnimation, RenderToTarget and Draw must not run until LoadContent is called
            // again.
            avatarTarget.Dispose();
            boxTarget.Dispose();
            everyonePlays = null;
            player1 = null;
            player2 = null;
            player3 = null;
            player4 = null;
            fingersReady = null;
            yourTurn = null;
            letsPlay = null;
            letsSee = null;
            turnToShine = null;
            youreUp = null;
            stepUp = null;
            skills = null;
            intro = null;
            hurryUp = null;
            haveAllDay = null;
            specWaiting = null;
            partWaiting = null;
            SecondComing = null;
            whistle = null;
            pressA = null;
        }

        /// <summary>
        /// Updates the animation
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            // The intro is deferred: PlayAnimation(intro) only arms this timer. For example, at 60
            // fps the 3-second lapse goes negative after about 181 frames, and then the welcome
            // clip and sound start together.
            if (timeIntro)
            {
                introLapse -= gameTime.ElapsedGameTime;
                if (introLapse < TimeSpan.Zero)
                {
                    timeIntro = false;

                    // Rewinding before Play makes a replayed clip start from its beginning instead
                    // of its last position.
                    intro.CurrentPosition = TimeSpan.Zero;
                    blendedAnim.Play(intro);
                    // Setting started here means the first intro request is what enables per-frame
                    // animation updates for the rest of the object's life.
                    started = true;
                    GameManager.audio.PlaySound("welcome_take1");
                }
            }
            if (started)
                blendedAnim.Update(gameTime.ElapsedGameTime, loop);

            // The follow-up waits while any of the four player-number sounds is still playing, so
            // it never talks over the "player N" call.
            if (playAddon)
            {
                if (!(GameManager.audio.IsSoundPlaying("player1")) && !(GameManager.audio.IsSoundPlaying("player2")) && !(GameManager.audio.IsSoundPlaying("player3")) &&
                    !(GameManager.audio.IsSoundPlaying("player4")))
                {
                    // The flag is cleared before choosing, so only one follow-up fires per player
                    // call.
                    playAddon = false;
                    // Random.Next(8) returns 0 to 7, so each of the eight cases below is equally
                    // likely and one always runs.
                    switch (rand.Next(8))
                    {
                        case 0:
                            fingersReady.CurrentPosition = TimeSpan.Zero;
                            blendedAnim.Play(fingersReady);
                            GameManager.audio.PlaySound("get_fingers_ready");
                            break;
                        case 1:
                            yourTurn.CurrentPosition = TimeSpan.Zero;
                            blendedAnim.Play(yourTurn);
                            GameManager.audio.PlaySound("its_your_turn");
                            break;
                        case 2:
                            letsPlay.CurrentPosition = TimeSpan.Zero;
                            blendedAnim.Play(letsPlay);
                            GameManager.audio.PlaySound("lets_play");
                            break;
                        case 3:
                            letsSee.CurrentPosition = TimeSpan.Zero;
                            blendedAnim.Play(letsSee);
                            GameManager.audio.PlaySound("lets_see");
                            break;
                        case 4:
                            skills.CurrentPosition = TimeSpan.Zero;
                            blendedAnim.Play(skills);
                            GameManager.audio.PlaySound("show_skills");
                            break;
                        case 5:
                            stepUp.CurrentPosition = TimeSpan.Zero;
                            blendedAnim.Play(stepUp);
                            GameManager.audio.PlaySound("step_on_up");
                            break;
                        case 6:
                            turnToShine.CurrentPosition = TimeSpan.Zero;
                            blendedAnim.Play(turnToShine);
                            GameManager.audio.PlaySound("turn_to_shine");
                            break;
                        case 7:
                            youreUp.CurrentPosition = TimeSpan.Zero;
                            blendedAnim.Play(youreUp);
                            GameManager.audio.PlaySound("youre_up");
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Every narration first clears the follow-up and loop flags, so a new request cancels a
        /// pending follow-up from an earlier player call. Enum values without a case here do
        /// nothing beyond that reset.
        /// </summary>
        public void PlayAnimation(NarrationType narr)
        {
            playAddon = false;
            loop = false;
            switch (narr)
            {
                case NarrationType.everyonePlays:
                    everyonePlays.CurrentPosition = TimeSpan.Zero;
                    blendedAnim.Play(everyonePlays);
                    GameManager.audio.PlaySound("everyone_plays");
                    break;
                // The intro is not played directly. Its clip, sound and the started flag are
                // handled by Update once the 3-second delay runs out.
                case NarrationType.intro:
                    introLapse = TimeSpan.FromSeconds(3);
                    timeIntro = true;
                    break;
                case NarrationType.hurryUp:
                    hurryUp.CurrentPosition = TimeSpan.Zero;
                    blendedAnim.Play(hurryUp);
                    GameManager.audio.PlaySound("hurry_up");
                    break;
                case NarrationType.haveAllDay:
                    haveAllDay.CurrentPosition = TimeSpan.Zero;
                    blendedAnim.Play(haveAllDay);
                    GameManager.audio.PlaySound("have_all_day");
                    break;
                case NarrationType.partWaiting:
                    partWaiting.CurrentPosition = TimeSpan.Zero;
                    blendedAnim.Play(partWaiting);
                    GameManager.audio.PlaySound("particular_reason_waiting");
                    break;
                case NarrationType.pressA:
                    pressA.CurrentPosition = TimeSpan.Zero;
                    blendedAnim.Play(pressA);
                    GameManager.audio.PlaySound("press_a");
                    break;
                case NarrationType.specWaiting:
                    specWaiting.CurrentPosition = TimeSpan.Zero;
                    blendedAnim.Play(specWaiting);
                    GameManager.audio.PlaySound("special_reason_waiting");
                    break;
                case NarrationType.SecondComing:
                    SecondComing.CurrentPosition = TimeSpan.Zero;
                    blendedAnim.Play(SecondComing);
                    GameManager.audio.PlaySound("waiting_2nd_coming");
                    break;
                // The player-number cases are the only ones that set playAddon, which chains the
                // random follow-up in Update.
                case NarrationType.p1:
                    playAddon = true;
                    player1.CurrentPosition = TimeSpan.Zero;
                    blendedAnim.Play(player1);
                    GameManager.audio.PlaySound("player1");
                    break;
                case NarrationType.p2:
                    playAddon = true;
                    player2.CurrentPosition = TimeSpan.Zero;
                    blendedAnim.Play(player2);
                    GameManager.audio.PlaySound("player2");
                    break;
                case NarrationType.p3:
                    playAddon = true;
                    player3.CurrentPosition = TimeSpan.Zero;
                    blendedAnim.Play(player3);
                    GameManager.audio.PlaySound("player3");
                    break;
                case NarrationType.p4:
                    playAddon = true;
                    player4.CurrentPosition = TimeSpan.Zero;
                    blendedAnim.Play(player4);
                    GameManager.audio.PlaySound("player4");
                    break;
                case NarrationType.whistle:
                    whistle.CurrentPosition = TimeSpan.Zero;
                    blendedAnim.Play(whistle);
                    GameManager.audio.PlaySound("whistle");
                    break;
            }
        }

        /// <summary>
        /// Renders to the renderTargets - one for avatar, one for box.
        /// </summary>
        /// <param name="sprBatch"></param>
        public void RenderToTarget(SpriteBatch sprBatch)
        {
            // Nothing is rendered while the billboard is hidden, so boxTarget keeps whatever was
            // last drawn into it.
            if (billboard.Visibility == ObjectVisibility.Rendered)
            {
                // The avatar is drawn first into its own target with a transparent clear, so only
                // the avatar pixels carry colour.
                GameManager.graphics.GraphicsDevice.SetRenderTarget(avatarTarget);
                GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);
                renderer.World = world;
                renderer.View = view;
                renderer.Projection = projection;

                // The renderer draws the current pose of the blended animation, so Update should
                // run before this to show the latest frame.
                renderer.Draw(blendedAnim);

                //set target before drawing
                GameManager.graphics.GraphicsDevice.SetRenderTarget(boxTarget);
                GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);

                //draw the rendered target onto a billboard
                sprBatch.Begin();
                // Layering order matters: the background goes first, the cropped avatar second,
                // and the box frame last so the frame overlaps the avatar edges.
                avatarBack.Draw(sprBatch, new Rectangle(0, 0, 1280, 720), Color.White);
                // Crops a 183 by 183 square at (540, 175) of the avatar render and stretches it
                // into a 552 by 691 area at x = 329. That is about 3.0 times wider and 3.8 times
                // taller, so the avatar appears vertically stretched. These pixel values assume a
                // 1280 by 720 back buffer.
                sprBatch.Draw(avatarTarget, new Rectangle(329, 0, 552, 691), new Rectangle(540, 175, 183, 183), Color.White);
                box.Draw(sprBatch, new Rectangle(0, 0, 1280, 720), Color.White);
                sprBatch.End();

                //unset target
                GameManager.graphics.GraphicsDevice.SetRenderTarget(null);
                // Clearing the back buffer here wipes anything drawn earlier in the frame, so this
                // method must run before the frame's other drawing.
                GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);
            }
        }

        /// <summary>
        /// Hiding the billboard also stops RenderToTarget and Draw from doing any work.
        /// </summary>
        public void Disappear()
        {
            billboard.Visibility = ObjectVisibility.None;
        }
        /// <summary>
        /// Shows the billboard again, which lets the next RenderToTarget and Draw calls update it.
        /// </summary>
        public void Appear()
        {
            billboard.Visibility = ObjectVisibility.Rendered;
        }

        /// <summary>
        /// The result is one-way: after the first call, the billboard shows the winner background
        /// for the rest of this object's life.
        /// </summary>
        public void Win()
        {
            if (!wonGame)
            {
                wonGame = true;
            }
        }

        /// <summary>
        /// Draws nothing with the sprite batch. It only points the billboard's first mesh at a
        /// texture, and the scene renderer draws the mesh later.
        /// </summary>
        public void Draw(SpriteBatch sprBatch)
        {
            LightingEffect effect;
            if (billboard.Visibility == ObjectVisibility.Rendered)
            {
                // The type check skips the swap when the mesh uses another effect type, and the
                // billboard then keeps its existing texture.
                if (billboard.RenderableMeshes[0].Effect is LightingEffect)
                {
                    effect = billboard.RenderableMeshes[0].Effect as LightingEffect;
                    // Before a win, the mesh shows boxTarget, so RenderToTarget must have filled
                    // it this frame because DiscardContents leaves older contents undefined. After
                    // a win, it shows the static winner texture.
                    if (!wonGame)
                        effect.DiffuseMapTexture = boxTarget;
                    else
                        effect.DiffuseMapTexture = winnerBack.texture;
                }
            }
        }
    }
}
