/*
 * Serializes the spawn data into the compiled content file and tells the content loader to read it
 * back as a plain Vector3 array.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;


namespace GhostArena3DCustomContent
{
    [ContentTypeWriter]
    public class GhostArena3DWriter : ContentTypeWriter<GhostArena3DCompiledData>
    {
        protected override void Write(ContentWriter output, GhostArena3DCompiledData value)
        {
            // The count goes first so the reader knows how many Vector3 values follow, and the
            // reader must read them in this same order.
            output.Write(value.Data.Length);
            for (int i = 0; i < value.Data.Length; i++)
                output.Write(value.Data[i]);
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            // Loaded content is typed as Vector3[], not as the pipeline class.
            return typeof(Vector3[]).AssemblyQualifiedName;
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "GhostArena3D.GhostArena3DReader, GhostArena3D, Version=2.0.0.0, Culture=neutral";
        }
    }
}
