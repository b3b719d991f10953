/*
 * Tests the animation-path code through ContentRoundTrip: a route built by hand, a model processed
 * twice through the pipeline, the text processor's parsing and its rejection of bad input, and a
 * compiled path written to an .xnb and loaded back. Two route types are used, one reached through
 * the Part001 extern alias as Route001 and one by its plain namespace.
 */
extern alias Part001;
using System;
using Microsoft.Xna.Framework;
using AnimationPathContent;
using ExtendingContentPipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Xunit;
using Route001 = Part001::AnimationPath.AnimationRoute;

namespace Tests
{
    public class AnimationPathTests
    {
        /// <summary>
        /// A to B is a leg of length 10 along X and B to C a leg of length 20 along Y, so the
        /// middle of the second leg is (10,10,0).
        /// </summary>
        static readonly Vector3 A = new Vector3(0, 0, 0), B = new Vector3(10, 0, 0), C = new Vector3(10, 20, 0);

        [Fact]
        public void Route001PlaysLegsInOrderAndWrapsToTheFirst()
        {
            Route001 route = new Route001();
            route.AddPath(A, B);
            route.AddPath(B, C);

            // One unit of time * speed is one leg: each call here is half a leg.
            Assert.Equal(new Vector3(5, 0, 0), route.GetPosition(1, 0.5f));
            Assert.Equal(B, route.GetPosition(1, 0.5f));
            Assert.Equal(new Vector3(10, 10, 0), route.GetPosition(1, 0.5f));
            Assert.Equal(C, route.GetPosition(1, 0.5f));
            // Past C the next half step lands midway along the first leg again, so the route wraps
            // instead of stopping at its end.
            Assert.Equal(new Vector3(5, 0, 0), route.GetPosition(1, 0.5f));
        }

        [Fact]
        public void ExtendedModelProcessorBuildsTheModelAtOneFifthTheSize()
        {
            // Relative to the current directory, since Process resolves it with Path.GetFullPath,
            // so the test finds the model only when run from a folder four levels below the one
            // holding 001_AnimationPath.
            const string torus = "../../../../001_AnimationPath/Content/Models/TorusRing.obj";
            // The plugin type only tells the pipeline which assembly to load; the processor name
            // picks the stock or extended processor for the same file.
            ModelContent plain = (ModelContent)ContentRoundTrip.Process(torus, "FbxImporter", "ModelProcessor", typeof(ExtendedModelProcessor));
            ModelContent scaled = (ModelContent)ContentRoundTrip.Process(torus, "FbxImporter", "ExtendedModelProcessor", typeof(ExtendedModelProcessor));

            // Radii compared to four decimal places check a uniform scale of 0.2: a plain radius
            // of 5 must become 1.
            Assert.Equal(plain.Meshes[0].BoundingSphere.Radius * 0.2f, scaled.Meshes[0].BoundingSphere.Radius, 4);
        }

        [Fact]
        public void ProcessorReadsPointsSplitByCommasAndSpaces()
        {
            AnimationCompiledData data = new AnimationPathProcessor().Process("1,2,3 4,5,6", null);

            Assert.Equal(new[] { new Vector3(1, 2, 3), new Vector3(4, 5, 6) }, data.Data);
        }

        [Fact]
        public void ProcessorReadsSpacedCommasLineBreaksAndDecimalPointsInAnyCulture()
        {
            // Under de-DE the dot is not the decimal separator, so the expected 1.5 shows the
            // numbers are parsed without the current culture; the space after each comma and the
            // trailing line break add no values.
            AnimationCompiledData data = ContentRoundTrip.InCulture("de-DE", () => new AnimationPathProcessor().Process("1.5, 2, 3\n4, 5, 6\n", null));

            Assert.Equal(new[] { new Vector3(1.5f, 2, 3), new Vector3(4, 5, 6) }, data.Data);
        }

        [Theory]
        [InlineData("1,2,3")]
        [InlineData("1,2")]
        public void ProcessorRejectsAnOddOrEmptyPointCount(string input)
        {
            // Assert.Throws matches the exact type, so the processor must throw a plain Exception,
            // not a derived one, with this message.
            Exception e = Assert.Throws<Exception>(() => new AnimationPathProcessor().Process(input, null));
            Assert.Equal("Animation path length is invalid", e.Message);
        }

        [Fact]
        public void WrittenPathLoadsThroughCustomContentReaderAsARoute()
        {
            // Four points form two legs, A to B and B to C, so the loaded route reports a Count of
            // 2.
            AnimationCompiledData data = new AnimationCompiledData(new[] { A, B, B, C });

            AnimationPath.AnimationRoute route = ContentRoundTrip.WriteAndLoad<AnimationPath.AnimationRoute>(data);

            Assert.Equal(2, route.Count);
            // A step of 1 × 1.0 covers a whole leg to B, and the following half step reaches
            // (10,10,0), the middle of the second leg.
            Assert.Equal(B, route.GetPosition(1, 1.0f));
            Assert.Equal(new Vector3(10, 10, 0), route.GetPosition(1, 0.5f));
        }
    }
}
