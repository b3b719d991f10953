/*
 * Runs a game that moves a torus model around a rectangle and draws it from a fixed camera.
 * LoadContent loads the model and builds a four-segment AnimationRoute whose segments join end to
 * start, forming a closed loop in the z = 0 plane. Each Update passes the frame's elapsed
 * milliseconds to the route and stores the returned point in torusPos. Draw then applies that
 * point as a translation on top of each mesh's bone transform.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace AnimationPath
{
    public class AnimationPathDemo : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        // Model used for Animation
        Model torus;
        Matrix[] torusFinalBones;

        // Animation variables
        AnimationRoute torusAnimation;
        Vector3 torusPos = Vector3.Zero;

        // camera
        Vector3 cameraPos = new Vector3(0, 0, 50);
        Vector3 lookAtPos = Vector3.Zero;
        Vector3 upDir = Vector3.UnitY;

        protected override void Initialize()
        {
            base.Initialize();
        }

        public AnimationPathDemo()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            torus = Content.Load<Model>(@"Models\TorusRing");
            // Sized to the bone count so CopyAbsoluteBoneTransformsTo in Draw has one slot per
            // bone.
            torusFinalBones = new Matrix[torus.Bones.Count];

            // initialize the animation route
            torusAnimation = new AnimationRoute();
            torusAnimation.AddPath(new Vector3(-15, -10, 0), new Vector3(15, -10, 0));
            torusAnimation.AddPath(new Vector3(15, -10, 0), new Vector3(15, 10, 0));
            torusAnimation.AddPath(new Vector3(15, 10, 0), new Vector3(-15, 10, 0));
            torusAnimation.AddPath(new Vector3(-15, 10, 0), new Vector3(-15, -10, 0));
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            if (Keyboard.GetState().IsKeyDown(Keys.Escape))
                this.Exit();

            // With speed 0.001, a segment takes about 1000 ms of game time; a 16 ms frame advances
            // the blend factor by 0.016.
            torusPos = torusAnimation.GetPosition(gameTime.ElapsedGameTime.Milliseconds, 0.001f);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.CornflowerBlue);

            torus.CopyAbsoluteBoneTransformsTo(torusFinalBones);

            foreach (ModelMesh mesh in torus.Meshes)
            {
                foreach(BasicEffect effect in mesh.Effects)
                {
                    // The bone transform comes first and the translation second, so the model
                    // keeps its own pose and is moved as a whole to the route position.
                    effect.World = torusFinalBones[mesh.ParentBone.Index] * Matrix.CreateTranslation(torusPos);
                    effect.View = Matrix.CreateLookAt(cameraPos, lookAtPos, upDir);
                    effect.Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45),
                            GraphicsDevice.Viewport.AspectRatio, .1f, 10000f);
                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;
                }
                mesh.Draw();
            }

            base.Draw(gameTime);
        }
    }
}
