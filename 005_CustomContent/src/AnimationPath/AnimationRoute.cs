using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace AnimationPath
{
    public class AnimationRoute
    {
        private List<AnimationPath> animationPath = new List<AnimationPath>();

        /// <summary>
        /// The index is one-based, so lookups subtract one and wrap back to 1 after the last
        /// segment.
        /// </summary>
        private int currentPath = 1;
        /// <summary>
        /// This is the lerp fraction for the current segment, from 0 up to about 1.
        /// </summary>
        private float elaspedAnimationTime = 0.0f;
        public AnimationRoute()
        {
        }
        public void AddPath(Vector3 start, Vector3 end)
        {
            animationPath.Add(new AnimationPath(start, end));
        }
        /// <summary>
        /// The route must hold at least one segment, otherwise the list lookup throws.
        /// </summary>
        public Vector3 GetPosition(int time, float speed)
        {
            // Get the position on the current path, based on the elapsed time to 
            // determine when the animation should move from on state to another
            elaspedAnimationTime += (time * speed);
            // The lerp runs before the overflow check, so a frame may land slightly past End; the
            // fraction then resets to 0, dropping the excess rather than carrying it into the next
            // segment.
            Vector3 myPos = Vector3.Lerp(animationPath[currentPath - 1].Start, animationPath[currentPath - 1].End, elaspedAnimationTime);

            // When the animation has finished for the current path get the next path and continue animation
            if (elaspedAnimationTime >= 1.0f)
            {
                elaspedAnimationTime = 0.0F;
                currentPath++;
                // Loop back to first path
                if (currentPath > animationPath.Count)
                    currentPath = 1;
            }
            return myPos;
        }
        /// <summary>
        /// Get the number of animation paths
        /// </summary>
        public int Count
        {
            get { return animationPath.Count; }
        }
    }
}
