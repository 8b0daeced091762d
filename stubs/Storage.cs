// Stand-in for the Xbox 360 storage service (Microsoft.Xna.Framework.Storage), which exists in
// neither a registry nor MonoGame. A device is a folder of this machine; a container is a
// sub-folder of it, created when opened.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        private readonly string root;

        public StorageDevice(string root) { this.root = root; }

        public bool IsConnected { get { return true; } }

        public StorageContainer OpenContainer(string name)
        {
            return new StorageContainer(Directory.CreateDirectory(System.IO.Path.Combine(root, name)).FullName);
        }
    }

    public class StorageContainer : IDisposable
    {
        public StorageContainer(string path) { Path = path; }

        public string Path { get; private set; }

        public void Dispose() { }
    }
}
