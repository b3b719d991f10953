/*
 * Checks how the spawn content processor turns text into 3D points: numbers are read in groups of
 * three, leftovers are dropped, and input with no full group throws.
 */
using System;
using Microsoft.Xna.Framework;
using GhostArena3DCustomContent;
using Xunit;

namespace Tests
{
    public class SpawnContentTests
    {
        [Fact]
        public void ProcessorReadsWholePointsAndDropsLeftoverNumbers()
        {
            // Seven numbers give two full points (100,0,-50 and -200,0,300); the lone 7 is
            // dropped.
            GhostArena3DCompiledData data = new GhostArena3DProcessor().Process("100,0,-50 -200,0,300 7", null);

            Assert.Equal(new[] { new Vector3(100, 0, -50), new Vector3(-200, 0, 300) }, data.Data);
        }

        [Fact]
        public void ProcessorReadsSpacedCommasLineBreaksAndDecimalPointsInAnyCulture()
        {
            // German writes decimals with a comma, so this checks that "0.5" still reads as one
            // half.
            GhostArena3DCompiledData data = ContentRoundTrip.InCulture("de-DE", () => new GhostArena3DProcessor().Process("0.5, 75, -450\r\n450 75 -450", null));

            Assert.Equal(new[] { new Vector3(0.5f, 75, -450), new Vector3(450, 75, -450) }, data.Data);
        }

        [Fact]
        public void ProcessorRejectsInputWithNoWholePoint()
        {
            // "1,2" has only two numbers, so no point forms.
            Exception e = Assert.Throws<Exception>(() => new GhostArena3DProcessor().Process("1,2", null));
            Assert.Equal("Must specify at least one valid spawn!", e.Message);
        }
    }
}
