// Part of the stand-ins in this folder: the asynchronous calls of the guide and of storage, which
// here have nothing to wait for and complete at once.
using System;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework
{
    internal static class Completed
    {
        internal static IAsyncResult With<T>(T value, AsyncCallback callback, object state)
        {
            TaskCompletionSource<T> done = new TaskCompletionSource<T>(state);
            done.SetResult(value);
            if (callback != null)
                callback(done.Task);
            return done.Task;
        }

        internal static T Result<T>(IAsyncResult result)
        {
            return ((Task<T>)result).Result;
        }
    }
}
