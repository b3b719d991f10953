/*
 * Base for the game's menus. Subclasses fill MenuEntries and override OnSelectEntry and OnCancel.
 * HandleInput turns the input state's menu flags into selection moves and those calls. Draw lays
 * the entries out from the screen's transition values. The selected index lives here and is not
 * adjusted when a subclass changes the list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GhostArena3D
{
    /// <summary>
    /// A titled list of entries: up and down move the selection and wrap, select calls
    /// OnSelectEntry and cancel calls OnCancel.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        #region Fields

        List<MenuEntry> menuEntries = new List<MenuEntry>();
        /// <summary>
        /// Index into menuEntries. It starts on the first entry.
        /// </summary>
        int selectedEntry = 0;
        string menuTitle;

        #endregion

        #region Properties

        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        protected int SelectedEntry
        {
            get { return selectedEntry; }
        }

        #endregion

        #region Initialization

        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        #endregion

        #region Handle Input

        public override void HandleInput(InputState input)
        {
            if (input.MenuUp)
            {
                // Wraps at the top: with five entries, up from index 0 selects index 4.
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            if (input.MenuDown)
            {
                selectedEntry++;

                // Wraps at the bottom: with five entries, down from index 4 selects index 0.
                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }

            // Select is tested first, so if both flags are set in the same update only
            // OnSelectEntry runs.
            if (input.MenuSelect)
                OnSelectEntry(selectedEntry);
            else if (input.MenuCancel)
                OnCancel();
        }

        protected virtual void OnSelectEntry(int entryIndex) { }

        /// <summary>
        /// The default just starts the exit. The lobby screen overrides this to leave the network
        /// session before exiting.
        /// </summary>
        protected virtual void OnCancel()
        {
            ExitScreen();
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the title and the entries, the selected one in yellow, sliding in from the right
        /// as the screen transitions.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sb = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            float alpha = TransitionAlpha / 255f;
            // Entries sit at x = 100 when fully on. They shift right by up to 256 pixels as the
            // screen goes off; halfway through a transition (0.5) they are at 228.
            Vector2 position = new Vector2(100 + TransitionPosition * 256, 150);

            sb.Begin();

            sb.DrawString(font, menuTitle, new Vector2(100, 80), Color.White * alpha);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                Color color = (i == selectedEntry) ? Color.Yellow : Color.White;

                sb.DrawString(font, menuEntries[i].Text, position, color * alpha);
                position.Y += font.LineSpacing;
            }

            sb.End();
        }

        #endregion
    }
}
