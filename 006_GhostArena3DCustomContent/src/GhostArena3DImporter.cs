/*
 * Reads a .gas spawn file as raw text and hands it unchanged to the processor, which is set as its
 * default.
 */
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

using System.IO;

namespace GhostArena3DCustomContent
{
    [ContentImporter(".gas", DisplayName = "Ghost Arena 3D Spawn Importer", DefaultProcessor = "GhostArena3DProcessor")]
    public class GhostArena3DImporter : ContentImporter<string>
    {
        public override string Import(string filename, ContentImporterContext context)
        {
            // Encoding.ASCII turns any non-ASCII byte into '?', which the processor would then
            // fail to parse as a number.
            string fileContents = File.ReadAllText(filename, Encoding.ASCII);
            return fileContents;
        }
    }
}
