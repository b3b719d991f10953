/*
 * Scales each imported model scene to one fifth of its size, then hands it to the standard model
 * processing so the built model carries the smaller scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

namespace ExtendingContentPipeline
{
    [ContentProcessor]
    public class ExtendedModelProcessor : ModelProcessor
    {
        public override ModelContent Process(NodeContent input, ContentProcessorContext context)
        {
            // Scaling must come before base.Process so the result is built into the model; for
            // example, 0.2 makes a 10-unit-wide mesh 2 units wide.
            MeshHelper.TransformScene(input, Matrix.CreateScale(0.2f));
            return base.Process(input, context);
        }
    }
}
