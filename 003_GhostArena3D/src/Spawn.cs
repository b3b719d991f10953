/*
 * Holds a single spawn position, set at construction and replaceable through SpawnPosition.
 */
using Microsoft.Xna.Framework;

namespace GhostArena3D
{
    public class Spawn
    {
        Vector3 location;

        public Vector3 SpawnPosition
        {
            get { return location; }
            set { location = value; }
        }

        public Spawn(Vector3 spawnPosition)
        {
            location = spawnPosition;
        }
    }
}
