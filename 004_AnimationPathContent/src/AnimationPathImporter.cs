#region Using Statements
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;


#endregion

namespace AnimationPathContent
{
    /// <summary>
    /// This class will be instantiated by the XNA Framework Content Pipeline
    /// to import a file from disk into the specified type, string.
    /// 
    /// This should be part of a Content Pipeline Extension Library project.
    /// </summary>
    [ContentImporter(".apf", DisplayName = "Animation Path Importer", DefaultProcessor = "AnimationPathProcessor")]
    public class AnimationPathImporter : ContentImporter<string>
    {
        
        public override string Import(
            String filename,
            ContentImporterContext context)
        {
            string input = File.ReadAllText(filename, System.Text.Encoding.ASCII);
            return input;
        }
    }

    [ContentTypeWriter]
    public class AnimationPathWriter : ContentTypeWriter<AnimationCompiledData>
    {
        protected override void Write(ContentWriter output, AnimationCompiledData value)
        {
            // The count is written before the points so the runtime reader knows how many Vector3
            // values to read back.
            output.Write(value.Data.Length);
            for (int i = 0; i < value.Data.Length; i++)
                output.Write(value.Data[i]);
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return typeof(Vector3[]).AssemblyQualifiedName;
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            // This must name the runtime reader type and assembly exactly, or the content fails to
            // load.
            return "CustomContent.AnimationPathReader, CustomContent, Version=1.0.0.0, Culture=neutral";
        }
    }
    public class AnimationCompiledData
    {
        private Vector3[] data;

        public AnimationCompiledData(Vector3[] compiledData)
        {
            this.data = compiledData;
        }

        public Vector3[] Data
        {
            get { return data; }
        }

    }



    [ContentProcessor(DisplayName = "AnimationPathConent.AnimationPathProcessor")]
    public class AnimationPathProcessor : ContentProcessor<string, AnimationCompiledData>
    {
        public override AnimationCompiledData Process(string input, ContentProcessorContext context)
        {
            char[] delimiterChars = { ',', ' ', '\r', '\n' };
            // Line breaks separate numbers too, and the empty tokens between consecutive delimiters
            // are dropped, so "1, 2, 3" and one point per line read as well as "1,2,3 4,5,6".
            string[] animationPath = input.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);

            // Integer division drops one or two trailing tokens without any error.
            int listLength     = animationPath.Length / 3;
            int animationPathIndex = 0;

            // Rejects an odd number of points as well as zero points, so the path needs an even
            // count of at least two. For example, 18 tokens give 6 points and pass, while 9 tokens
            // give 3 points and throw.
            if (listLength % 2 != 0 || listLength < 1)
            {
                throw new Exception("Animation path length is invalid");
            }

            Vector3[] tempAnimationPath = new Vector3[listLength];
            for (int i = 0; i < listLength; i++)
            {
                // Numbers are read with the invariant culture, so the decimal separator is always
                // a point, whatever the building machine's culture. The operands are evaluated left
                // to right, giving X, Y, Z in file order.
                tempAnimationPath[i] = new Vector3(Convert.ToSingle(animationPath[animationPathIndex++], CultureInfo.InvariantCulture), Convert.ToSingle(animationPath[animationPathIndex++], CultureInfo.InvariantCulture), Convert.ToSingle(animationPath[animationPathIndex++], CultureInfo.InvariantCulture));
            }
            return new AnimationCompiledData(tempAnimationPath);
        }
    }
}
