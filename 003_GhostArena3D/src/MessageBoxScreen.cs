#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.GamerServices;

using Microsoft.Xna.Framework.Input;

#endregion

namespace GhostArena3D
{
    /// <summary>
    /// Example message box screen provides an event to detect if the player accepts the dialog or not
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        #region Fields

        string message;
        Texture2D gradientTexture;

        #endregion

        #region Events

        public event EventHandler<EventArgs> Accepted;
        public event EventHandler<EventArgs> Cancelled;

        #endregion

        #region Initialization


        /// <summary>
        /// Constructor automatically includes the standard "A button, Space, Enter = ok"
        /// </summary>
        /// <param name="message">Message displayed to the user</param>
        public MessageBoxScreen(string message) : this(message, true)
        { }


        /// <summary>
        /// Constructor lets the caller specify whether to include the standard
        /// "A button, Space, Enter = ok" usage text prompt.
        /// </summary>
        /// <param name="message">Message displayed to the user</param>
        /// <param name="includeUsageText">Flag indicates whether to include the usage text prompt</param>
        public MessageBoxScreen(string message, bool includeUsageText)
        {
            // The usage prompt goes on its own lines under the caller's message.
            if (includeUsageText)
                this.message = message + "\n" + "A button, Space, Enter = ok\nB button, Esc = cancel";
            else
                this.message = message;

            // As a popup, this screen leaves the screens beneath it drawn, and the fade below
            // darkens them.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(.2);
            TransitionOffTime = TimeSpan.FromSeconds(.2);
        }


        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// Whenever a subsequent MessageBoxScreen tries to load this same content,
        /// it will just get back another reference to the already loaded data.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            gradientTexture = content.Load<Texture2D>("Images/gradient");
        }


        #endregion

        #region Handle Input


        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // While no gamer is signed in, all input is ignored, so the box cannot be accepted or
            // cancelled.
            if(Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers.Count == 0)
            {
                return;
            }

            if (input.MenuSelect)
            {
                // A null check is needed because a caller may not have subscribed to the event.
                if (Accepted != null)
                    Accepted(this, EventArgs.Empty);
                // The screen closes after accepting whether or not anyone handled the event.
                ExitScreen();
            }
            else if (input.MenuCancel)
            {
                if (Cancelled != null)
                    Cancelled(this, EventArgs.Empty);
                ExitScreen();
            }
        }


        #endregion

        #region Draw


        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            
            // Darken down any other screens that were drawn beneath the popup.
            SpriteBatch sb = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // The backdrop darkens to two thirds of the popup's alpha. At full alpha 255 the fade
            // uses 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Center the message text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            Vector2 textSize = font.MeasureString(message);
            // For example, a 1280x720 viewport and a 400x100 message put the text at (440, 310).
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // The background includes a border somewhat larger than the text itself.
            const int hPad = 32;
            const int vPad = 16;

            // With 32 pixels of padding on each side and 16 above and below, that example gives a
            // 464x132 box at (408, 294).
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - hPad,
                                                          (int)textPosition.Y - vPad,
                                                          (int)textSize.X + hPad * 2,
                                                          (int)textSize.Y + vPad * 2);

            // Fade the popup alpha during transitions.
            Color color = new Color(255, 255, 255, (int)TransitionAlpha);

            // Draw the background rectangle.
            sb.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // The background is drawn before the text so the text stays on top in deferred mode.
            sb.Draw(gradientTexture, backgroundRectangle, color);

            sb.DrawString(font, message, textPosition, color);

            sb.End();
        }


        #endregion
    }

    class OptionsMenuScreen : MenuScreen
    {
        public OptionsMenuScreen() : base("Options Menu")
        {
            MenuEntries.Add(new MenuEntry("Toggle Full-Screen"));
            MenuEntries.Add(new MenuEntry("Configure Controls"));
            MenuEntries.Add(new MenuEntry("Back"));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        protected override void OnSelectEntry(int entryIndex)
        {

            // These indices follow the order the entries were added in the constructor.
            switch (entryIndex)
            {
                case 0:
                    ScreenManager.GraphicsManager.ToggleFullScreen();
                    break;
                case 1:
                    // The controls screen is pushed on top, and this menu stays open beneath it.
                    ScreenManager.AddScreen(new ControlsScreen());
                    break;
                case 2:
                    ExitScreen();
                    break;

            }
        }
        
        protected override void OnCancel()
        {
            ExitScreen();
        }
    }
}
