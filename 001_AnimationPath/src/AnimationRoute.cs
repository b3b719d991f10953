/*
 * Steps through the added segments in order with a one-based index, blending linearly along the
 * current segment and wrapping back to the first segment after the last.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AnimationPath
{
    class AnimationRoute
    {
        // store path
        List<AnimationPath> animationPath = new List<AnimationPath>();

        // track current path
        int currentPath = 1;

        float elapsedAnimationTime = 0.0f;

        public void AddPath(Vector3 start, Vector3 end)
        {
            animationPath.Add(new AnimationPath(start,end));
        }

        public Vector3 GetPosition(int time, float speed)
        {
            elapsedAnimationTime += time * speed;

            Vector3 result = Vector3.Lerp(animationPath[currentPath-1].Start, animationPath[currentPath-1].End, elapsedAnimationTime);

            // The result is computed before this reset, so the frame that crosses 1 can return a
            // point just beyond End, because Lerp does not clamp; the next segment then starts at
            // 0.
            if (elapsedAnimationTime >= 1)
            {
                elapsedAnimationTime = 0.0f;
                currentPath++;
                if (currentPath > animationPath.Count)
                    currentPath = 1;
            }

            return result;
        }

        public int Count { get { return animationPath.Count; } }
    }
}
