using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// The game component that holds what every screen reads: the game, its content and
    /// graphics, the screens, texts, audio, input, the game's data and the four players. It
    /// updates input, audio and the screens, and draws the screens.
    /// </summary>
    public class GameManager : DrawableGameComponent
    {
        public static Game game;
        public static ContentManager content;
        public static GraphicsDeviceManager graphics;
        public static SpriteBatch spriteBatch;
        public static ScreenManager screens;
        public static Dictionary<string, Text> gameText;
        public static AudioManager audio;
        public static InputManager input;
        public static GameData data;
        public static GamePlayer mainPlayer;
        public static GamePlayer player1;
        public static GamePlayer player2;
        public static GamePlayer player3;
        public static GamePlayer player4;
        public static int widthOfScreen;
        public static int heightOfScreen;

        PrimitiveBatch primBatch = new PrimitiveBatch();

        public GameManager(Game game, ContentManager content, GraphicsDeviceManager graphics)
            : base(game)
        {
            GameManager.game = game;
            GameManager.content = content;
            GameManager.graphics = graphics;
            // MonoGame asks for its highest sample count when multisampling is preferred, and no
            // window can be made with it where the display only offers 4; XNA took 4 at most.
            graphics.PreparingDeviceSettings += (sender, e) =>
            {
                PresentationParameters parameters = e.GraphicsDeviceInformation.PresentationParameters;
                parameters.MultiSampleCount = System.Math.Min(parameters.MultiSampleCount, 4);
            };
            screens = new ScreenManager(game);
            gameText = new Dictionary<string, Text>();
            audio = new AudioManager();
            input = new InputManager();
            data = new GameData();
            player1 = new GamePlayer(PlayerIndex.One);
            player2 = new GamePlayer(PlayerIndex.Two);
            player3 = new GamePlayer(PlayerIndex.Three);
            player4 = new GamePlayer(PlayerIndex.Four);
            mainPlayer = player1;
            widthOfScreen = graphics.PreferredBackBufferWidth;
            heightOfScreen = graphics.PreferredBackBufferHeight;
        }

        public override void Initialize()
        {
            screens.Initialize();
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            input.Update(gameTime);
            audio.Update();
            screens.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            screens.Draw(spriteBatch, primBatch, gameTime);
            base.Draw(gameTime);
        }
    }

    /// <summary>
    /// What a game keeps between screens: the players' avatars (null for a slot nobody joined),
    /// names and scores, and whose turn it is.
    /// </summary>
    public class GameData
    {
        public AvatarDescription player1, player2, player3, player4;
        public string p1Name, p2Name, p3Name, p4Name;
        public int player1Score, player2Score, player3Score, player4Score;
        public int playersTurn;
    }

    /// <summary>
    /// A controller's player and the gamer signed in on it, if any.
    /// </summary>
    public class GamePlayer
    {
        public GamePlayer(PlayerIndex index)
        {
            Index = index;
        }

        public PlayerIndex Index { get; private set; }

        SignedInGamer Gamer { get { return Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[Index]; } }

        public string Gamertag()
        {
            return Gamer == null ? null : Gamer.Gamertag;
        }

        public bool IsSignedIn()
        {
            return Gamer != null;
        }

        public bool IsAbleToPurchaseContent()
        {
            return Gamer != null && Gamer.Privileges.AllowPurchaseContent;
        }
    }

    /// <summary>
    /// Screens are handed one with every Draw; they draw with the sprite batch alone.
    /// </summary>
    public class PrimitiveBatch
    {
    }
}
