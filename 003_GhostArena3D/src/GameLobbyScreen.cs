using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;

namespace GhostArena3D
{
    /// <summary>
    /// A host creates a session and waits in it; a client first lists the sessions found and
    /// joins one. In the lobby the host starts the game once two gamers are in, and every copy
    /// loads the game when the session turns to Playing.
    /// </summary>
    class GameLobbyScreen : MenuScreen
    {
        int difficulty;
        GameType gameType;
        LobbyState lobbyState;
        bool returnToLobby;

        /// <summary>
        /// With returnToLobby the screen goes back into the session already held.
        /// </summary>
        public GameLobbyScreen(int difficulty, GameType type, bool returnToLobby)
            : base("Game Lobby")
        {
            this.difficulty = difficulty;
            this.gameType = type;
            this.returnToLobby = returnToLobby;
        }

        GhostArena3D ArenaGame
        {
            get { return (GhostArena3D)ScreenManager.Game; }
        }

        public override void LoadContent()
        {
            if (returnToLobby)
            {
                ShowLobby();
            }
            else if (gameType == GameType.MULTI_PLAYER_HOST)
            {
                ArenaGame.CreateSession();
                ShowLobby();
            }
            else
            {
                lobbyState = LobbyState.SEARCH_FOR_GAMES;
                ArenaGame.SearchForGames();

                foreach (AvailableNetworkSession session in ArenaGame.AvailableSessions)
                    MenuEntries.Add(new MenuEntry("Join " + session.HostGamertag + " (" + session.OpenPublicGamerSlots + " open)"));

                MenuEntries.Add(new MenuEntry("Back"));
            }
        }

        /// <summary>
        /// The host's entries are Start Game and Back, a client's only Back.
        /// </summary>
        void ShowLobby()
        {
            lobbyState = LobbyState.IN_LOBBY;
            MenuEntries.Clear();

            if (gameType == GameType.MULTI_PLAYER_HOST)
                MenuEntries.Add(new MenuEntry("Start Game"));

            MenuEntries.Add(new MenuEntry("Back"));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (lobbyState != LobbyState.IN_LOBBY || !IsActive)
                return;

            NetworkSession session = ArenaGame.NetworkSession;

            if (session == null || session.SessionState == NetworkSessionState.Ended)
                OnCancel();
            else if (session.SessionState == NetworkSessionState.Playing)
                LoadingScreen.Load(ScreenManager, true, new GameplayScreen(difficulty, gameType));
        }

        protected override void OnSelectEntry(int entryIndex)
        {
            if (entryIndex == MenuEntries.Count - 1)
            {
                OnCancel();
            }
            else if (lobbyState == LobbyState.SEARCH_FOR_GAMES)
            {
                ArenaGame.JoinGame(entryIndex);
                ShowLobby();
            }
            else if (ArenaGame.NetworkSession.AllGamers.Count == 2)
            {
                ArenaGame.NetworkSession.StartGame();
            }
        }

        /// <summary>
        /// Leaves the session and goes back.
        /// </summary>
        protected override void OnCancel()
        {
            ArenaGame.DestroyNetworkSession();
            ArenaGame.DestroyAvailableSessions();
            ExitScreen();
        }

        /// <summary>
        /// Below the entries: no session found, or the gamers in the session.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            SpriteFont font = ScreenManager.Font;
            Vector2 position = new Vector2(100, 400);
            Color color = Color.White * (TransitionAlpha / 255f);

            ScreenManager.SpriteBatch.Begin();

            if (lobbyState == LobbyState.SEARCH_FOR_GAMES)
            {
                if (MenuEntries.Count == 1)
                    ScreenManager.SpriteBatch.DrawString(font, "No games were found.", position, color);
            }
            else if (ArenaGame.NetworkSession != null)
            {
                foreach (NetworkGamer gamer in ArenaGame.NetworkSession.AllGamers)
                {
                    ScreenManager.SpriteBatch.DrawString(font, gamer.Gamertag + (gamer.IsHost ? " (host)" : ""), position, color);
                    position.Y += font.LineSpacing;
                }
            }

            ScreenManager.SpriteBatch.End();
        }
    }
}
