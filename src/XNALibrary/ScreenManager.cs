using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// Holds the screens by name and swaps between them: the old screen transitions off while the
    /// new one transitions on (one after the other when either screen asks not to overlap), and
    /// only the active screen takes input.
    /// </summary>
    public class ScreenManager
    {
        public Dictionary<string, Screen> ScreenList = new Dictionary<string, Screen>();
        public Screen activeScreen;
        public Vector2 screenCenter;

        Game game;
        readonly List<Screen> startScreens = new List<Screen>();
        readonly List<Screen> leaving = new List<Screen>();
        readonly List<Screen> toUnload = new List<Screen>();
        Screen waiting;

        public ScreenManager(Game game)
        {
            this.game = game;
        }

        public void AddScreen(string name, Screen screen)
        {
            AddScreen(name, screen, true);
        }

        /// <summary>
        /// Adds a screen; with loadAtStart false, Initialize and LoadContent leave it for a
        /// loading screen. The first screen added is the active one.
        /// </summary>
        public void AddScreen(string name, Screen screen, bool loadAtStart)
        {
            screen.myName = name;
            ScreenList[name] = screen;
            if (loadAtStart)
                startScreens.Add(screen);
            if (activeScreen == null)
                activeScreen = screen;
        }

        public void Initialize()
        {
            foreach (Screen screen in startScreens)
                screen.Initialize();
        }

        public void LoadContent()
        {
            Viewport viewport = game.GraphicsDevice.Viewport;
            screenCenter = new Vector2(viewport.Width / 2, viewport.Height / 2);
            foreach (Screen screen in startScreens)
                LoadScreen(screen.myName);
        }

        public void LoadScreen(string name)
        {
            ScreenList[name].LoadContent();
            ScreenList[name].isLoaded = true;
        }

        public void LoadScreen(string name, ContentManager content)
        {
            ScreenList[name].LoadContent(content);
        }

        public void UnloadScreens()
        {
            foreach (Screen screen in ScreenList.Values)
            {
                if (screen.isLoaded)
                    screen.UnloadContent();
                screen.isLoaded = false;
            }
        }

        /// <summary>
        /// Swaps from one screen to another; the screen named by unload has its content unloaded
        /// once it is off. A pop-up comes in over the screen it covers, and swapping from a pop-up
        /// back to that screen returns to it as it was.
        /// </summary>
        public void SwapScreen(string from, string to, string unload = null)
        {
            Screen fromScreen = ScreenList[from];
            Screen toScreen = ScreenList[to];
            if (unload != null)
                toUnload.Add(ScreenList[unload]);
            toScreen.fromScreen = fromScreen;

            if (toScreen.IsPopup)
            {
                toScreen.covering = fromScreen;
                Enter(toScreen);
                return;
            }
            Leave(fromScreen);
            if (fromScreen.IsPopup && fromScreen.covering == toScreen)
            {
                activeScreen = toScreen;
                toScreen.SwappedHandler();
                return;
            }
            if (fromScreen.IsPopup && fromScreen.covering != null)
                Leave(fromScreen.covering);

            if (fromScreen.overlapTransition && toScreen.overlapTransition)
                Enter(toScreen);
            else
                waiting = toScreen;
        }

        /// <summary>
        /// Swaps at once: the old screen is dropped and unloaded without transitioning off.
        /// </summary>
        public void SwapReplace(string from, string to)
        {
            Screen fromScreen = ScreenList[from];
            leaving.Remove(fromScreen);
            fromScreen.currentScreenState = Screen.ScreenState.Hidden;
            fromScreen.UnloadContent();
            fromScreen.isLoaded = false;
            ScreenList[to].fromScreen = fromScreen;
            Enter(ScreenList[to], false);
        }

        /// <summary>
        /// Puts a new screen in place of an old one under a (possibly new) name.
        /// </summary>
        public void ReplaceScreen(string oldName, string newName, Screen screen)
        {
            ScreenList.Remove(oldName);
            AddScreen(newName, screen, false);
        }

        /// <summary>
        /// Makes the named screen the active one and starts its transition on.
        /// </summary>
        public void TransitionOn(string name)
        {
            Enter(ScreenList[name], false);
        }

        void Enter(Screen screen, bool load = true)
        {
            leaving.Remove(screen);
            toUnload.Remove(screen);
            if (load && !screen.isLoaded)
                LoadScreen(screen.myName);
            screen.currentScreenState = Screen.ScreenState.TransitionOn;
            screen.transitionPosition = 0;
            activeScreen = screen;
            screen.SwappedHandler();
        }

        void Leave(Screen screen)
        {
            screen.currentScreenState = Screen.ScreenState.TransitionOff;
            if (!leaving.Contains(screen))
                leaving.Add(screen);
            if (activeScreen == screen)
                activeScreen = null;
        }

        public void Update(GameTime gameTime)
        {
            foreach (Screen screen in leaving.ToArray())
            {
                screen.Update(gameTime);
                if (screen.currentScreenState != Screen.ScreenState.Hidden)
                    continue;
                leaving.Remove(screen);
                if (toUnload.Remove(screen))
                {
                    screen.UnloadContent();
                    screen.isLoaded = false;
                }
            }
            if (waiting != null && leaving.Count == 0)
            {
                Screen next = waiting;
                waiting = null;
                Enter(next);
            }
            if (activeScreen != null)
                activeScreen.Update(gameTime);
        }

        /// <summary>
        /// Draws the covered screen under a pop-up, then the screens that are leaving, then the
        /// active screen; a pop-up leaving back to its covered screen stays on top of it. A screen
        /// that draws the manager from inside its own Draw is not drawn again.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            Screen active = activeScreen;
            bool activeUnder = active != null && leaving.Exists(s => s.IsPopup && s.covering == active);
            if (activeUnder)
                DrawScreen(active, spriteBatch, primBatch, gameTime);
            else if (active != null && active.IsPopup && active.covering != null && !leaving.Contains(active.covering))
                DrawScreen(active.covering, spriteBatch, primBatch, gameTime);
            foreach (Screen screen in leaving.ToArray())
                DrawScreen(screen, spriteBatch, primBatch, gameTime);
            if (active != null && !activeUnder)
                DrawScreen(active, spriteBatch, primBatch, gameTime);
        }

        Screen drawing;

        void DrawScreen(Screen screen, SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            if (screen == drawing)
                return;
            Screen outer = drawing;
            drawing = screen;
            screen.Draw(spriteBatch, primBatch, gameTime);
            drawing = outer;
        }
    }
}
