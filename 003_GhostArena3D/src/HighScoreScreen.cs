/*
 * Shows the saved high score table and closes when B is pressed. The constructor starts an
 * asynchronous load, so the score list can still be null on early frames. Draw checks for this
 * every frame and shows a message saying there are no scores until the callback fills the list.
 * The text colors take their alpha from TransitionAlpha and the back buffer fades during
 * transitions, while the Back prompt is always drawn in full white.
 */
using System;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace GhostArena3D
{
    class HighScoreScreen : GameScreen
    {
        HighScoreList _list;
        SpriteFont _titleFont;
        Texture2D _buttonB;

        public HighScoreScreen() : base()
        {
            _list = new HighScoreList();
            // Load returns before the scores arrive; the storage callback fills _list.Scores
            // later.
            _list.Load();

            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);
        }
        public override void LoadContent()
        {
            _titleFont = ScreenManager.Game.Content.Load<SpriteFont>("Fonts/scorestitle");
            _buttonB = ScreenManager.Game.Content.Load<Texture2D>("Images/ButtonB");

            base.LoadContent();
        }
        public override void HandleInput(InputState input)
        {
            // Input is ignored while no gamer is signed in, so the screen cannot be closed then.
            if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers.Count == 0)
            {
                return;
            }

            // Compares against the last frame so a held B exits only once; only the first game pad
            // is read.
            if (input.CurrentGamePadStates[0].Buttons.B == ButtonState.Pressed && input.LastGamePadStates[0].Buttons.B == ButtonState.Released)
            {
                ExitScreen();
            }
            base.HandleInput(input);
        }
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target,
                                              Color.Black, 0, 0);

            Vector2 position;
            Color color = new Color(0, 255, 0, (int)TransitionAlpha);
            ScreenManager.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            Vector2 titleSize = _titleFont.MeasureString("High Scores");
            // Centers the title horizontally by subtracting half its measured width from the
            // middle of the viewport, 5 pixels from the top.
            position = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - titleSize.X / 2, 5);
            ScreenManager.SpriteBatch.DrawString(_titleFont, "High Scores", position, color);

            color = new Color(255, 255, 255, (int)TransitionAlpha);

            // Columns start at x 50, with Score 250 and Level 400 pixels to the right; the score
            // rows below reuse the same offsets.
            position = new Vector2(50, 100);

            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Date", position, color);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Score", position + new Vector2(250, 0), color);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Level", position +  new Vector2(400, 0), color);

            int i = 0;
            
            if (_list != null && _list.Scores != null)
            {
                foreach (HighScore score in _list.Scores)
                {
                    // Rows are 50 pixels apart, starting under the header; for example, the third
                    // score (i = 2) is drawn at y 250.
                    position = new Vector2(50, 150 + 50 * i);

                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, score.Date, position, color);
                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, score.Score.ToString(), position + new Vector2(250, 0), color);
                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, score.Level.ToString(), position + new Vector2(400, 0), color);
                    ++i;
                }
            }
            else
            {
                // Also shown while the asynchronous load has not yet filled the list.
                position = new Vector2(50, 200);
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "There are no high scores.", position, color);
            }

            // Drawn at fixed pixel positions in plain white, so the Back prompt ignores both the
            // transition fade and the viewport size.
            ScreenManager.SpriteBatch.Draw(_buttonB, new Rectangle(800, 700, 48, 48), Color.White);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Back", new Vector2(855, 700), Color.White);
            ScreenManager.SpriteBatch.End();

            // Passes 255 minus TransitionAlpha, so the fade amount shrinks as TransitionAlpha
            // grows.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }
    }
}
