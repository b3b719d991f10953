/*
 * Holds the parsed spawn positions so the pipeline can pass them from the processor to the writer.
 */
using Microsoft.Xna.Framework;

namespace GhostArena3DCustomContent
{
    public class GhostArena3DCompiledData
    {
        private Vector3[] data;

        public GhostArena3DCompiledData(Vector3[] compiledData)
        {
            data = compiledData;
        }

        public Vector3[] Data { get { return data; } }
    }
}
