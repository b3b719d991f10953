using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CustomContent
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        Model torus;
        Matrix[] torusFinalBones;
        
        Vector3 torusPos = Vector3.Zero;
        
        Vector3 cameraPos = new Vector3(0, 0, 50);
        Vector3 lookAtPos = Vector3.Zero;
        Vector3 upDir = Vector3.UnitY;

        AnimationPath.AnimationRoute torusAnimation;




        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // The bone array is sized from the loaded model and must be reallocated if the model
            // is replaced.
            torus = Content.Load<Model>(@"Models\TorusRing");
            torusFinalBones = new Matrix[torus.Bones.Count];
            torusAnimation = Content.Load<AnimationPath.AnimationRoute>(@"Animation\square");
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            if (Keyboard.GetState().IsKeyDown(Keys.Escape))
                this.Exit();

            // ElapsedGameTime.Milliseconds is a whole number, so at a steady 60 fps each frame
            // adds 16 * 0.001 = 0.016, and one segment takes about 63 frames, roughly one second.
            torusPos = torusAnimation.GetPosition(gameTime.ElapsedGameTime.Milliseconds, 0.001f);

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.CornflowerBlue);

            // Bone transforms are copied each frame so the world matrix includes any parent bone
            // offsets before the route translation is applied.
            torus.CopyAbsoluteBoneTransformsTo(torusFinalBones);
            foreach (ModelMesh mesh in torus.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // The bone transform comes first and the translation last, so the mesh is
                    // placed in model space and then moved along the route.
                    effect.World = torusFinalBones[mesh.ParentBone.Index] * Matrix.CreateTranslation(torusPos);
                    // The camera is fixed at (0, 0, 50) looking at the origin, so route points far
                    // from the origin may leave the view.
                    effect.View = Matrix.CreateLookAt(cameraPos, lookAtPos, upDir);
                    
                    // A 45 degree field of view with near 0.1 and far 10000; the aspect ratio is
                    // read each frame so a resized viewport does not stretch the model.
                    effect.Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f),
                        GraphicsDevice.Viewport.AspectRatio, 0.1f, 10000);

                    // Every effect is cast to BasicEffect by the loop, so a model using any other
                    // effect type would throw here.
                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;
                }
                mesh.Draw();
            }
            base.Draw(gameTime);
        }
    }
}
