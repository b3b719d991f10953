using Microsoft.Xna.Framework;

namespace AnimationPath
{
    /// <summary>
    /// One straight segment from Start to End; both default to the origin when built without
    /// arguments.
    /// </summary>
    public class AnimationPath
    {
        private Vector3 startPos = Vector3.Zero;
        private Vector3 endPos = Vector3.Zero;

        public AnimationPath()
        {
        }
        public AnimationPath(Vector3 start, Vector3 end)
        {
            startPos = start;
            endPos = end;
        }
        public Vector3 Start
        {
            get { return startPos; }
            set { startPos = value; }
        }
        public Vector3 End
        {
            get { return endPos; }
            set { endPos = value; }
        }
    }
}
