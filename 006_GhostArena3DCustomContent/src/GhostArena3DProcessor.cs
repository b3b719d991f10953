/*
 * Turns the imported text into an array of spawn positions by splitting it into numbers and
 * grouping them in threes as X, Y and Z.
 */
using System;
using System.Globalization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace GhostArena3DCustomContent
{
    [ContentProcessor(DisplayName = "GhostArena3DCustomContent.GhostArena3DProcessor")]
    public class GhostArena3DProcessor : ContentProcessor<string, GhostArena3DCompiledData>
    {
        public override GhostArena3DCompiledData Process(string input, ContentProcessorContext context)
        {
            char[] delimit = { ',', ' ', '\r', '\n' };
            // Line breaks separate numbers too, and the empty pieces between adjacent delimiters are
            // dropped, so they do not shift the count or make Convert.ToSingle throw.
            string[] components = input.Split(delimit, StringSplitOptions.RemoveEmptyEntries);

            // Integer division drops leftover numbers: seven values give a count of 2 and the
            // seventh is ignored, while fewer than three values give a count of 0.
            int count = components.Length / 3, index = 0;
            if (!(count >= 1))
                throw new Exception("Must specify at least one valid spawn!");
            Vector3[] spawns = new Vector3[count];

            // index advances three per spawn, so spawn i reads components 3i, 3i+1 and 3i+2; the
            // invariant culture makes "1.5" parse the same under any machine locale, and a
            // non-numeric token throws.
            for (int i = 0; i < count; i++)
                spawns[i] = new Vector3(Convert.ToSingle(components[index++], CultureInfo.InvariantCulture),
                                        Convert.ToSingle(components[index++], CultureInfo.InvariantCulture),
                                        Convert.ToSingle(components[index++], CultureInfo.InvariantCulture));

            return new GhostArena3DCompiledData(spawns);
        }
    }
}
