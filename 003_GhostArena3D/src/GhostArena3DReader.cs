using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace GhostArena3D
{
    // This class will be instantiated by the XNA Framework Content Pipeline
    // to read the specified data type from binary .xnb format.
    // 
    // Unlike the other Content Pipeline support classes, this should
    // be a part of your main game project, and not the Content Pipeline
    // Extension Library project.

    public class GhostArena3DReader : ContentTypeReader<List<Spawn>>
    {
        protected override List<Spawn> Read(ContentReader input, List<Spawn> existingInstance)
        {
            // The data starts with the number of spawn points. One Vector3 position follows for
            // each of them.
            int count = input.ReadInt32();
            // A new list is always built, so any existingInstance passed in is ignored.
            List<Spawn> spawns = new List<Spawn>();
            for (int i = 0; i < count; i++)
            {
                // Each stored position becomes one Spawn, in the order it was written.
                spawns.Add(new Spawn(input.ReadVector3()));
            }

            return spawns;
        }
    }
}
