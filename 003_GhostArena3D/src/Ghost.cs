using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace GhostArena3D
{

    /// <summary>
    /// One ghost: position, facing, look target and a collision sphere that follows the position.
    /// </summary>
    public class Ghost
    {

        #region Private Members

        private bool isDead;

        //store where current direction of our ghost
        private Vector3 direction;

        //stores the ghosts in game position
        private Vector3 position;

        //stores where the ghost possibly is looking
        private Vector3 viewTarget;

        //all ghost transformations into one for passing to vertex shader
        private Matrix finalTransformation;

        private BoundingSphere collisionSphere;

        #endregion

        #region Public Fields

        public Vector3 Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public Vector3 Position
        {
            get { return position; }
            // The setter moves the sphere along with the position, as Move does; other writes to
            // position must do the same.
            set { position = value; collisionSphere.Center = position; }
        }

        public Vector3 Target
        {
            get { return viewTarget; }
            set { viewTarget = value; }
        }

        public Matrix Transformation
        {
            get { return finalTransformation; }
            set { finalTransformation = value; }
        }

        public bool Alive
        {
            get { return !isDead; }
            set { isDead = !value; }
        }

        public BoundingSphere CollisionSphere
        {
            get { return collisionSphere; }
            set { collisionSphere = value; }
        }
        #endregion

        public Ghost(Vector3 pos, Vector3 dir, float collisionRadius)
        {
            position = pos;
            direction = dir;
            // Starts as a translation only; rotation is added by UpdateFinalMatrix.
            finalTransformation = Matrix.CreateTranslation(position);
            collisionSphere = new BoundingSphere(position, collisionRadius);
            isDead = false;
        }


        /// <summary>
        /// The parameter hides the field, so the ghost moves along the given vector, not its stored
        /// Direction; (1,0,0) with amount 2 moves it 2 units along X.
        /// </summary>
        public void Move(Vector3 direction, float amount)
        {
            position = position + (direction * amount);

            //update collision sphere
            collisionSphere.Center = position;
        }

        public Matrix OrientationToTarget(Vector3 target)
        {

            // Rotation is about the cross product of facing and target direction; direction should
            // be unit length for Acos to give the angle. The dot product is clamped, since rounding
            // can take it just past one for parallel vectors.
            Vector3 TargetDirection = Vector3.Normalize(target - position);
            Vector3 axis = Vector3.Cross(direction, TargetDirection);
            double angle = Math.Acos(MathHelper.Clamp(Vector3.Dot(direction, TargetDirection), -1f, 1f));
            // Parallel or opposite vectors give a zero cross product, so Y is used as the axis,
            // which for opposite vectors means a half turn about Y.
            if(axis == Vector3.Zero)
                axis = Vector3.UnitY;
            else
                axis.Normalize();

            Matrix result = Matrix.CreateFromAxisAngle(axis, (float)angle);

            return result;
        }

        /// <summary>
        /// combines our seperate transformations into one to pass to vertex shader
        /// </summary>
        public void UpdateFinalMatrix()
        {
            Matrix transMat = Matrix.CreateTranslation(position);
            Matrix rotMat = OrientationToTarget(viewTarget);

            // XNA uses row vectors, so rot * trans rotates about the ghost's own origin first and
            // then moves it to position.
            finalTransformation = rotMat * transMat;
        }

    }
}
