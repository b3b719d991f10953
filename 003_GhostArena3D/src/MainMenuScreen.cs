using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace GhostArena3D
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MainMenuScreen()
            : base("")
        {
            // Create our menu entries.
            MenuEntry singlePlayerGameMenuEntry = new MenuEntry("Play Game");
            MenuEntry highScoreEntry = new MenuEntry("High Scores");
            MenuEntry achievementsEntry = new MenuEntry("Achievements");
            MenuEntry optionsMenuEntry = new MenuEntry("Options");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            // Add entries to the menu.
            MenuEntries.Add(singlePlayerGameMenuEntry);
            MenuEntries.Add(highScoreEntry);
            MenuEntries.Add(achievementsEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(exitMenuEntry);
        }

        /// <summary>
        /// Cue for the title music, taken when the screen loads content and stopped when it
        /// unloads.
        /// </summary>
        Cue _titleCue = null;

        public override void LoadContent()
        {
            // Each GetCue call returns a new cue, so this screen owns its instance and has to stop
            // it itself.
            _titleCue = ((GhostArena3D)ScreenManager.Game).SoundBank.GetCue("title");

            if(!_titleCue.IsPlaying)
                _titleCue.Play();

            base.LoadContent();
        }

        public override void UnloadContent()
        {
            // An immediate stop cuts the title music as soon as the menu unloads.
            _titleCue.Stop(AudioStopOptions.Immediate);
            base.UnloadContent();
        }


        #region Handle Input

        /// <summary>
        /// Event handler for when a menu entry is selected.
        /// </summary>
        protected override void OnSelectEntry(int entryIndex)
        {
            // Case numbers follow the order the entries are added in the constructor; reorder both
            // together.
            switch (entryIndex)
            {
                case 0:
                    ScreenManager.AddScreen(new GametypeScreen());
                    break;
                case 1:
                    ScreenManager.AddScreen(new HighScoreScreen());
                    break;
                case 2:
                    break;
                case 3:
                    ScreenManager.AddScreen(new OptionsMenuScreen());
                    break;
                case 4:
                    // Choosing Exit goes through the same confirmation box as cancelling.
                    OnCancel();
                    break;
            }
        }


        /// <summary>
        /// When the user cancels the main menu, ask if they want to exit the sample.
        /// </summary>
        protected override void OnCancel()
        {
            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen("Are you sure you want to exit this sample?");
            // The game exits only if the box is accepted; declining leaves the menu open.
            confirmExitMessageBox.Accepted += new System.EventHandler<System.EventArgs>(ExitMessageBoxAccepted);
            ScreenManager.AddScreen(confirmExitMessageBox);
        }


        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        void ExitMessageBoxAccepted(object sender, System.EventArgs e)
        {
            ScreenManager.Game.Exit();
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the main menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {

            // Until a gamer signs in, only the prompt is drawn and the menu entries are hidden.
            if (Gamer.SignedInGamers.Count == 0)
            {
                //Gamer is not signed in yet
                SpriteBatch sb = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;
                int width = ScreenManager.GraphicsDevice.Viewport.Width;
                int height = ScreenManager.GraphicsDevice.Viewport.Height;

                sb.Begin();
                // Integer division places the text; on a 1024x768 viewport it starts at (341,
                // 384).
                sb.DrawString(font, "Please Sign-In",
                    new Vector2(width / 3, height / 2),
                    Color.Yellow);
                sb.End();
            }
            else
            {
                base.Draw(gameTime);
            }
        }

        #endregion
    }
}
