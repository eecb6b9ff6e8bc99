/*
 * Controls one seated avatar in a lit scene. It builds the avatar from a description, submits it
 * to the scene's avatar manager, and runs a small state machine driven by Update. ItsMyTurn and
 * Intro both wait two seconds, then play a celebrate or clap animation while turning from the
 * seat's angle toward a given angle over one second. The avatar turns back once that animation
 * ends. After Intro's turn back the avatar sits down, and once the sitting animation ends it goes
 * idle in the ai state. LoadContent must run before Update, SitDown or ResetRotation, since they
 * use the avatar and animations it creates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using XNALibrary.Avatars;

namespace Bible_Trivia_AE
{
    public class Player
    {
        Avatar avatarObj;

        AvatarRenderer renderer;
        AvatarBlendedAnimation blendedAnim;
        /// <summary>
        /// There are seven slots, but LoadContent fills only 0 (sitting), 4 (celebrate) and 5
        /// (clap). currAnimation must stay on one of those.
        /// </summary>
        IAvatarAnimation[] animations = new IAvatarAnimation[7];
        SceneInterface scene;
        Vector3 position;

        Random rand = new Random();
        /// <summary>
        /// Starts at zero, so the first ai frame picks a random fidget delay straight away.
        /// </summary>
        TimeSpan timeTilNextFidget = TimeSpan.FromSeconds(0);

        float scale = 1f;

        public Vector3 Position 
        { 
            get { return position; }
        }

        int currAnimation = 0;
        bool loop = false;

        /// <summary>
        /// rotY is the resting angle in degrees, and turnTo is the target angle, also in degrees.
        /// Both are converted to radians only when the world matrix is built.
        /// </summary>
        float rotY;

        /// <summary>
        /// turningPoint counts up from zero to turnTime and gives the interpolation progress for
        /// both the turn and the turn back.
        /// </summary>
        TimeSpan turnTime = TimeSpan.FromSeconds(1);
        TimeSpan turningPoint = TimeSpan.Zero;
        float turnTo;

        public enum AvatarStates { none, jumpDelay, sit, ai, jump, turn, turnBack };
        AvatarStates currState;
        TimeSpan jumpDelay = TimeSpan.FromSeconds(2);

        public int Score
        {
            get { return score; }
            set { score = value; }
        }
        int score = 0;

        public Player(SceneInterface scene, Vector3 pos, float rotationY, float scale)
        {
            this.scene = scene;
            position = pos;
            rotY = rotationY;
            this.scale = scale;
        }

        public void LoadContent(ContentManager content, AvatarDescription player)
        {
            renderer = new AvatarRenderer(player, true);

            avatarObj = new Avatar(renderer, player);
            // Scale, then rotate about Y, then translate: the avatar is scaled and turned about
            // its own origin before being moved to its position.
            avatarObj.World = Matrix.CreateScale(scale)* Matrix.CreateRotationY(MathHelper.ToRadians(rotY)) * Matrix.CreateTranslation(position);
            avatarObj.UpdateType = UpdateType.Dynamic;
            avatarObj.Visibility = ObjectVisibility.RenderedAndCastShadows;

            scene.AvatarManager.Submit(avatarObj);

             // ************ loading of animations ************

            CustomAvatarAnimationData std = content.Load<CustomAvatarAnimationData>("Avatars/sittingavatar");
            animations[0] = new CustomAvatarAnimationPlayer(std.Name, std.Length, std.Keyframes, std.ExpressionKeyframes);
            animations[4] = new AvatarAnimation(AvatarAnimationPreset.Celebrate);
            animations[5] = new AvatarAnimation(AvatarAnimationPreset.Clap);

            blendedAnim = new AvatarBlendedAnimation(animations[0]);
            avatarObj.ApplyAnimation(blendedAnim);            
        }

        public void Update(GameTime gameTime)
        {
            // loop is false, so the current animation is not looped. HandleTurn waits for its
            // position to reach its length.
            blendedAnim.Update(gameTime.ElapsedGameTime, loop);

            HandleAI(gameTime);
            HandleTurn(gameTime);
        }

        public void ItsMyTurn(float rotation)
        {
            turnTo = rotation;
            currState = AvatarStates.jumpDelay;
            // Resetting jumpDelay and turningPoint lets the sequence restart even if a previous
            // one was still running.
            jumpDelay = TimeSpan.FromSeconds(2);
            turningPoint = TimeSpan.Zero;

            currAnimation = 4;
        }

        public void Intro(float rotation)
        {
            turnTo = rotation;
            currState = AvatarStates.jumpDelay;
            jumpDelay = TimeSpan.FromSeconds(2);
            turningPoint = TimeSpan.Zero;

            currAnimation = 5;
        }

        public void SitDown()
        {
            // Does nothing while already sitting or idle, so a repeated call does not restart the
            // sitting animation.
            if (currState != AvatarStates.sit && currState != AvatarStates.ai)
            {
                currState = AvatarStates.sit;
                currAnimation = 0;
                PlayAnimation(0);
            }
        }        

        private void HandleTurn(GameTime gameTime)
        {
            if (currState == AvatarStates.jump)
            {
                // Clamping at turnTime keeps progress at most 1. For example, with rotY 0 and
                // turnTo 90, after 0.5 s progress is 0.5 and the avatar faces 45 degrees.
                if (turningPoint <= turnTime)
                    turningPoint += gameTime.ElapsedGameTime;
                if (turningPoint > turnTime)
                    turningPoint = turnTime;
                float progress = (float)turningPoint.TotalSeconds / (float)turnTime.TotalSeconds;
                avatarObj.World = Matrix.CreateScale(scale) * Matrix.CreateRotationY(MathHelper.ToRadians(MathHelper.Lerp(rotY, turnTo, progress))) * Matrix.CreateTranslation(position);

                // The position must equal the length exactly. The turn back then begins, and
                // because its block follows this one, it starts advancing in the same call.
                if (animations[currAnimation].CurrentPosition == animations[currAnimation].Length)
                {
                    currState = AvatarStates.turnBack;
                    turningPoint = TimeSpan.Zero;
                }
            }
            if (currState == AvatarStates.turnBack)
            {
                if (turningPoint <= turnTime)
                    turningPoint += gameTime.ElapsedGameTime;
                if (turningPoint > turnTime)
                    turningPoint = turnTime;
                float progress = (float)turningPoint.TotalSeconds / (float)turnTime.TotalSeconds;
                avatarObj.World = Matrix.CreateScale(scale) * Matrix.CreateRotationY(MathHelper.ToRadians(MathHelper.Lerp(turnTo, rotY, progress))) * Matrix.CreateTranslation(position);
                // Only Intro (animation 5) sits down after turning back. After ItsMyTurn the state
                // stays turnBack, with the avatar facing rotY.
                if (progress >= 1f && currAnimation == 5)
                {
                    SitDown();
                }
            }

            // This block comes after the jump block, so on the frame the delay runs out it only
            // starts the animation; turning begins on the next frame.
            if (currState == AvatarStates.jumpDelay)
            {
                jumpDelay -= gameTime.ElapsedGameTime;
                if (jumpDelay <= TimeSpan.Zero)
                {
                    currState = AvatarStates.jump;
                    PlayAnimation(currAnimation);
                }
            }

            if (currState == AvatarStates.sit)
            {
                if (animations[currAnimation].CurrentPosition == animations[currAnimation].Length)
                {
                    currState = AvatarStates.ai;
                }
            }
        }

        private void HandleAI(GameTime gameTime)
        {
            if(currState == AvatarStates.ai)
            {
                timeTilNextFidget -= gameTime.ElapsedGameTime;
                if (timeTilNextFidget < TimeSpan.Zero)
                {                    
                    // rand.Next(10) gives a whole number of seconds from 0 to 9.
                    timeTilNextFidget = TimeSpan.FromSeconds(rand.Next(10));
                }
            }
        }

        private void PlayAnimation(int animation)
        {
            // Rewinding first stops the end-of-animation checks from firing at once when an
            // animation that already finished is played again.
            animations[animation].CurrentPosition = TimeSpan.Zero;
            blendedAnim.Play(animations[animation]);
        }

        public void ResetRotation()
        {
            // Puts the avatar back to its resting angle immediately, without the one-second turn.
            avatarObj.World = Matrix.CreateScale(scale) * Matrix.CreateRotationY(MathHelper.ToRadians(rotY)) * Matrix.CreateTranslation(position);
        }
    }
}
