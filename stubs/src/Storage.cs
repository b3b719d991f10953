// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage: one always-connected storage device
// whose containers are plain folders under the save root from the settings.
using System;
using System.IO;
using XnaStubs;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// The one storage device: the save root on this machine.
    /// </summary>
    public class StorageDevice
    {
        internal StorageDevice()
        {
        }

        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// Opens the title's folder under the save root, making it when missing.
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(Directory.CreateDirectory(System.IO.Path.Combine(Settings.SaveRoot, titleName)).FullName);
        }
    }

    /// <summary>
    /// A title's save folder.
    /// </summary>
    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        /// <summary>
        /// The folder the game runs from, with no trailing separator.
        /// </summary>
        public static string TitleLocation
        {
            get { return AppContext.BaseDirectory.TrimEnd(System.IO.Path.DirectorySeparatorChar); }
        }

        public string Path { get; private set; }

        /// <summary>
        /// Nothing is held open, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
