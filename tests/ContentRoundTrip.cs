using System;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Framework.Content.Pipeline.Builder;

namespace Tests
{
    /// <summary>
    /// Runs content through MonoGame's own pipeline host and content loader, as mgcb and the games do.
    /// </summary>
    static class ContentRoundTrip
    {
        /// <summary>
        /// Imports and processes a source file with the named importer and processor.
        /// </summary>
        public static object Process(string sourceFile, string importer, string processor, Type plugin)
        {
            string dir = NewFolder();
            PipelineManager manager = new PipelineManager(dir, Path.Combine(dir, "bin"), Path.Combine(dir, "obj"));
            manager.AddAssembly(plugin.Assembly.Location);
            return manager.ProcessContent(new PipelineBuildEvent
            {
                SourceFile = Path.GetFullPath(sourceFile),
                Importer = importer,
                Processor = processor,
                Parameters = new OpaqueDataDictionary(),
            });
        }

        /// <summary>
        /// Writes processed data to an .xnb with its ContentTypeWriter, then loads it back as T.
        /// </summary>
        public static T WriteAndLoad<T>(object compiledData)
        {
            string dir = NewFolder();
            using (FileStream stream = File.Create(Path.Combine(dir, "asset.xnb")))
                new ContentCompiler().Compile(stream, compiledData, TargetPlatform.DesktopGL, GraphicsProfile.Reach, false, dir, dir);
            return new ContentManager(new GameServiceContainer(), dir).Load<T>("asset");
        }

        /// <summary>
        /// Runs a step under the named culture, as on a machine set to it.
        /// </summary>
        public static T InCulture<T>(string culture, Func<T> step)
        {
            CultureInfo current = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            try
            {
                return step();
            }
            finally
            {
                CultureInfo.CurrentCulture = current;
            }
        }

        static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "xnaparts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
