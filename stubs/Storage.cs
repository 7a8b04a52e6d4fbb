// Replacement for XNA's Microsoft.Xna.Framework.Storage: real files on disk. There is one device,
// the user's local application-data folder; a container is a folder named for it there. No UI.
using System;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>An IAsyncResult that is complete when it is made, holding what End... returns.</summary>
    class CompletedResult : IAsyncResult
    {
        internal readonly object Value;
        public CompletedResult(object value, AsyncCallback callback, object state)
        {
            Value = value;
            AsyncState = state;
            callback?.Invoke(this);
        }
        public object AsyncState { get; }
        public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
        public bool CompletedSynchronously => true;
        public bool IsCompleted => true;
    }

    public sealed class StorageDevice
    {
        static readonly StorageDevice local = new StorageDevice();

        public bool IsConnected => true;

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return new CompletedResult(local, callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).Value;
        }

        /// <summary>
        /// Completes at once and runs the callback before returning, unlike XNA, which opens
        /// containers asynchronously.
        /// </summary>
        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), displayName);
            Directory.CreateDirectory(folder);
            return new CompletedResult(new StorageContainer(folder), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedResult)result).Value;
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        readonly string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
        }

        public bool FileExists(string file) => File.Exists(Path.Combine(folder, file));

        public Stream OpenFile(string file, FileMode mode, FileAccess access) => File.Open(Path.Combine(folder, file), mode, access);

        public Stream CreateFile(string file) => File.Create(Path.Combine(folder, file));

        public void DeleteFile(string file) => File.Delete(Path.Combine(folder, file));

        /// <summary>
        /// Does nothing in this stub; XNA's Dispose commits the container's changes.
        /// </summary>
        public void Dispose() { }
    }
}
