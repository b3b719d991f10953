/*
 * A popup over gameplay. Quitting first leaves any network session, then replaces every screen
 * with the background and main menu through a loading screen.
 */
using Microsoft.Xna.Framework;

namespace GhostArena3D
{
    /// <summary>
    /// A popup over the game: Resume Game goes back to it, Quit Game to the main menu.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        public PauseMenuScreen()
            : base("Paused")
        {
            IsPopup = true;

            MenuEntries.Add(new MenuEntry("Resume Game"));
            MenuEntries.Add(new MenuEntry("Quit Game"));
        }

        protected override void OnSelectEntry(int entryIndex)
        {
            switch (entryIndex)
            {
                case 0:
                    ExitScreen();
                    break;
                case 1:
                    ((GhostArena3D)ScreenManager.Game).DestroyNetworkSession();
                    // Passing false means no "Loading..." text is drawn while the old screens
                    // transition away.
                    LoadingScreen.Load(ScreenManager, false, new BackgroundScreen(), new MainMenuScreen());
                    break;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Darkens the game beneath by two thirds of the transition alpha; fully on, 255 * 2 /
            // 3 gives 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            base.Draw(gameTime);
        }
    }
}
