using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GhostArena3D
{
    public enum LobbyState
    {
        /// <summary>
        /// Two lobby stages: looking for sessions, then waiting inside one.
        /// </summary>
        SEARCH_FOR_GAMES,
        IN_LOBBY,
    }

    /// <summary>
    /// Host and client are kept apart because only the host creates the session.
    /// </summary>
    public enum GameType
    {
        SINGLE_PLAYER,
        MULTI_PLAYER_HOST,
        MULTI_PLAYER_CLIENT,
    }

    /// <summary>
    /// Keeps the stack of screens: updates them top down, gives input to the topmost active one,
    /// and draws the visible ones bottom first.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        #region Fields

        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();
        InputState input = new InputState();
        GraphicsDeviceManager graphicsManager;
        SpriteBatch spriteBatch;
        SpriteFont font;
        Texture2D blankTexture;
        bool isInitialized;

        #endregion

        #region Properties

        /// <summary>
        /// A sprite batch that every screen shares.
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        /// <summary>
        /// The menu font that every screen shares.
        /// </summary>
        public SpriteFont Font
        {
            get { return font; }
        }

        public GraphicsDeviceManager GraphicsManager
        {
            get { return graphicsManager; }
        }

        #endregion

        #region Initialization

        public ScreenManager(Game game, GraphicsDeviceManager graphics)
            : base(game)
        {
            graphicsManager = graphics;
        }

        /// <summary>
        /// Screens added before the graphics device existed load their content here.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Game.Content.Load<SpriteFont>("Fonts/menufont");
            blankTexture = Game.Content.Load<Texture2D>("Images/black");

            foreach (GameScreen screen in screens)
                screen.LoadContent();

            isInitialized = true;
        }

        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
                screen.UnloadContent();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates every screen from the top down. The first active screen gets the input, and
        /// the screens below it are told that another screen has the focus.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            input.Update();

            // A copy, so screens can add or remove screens while they update.
            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            for (int i = screensToUpdate.Count - 1; i >= 0; i--)
            {
                GameScreen screen = screensToUpdate[i];

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);
                        otherScreenHasFocus = true;
                    }

                    // A popup leaves the screens beneath it showing.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState != ScreenState.Hidden)
                    screen.Draw(gameTime);
            }
        }

        #endregion

        #region Public Methods

        public void AddScreen(GameScreen screen)
        {
            screen.ScreenManager = this;

            if (isInitialized)
                screen.LoadContent();

            screens.Add(screen);
        }

        public void RemoveScreen(GameScreen screen)
        {
            if (isInitialized)
                screen.UnloadContent();

            screens.Remove(screen);
        }

        /// <summary>
        /// A copy of the stack, bottom first.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>
        /// Draws black over the whole screen, from 0 (clear) to 255 (opaque).
        /// </summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();
            spriteBatch.Draw(blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), new Color(0, 0, 0, alpha));
            spriteBatch.End();
        }

        #endregion
    }
}
