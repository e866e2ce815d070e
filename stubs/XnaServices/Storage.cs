// Small working replacement for Microsoft.Xna.Framework.Storage, which MonoGame does not have: the
// machine has one storage device, always connected, and a container is a folder of that name in
// the user's local application data folder.
using System;
using System.IO;
using System.Threading.Tasks;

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
            return Complete(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create), displayName);
            Directory.CreateDirectory(folder);
            return Complete(new StorageContainer(folder), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).Result;
        }

        static IAsyncResult Complete<T>(T value, AsyncCallback callback, object state)
        {
            TaskCompletionSource<T> done = new TaskCompletionSource<T>(state);
            done.SetResult(value);
            if (callback != null)
                callback(done.Task);
            return done.Task;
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
