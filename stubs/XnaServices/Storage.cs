// Small working replacement for Microsoft.Xna.Framework.Storage, which MonoGame does not have: the
// machine has one storage device, always connected, and a container is a folder of that name in
// the user's local application data folder.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// There is nothing to choose from, so the selector completes at once with the one device.
        /// </summary>
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            return Completed.With(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return Completed.Result<StorageDevice>(result);
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create), displayName);
            Directory.CreateDirectory(folder);
            return Completed.With(new StorageContainer(folder), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return Completed.Result<StorageContainer>(result);
        }
    }

    public class StorageContainer
    {
        string m_folder;

        public StorageContainer(string folder)
        {
            m_folder = folder;
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return File.Open(Path.Combine(m_folder, file), fileMode);
        }
    }
}
