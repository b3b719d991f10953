#if WINDOWS
#endif

#if WINDOWS
#endif

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace GhostArena3D
{
    public class FrameRateCounter: DrawableGameComponent
    {
        ContentManager _content;
        SpriteBatch _sb;
        SpriteFont _font;

        int _framerate = 0;
        int _counter = 0;
        float _elapsedTime = 0;

        Vector2 pos;

        public FrameRateCounter(Game game, Vector2 origin) : base(game)
        {
            _content = new ContentManager(game.Services);
            pos = origin;
        }

        protected override void LoadContent()
        {
            IGraphicsDeviceService graphicsService = Game.Services.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService;

            _sb = new SpriteBatch(graphicsService.GraphicsDevice);
            _font = _content.Load<SpriteFont>("Content/Fonts/data");
        }

        protected override void UnloadContent()
        {
            _sb.Dispose();
            _content.Unload();
        }

        public override void Update(GameTime gameTime)
        {
            _elapsedTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            if (_elapsedTime >= 1000)
            {
                _elapsedTime -= 1000;
                _framerate = _counter;
                _counter = 0;
            }
        }
        public override void Draw(GameTime gameTime)
        {
            _counter++;

            _sb.Begin();
            _sb.DrawString(_font, "fps: " + _framerate.ToString(), pos, Color.White);
            _sb.End();
        }
    }
}
