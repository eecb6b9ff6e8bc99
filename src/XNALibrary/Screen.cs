using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// Raised when a screen has finished transitioning: 1 when it is fully on, 0 when fully off.
    /// </summary>
    public delegate void FinishedTransitioning(int onOrOff);

    /// <summary>
    /// One screen of the game. The screen manager swaps screens in and out; each one transitions
    /// on, takes input while Active, and transitions off when it is swapped away.
    /// </summary>
    public class Screen
    {
        public enum ScreenState { TransitionOn, Active, TransitionOff, Hidden }

        public string myName;
        protected internal ScreenManager screenManager;
        protected internal ContentManager content;
        protected internal ScreenState currentScreenState = ScreenState.TransitionOn;
        /// <summary>
        /// 0 when the screen is fully off, 1 when fully on.
        /// </summary>
        protected internal float transitionPosition;
        protected TimeSpan transitionOnTime = TimeSpan.FromSeconds(0.5);
        protected TimeSpan transitionOffTime = TimeSpan.FromSeconds(0.5);
        /// <summary>
        /// When false, a swap to or from this screen waits for the old screen to be fully off.
        /// </summary>
        protected internal bool overlapTransition = true;
        protected internal Screen fromScreen;
        protected internal Screen covering;
        internal bool isLoaded;
        protected event FinishedTransitioning transitionEvent;

        protected Screen(ScreenManager screenMan)
        {
            screenManager = screenMan;
            content = new ContentManager(GameManager.game.Services, GameManager.content.RootDirectory);
        }

        protected internal ScreenState CurrentScreenState
        {
            get { return currentScreenState; }
            set { currentScreenState = value; }
        }

        protected float TransitionPosition { get { return transitionPosition; } }

        /// <summary>
        /// A pop-up is swapped in over the screen it covers, which stays drawn beneath it.
        /// </summary>
        public bool IsPopup { get; protected set; }

        public virtual void Initialize()
        {
        }

        public virtual void LoadContent()
        {
            LoadContent(content);
        }

        public virtual void LoadContent(ContentManager content)
        {
            isLoaded = true;
        }

        public virtual void UnloadContent()
        {
            content.Unload();
        }

        public virtual void SwappedHandler()
        {
        }

        public virtual void Reset()
        {
        }

        public virtual void HandleInput()
        {
        }

        /// <summary>
        /// Moves the transition on while the screen is transitioning on or off.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            if (currentScreenState == ScreenState.TransitionOn)
            {
                transitionPosition += Step(gameTime, transitionOnTime);
                if (transitionPosition >= 1)
                {
                    transitionPosition = 1;
                    currentScreenState = ScreenState.Active;
                    if (transitionEvent != null)
                        transitionEvent(1);
                }
            }
            else if (currentScreenState == ScreenState.TransitionOff)
            {
                transitionPosition -= Step(gameTime, transitionOffTime);
                if (transitionPosition <= 0)
                {
                    transitionPosition = 0;
                    currentScreenState = ScreenState.Hidden;
                    if (transitionEvent != null)
                        transitionEvent(0);
                }
            }
        }

        static float Step(GameTime gameTime, TimeSpan time)
        {
            if (time <= TimeSpan.Zero)
                return 1;
            return (float)(gameTime.ElapsedGameTime.TotalSeconds / time.TotalSeconds);
        }

        public virtual void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
        }

        public virtual void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            Draw(spriteBatch, primBatch);
        }
    }

    public class MenuEntry
    {
        public int index;
        public string text;

        public MenuEntry(int index, string text)
        {
            this.index = index;
            this.text = text;
        }
    }

    /// <summary>
    /// A screen with a list of entries, one of them selected.
    /// </summary>
    public class MenuScreen : Screen
    {
        protected List<MenuEntry> menuEntries = new List<MenuEntry>();
        protected internal int selectedEntry;

        public MenuScreen(ScreenManager screenMan)
            : base(screenMan)
        {
        }

        public virtual void HandleMenuInput(PlayerIndex player)
        {
        }
    }

    /// <summary>
    /// Loads another screen on a worker thread while the main loop goes on; each frame until it
    /// is done this screen draws through DrawThreaded, and then it raises FinishedLoading on the
    /// main thread.
    /// </summary>
    public class LoadingScreen : Screen
    {
        public delegate void FinishedLoadingHandler(object sender, EventArgs e);
        public event FinishedLoadingHandler FinishedLoading;

        volatile bool loading;
        volatile bool finished;

        public LoadingScreen(ScreenManager screenMan)
            : base(screenMan)
        {
        }

        public void Load(string screenName)
        {
            Screen screen = screenManager.ScreenList[screenName];
            loading = true;
            finished = false;
            Thread thread = new Thread(() =>
            {
                screen.Initialize();
                screen.LoadContent();
                screen.isLoaded = true;
                finished = true;
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public override void Update(GameTime gameTime)
        {
            if (finished)
            {
                finished = false;
                loading = false;
                if (FinishedLoading != null)
                    FinishedLoading(this, EventArgs.Empty);
            }
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            if (loading)
                DrawThreaded(spriteBatch, primBatch, gameTime);
            else
                base.Draw(spriteBatch, primBatch, gameTime);
        }

        public virtual void DrawThreaded(SpriteBatch spriteBatch, PrimitiveBatch primitiveBatch, GameTime gameTime)
        {
        }
    }

    public static class TransitionEffect
    {
        /// <summary>
        /// Slides from offStart to onEnd as the screen transitions on, and from offStartOut to
        /// offEnd as it transitions off.
        /// </summary>
        public static Vector2 slideInAndOut(Vector2 offStart, Vector2 onEnd, Vector2 offStartOut, Vector2 offEnd, float transitionPosition, Screen.ScreenState state)
        {
            if (state == Screen.ScreenState.TransitionOff || state == Screen.ScreenState.Hidden)
                return Vector2.Lerp(offEnd, offStartOut, transitionPosition);
            return Vector2.Lerp(offStart, onEnd, transitionPosition);
        }
    }
}
