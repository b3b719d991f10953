using Microsoft.Xna.Framework;

namespace GhostArena3D
{
    /// <summary>
    /// A first-person camera that walks on the XZ plane and turns its look-at point about its
    /// position.
    /// </summary>
    class Camera
    {
        Vector3 position;
        Vector3 lookAt;
        Vector3 up;

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector3 LookAt
        {
            get { return lookAt; }
            set { lookAt = value; }
        }

        public Matrix LookAtMatrix
        {
            get { return Matrix.CreateLookAt(position, lookAt, up); }
        }

        /// <summary>
        /// A 45 degree view for the game's 4:3 back buffer that reaches across the whole arena.
        /// </summary>
        public Matrix ProjectionMatrix
        {
            get { return Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, 4.0f / 3.0f, 1.0f, 2000.0f); }
        }

        public Camera(Vector3 position, Vector3 lookAt, Vector3 up)
        {
            this.position = position;
            this.lookAt = lookAt;
            this.up = up;
        }

        /// <summary>
        /// The view direction flattened onto the XZ plane, unit length.
        /// </summary>
        Vector3 ForwardXZ()
        {
            Vector3 forward = lookAt - position;
            forward.Y = 0;
            return Vector3.Normalize(forward);
        }

        void Move(Vector3 offset)
        {
            position += offset;
            lookAt += offset;
        }

        public void MoveForwardXZ(float amount)
        {
            Move(ForwardXZ() * amount);
        }

        public void MoveBackwardXZ(float amount)
        {
            Move(-ForwardXZ() * amount);
        }

        public void MoveLeftXZ(float amount)
        {
            Move(Vector3.Cross(up, ForwardXZ()) * amount);
        }

        public void MoveRightXZ(float amount)
        {
            Move(Vector3.Cross(ForwardXZ(), up) * amount);
        }

        /// <summary>
        /// X turns right for positive values, Y tilts up for positive values, both in radians.
        /// </summary>
        public void RotateCamera(Vector2 amount)
        {
            Vector3 forward = lookAt - position;
            Vector3 right = Vector3.Normalize(Vector3.Cross(forward, up));
            Matrix rotation = Matrix.CreateFromAxisAngle(up, -amount.X) * Matrix.CreateFromAxisAngle(right, amount.Y);

            lookAt = position + Vector3.Transform(forward, rotation);
        }
    }
}
