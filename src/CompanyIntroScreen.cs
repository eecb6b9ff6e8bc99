using System;

using XNALibrary;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SynapseGaming.LightingSystem.Rendering;

namespace Bible_Trivia_AE
{
	/// <summary>
	/// This is the briefest of all screens to be used before the main menu.
	/// It will have no user interaction and serve only to display a video 
	/// and continue on to the main menu when it's done playing.
	/// </summary>
	public class CompanyIntroScreen : Screen
	{
		/// <summary>
		/// Plays the intro video once, then swaps to the cover screen when playback stops. Nothing
		/// is read from input.
		/// </summary>
		public VideoPlayer player;
		public Video companyVideo;
		public Texture2D companyVideoTexture;
		public Rectangle videoRect;

		/// <summary>
		/// Set once playback has started, so a stopped player afterwards means the video finished
		/// rather than not yet started.
		/// </summary>
		bool hasLooped = false;

		public CompanyIntroScreen(ScreenManager screenMan)
			: base(screenMan)
		{

		}

		#region Initialize & load/unload methods
		public override void Initialize()
		{

			//fade the screen on; it fades off over transitionOffTime when swapped away
			base.CurrentScreenState = ScreenState.TransitionOn;
			transitionOffTime = TimeSpan.FromSeconds(3);

			base.Initialize();
		}

		public override void LoadContent(ContentManager content)
		{
			//load the video
			companyVideo = content.Load<Video>("Company Intro");

			player = new VideoPlayer();  //Video Player instance

			videoRect = new Rectangle(0, 0, 1280, 720);

			base.LoadContent(content);
		}
		#endregion

		public override void HandleInput()
		{
		
			base.HandleInput();
		}

		public override void Update(GameTime gameTime)
		{
			// do nothing update wise until the splash screen is finished
			if (!SplashScreenGameComponent.DisplayComplete)
				return;

			//if the video hasn't been played and the screen is transitioned on, play the video
			if (currentScreenState == ScreenState.Active &&
				player.State == MediaState.Stopped && !hasLooped)
			{
				//play the video
				player.Play(companyVideo);
			}

			//once the video is playing, remember that it has been played
			if (player.State == MediaState.Playing)
			{
				hasLooped = true;
			}

			//once the video has played and stopped, it is finished
			if (currentScreenState == ScreenState.Active &&
				player.State == MediaState.Stopped && hasLooped)
			{
				//go to next screen (main menu)
				GameManager.screens.SwapScreen("CompanyIntro", "Cover", "CompanyIntro");

				// The trial state is read here, after the intro, and stored for the rest of the
				// game.
				StarterGame.isTrial = Guide.IsTrialMode;
				StarterGame.TrialQueried = true;
			}
			
			
			base.Update(gameTime);
		}

		public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
		{
			spriteBatch.Begin();

			//if the video is playing, retrieve the texture and draw it
			if (player.State != MediaState.Stopped)
			{
				companyVideoTexture = player.GetTexture();
				spriteBatch.Draw(companyVideoTexture, videoRect, Color.White * base.TransitionPosition);
			}
			else //if the video is stopped and we've already looped, draw the last frame of the video
				if (player.State == MediaState.Stopped && hasLooped)
				{
					spriteBatch.Draw(companyVideoTexture, videoRect, Color.White * base.TransitionPosition);
				}

			spriteBatch.End();

			base.Draw(spriteBatch, primBatch, gameTime);
		}
	}
}
