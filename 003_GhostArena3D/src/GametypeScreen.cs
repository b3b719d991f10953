/*
 * Runs the play-options menu. Single Player passes through a loading screen that exits every
 * screen, this one included, before gameplay starts. Host and Join stack a lobby screen above this
 * menu, so leaving the lobby brings this menu back. The difficulty index chosen here travels into
 * whichever screen comes next.
 */
namespace GhostArena3D
{
    /// <summary>
    /// Chooses single player, hosting or joining, and the difficulty to play at.
    /// </summary>
    class GametypeScreen : MenuScreen
    {
        /// <summary>
        /// Filled in LoadContent, so entry 3 reads just "Difficulty: " until the screen manager
        /// loads this screen.
        /// </summary>
        string[] difficultyNames;
        int difficulty = 0;

        public GametypeScreen()
            : base("Play Game")
        {
            MenuEntries.Add(new MenuEntry("Single Player"));
            MenuEntries.Add(new MenuEntry("Host Game"));
            MenuEntries.Add(new MenuEntry("Join Game"));
            MenuEntries.Add(new MenuEntry("Difficulty: "));
            MenuEntries.Add(new MenuEntry("Back"));
        }

        public override void LoadContent()
        {
            difficultyNames = ((GhostArena3D)ScreenManager.Game).Difficulty.GetDifficultyNames();
            // MenuEntry text cannot be changed, so the entry at index 3 is replaced whole.
            MenuEntries[3] = new MenuEntry("Difficulty: " + difficultyNames[difficulty]);
        }

        /// <summary>
        /// Entry indices follow the order the constructor adds them in.
        /// </summary>
        protected override void OnSelectEntry(int entryIndex)
        {
            switch (entryIndex)
            {
                case 0:
                    LoadingScreen.Load(ScreenManager, true, new GameplayScreen(difficulty, GameType.SINGLE_PLAYER));
                    break;
                case 1:
                    ScreenManager.AddScreen(new GameLobbyScreen(difficulty, GameType.MULTI_PLAYER_HOST, false));
                    break;
                case 2:
                    ScreenManager.AddScreen(new GameLobbyScreen(difficulty, GameType.MULTI_PLAYER_CLIENT, false));
                    break;
                case 3:
                    // Cycles through the names and wraps: with three names, index 2 becomes (2 +
                    // 1) % 3 = 0.
                    difficulty = (difficulty + 1) % difficultyNames.Length;
                    MenuEntries[3] = new MenuEntry("Difficulty: " + difficultyNames[difficulty]);
                    break;
                case 4:
                    ExitScreen();
                    break;
            }
        }
    }
}
