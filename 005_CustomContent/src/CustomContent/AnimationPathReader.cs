using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using AnimationPath;

namespace CustomContent
{
    public class AnimationPathReader : ContentTypeReader<AnimationRoute>
    {
        protected override AnimationRoute  Read(Microsoft.Xna.Framework.Content.ContentReader input, AnimationRoute existingInstance)
        {
            // The count is the number of stored vectors, two per segment; an odd count leaves the
            // last vector unread.
            int count = input.ReadInt32();
            AnimationRoute anim = new AnimationRoute();
            // Each segment is read as a start then an end vector, matching the order they were
            // written.
            for (int i = 0; i < count / 2; i++)
            {
                Vector3 start = input.ReadVector3();
                Vector3 end = input.ReadVector3();
                anim.AddPath(start, end);
            }
            return anim;
        }
    }
}
