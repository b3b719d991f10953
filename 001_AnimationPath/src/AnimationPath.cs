/*
 * Holds one straight segment of motion as a start and end point, which AnimationRoute blends
 * between; both default to the origin when built without arguments.
 */
using Microsoft.Xna.Framework;

namespace AnimationPath
{
    class AnimationPath
    {
        Vector3 startPos = Vector3.Zero;
        Vector3 endPos = Vector3.Zero;

        public AnimationPath()
        {

        }

        public AnimationPath(Vector3 start, Vector3 end)
        {
            startPos = start;
            endPos = end;
        }

        public Vector3 Start { get { return startPos; } set { startPos = value; } }
        public Vector3 End { get { return endPos; } set { endPos = value; } }
    }
}
