/*
 * Locking of a named resource, with optional TimeSpan overrides for expiry, wait and retry.
 * CreateLockAsync returns a disposable handle, while the LockAsync overloads pass the handle to a
 * callback, with or without a result.
 */
using System;
using System.Threading.Tasks;

namespace RalreTia.Services.Lock
{
    public interface ILockService : IDisposable, IService
    {
        Task<ILockFacade> CreateLockAsync(string resource, TimeSpan? expiryOverride = null, TimeSpan? waitTime = null, TimeSpan? retryTime = null);
        Task<T> LockAsync<T>(string resource, Func<ILockFacade, Task<T>> callback, Func<string, Task> noLockCallback = null, TimeSpan? timeoutOverride = null, TimeSpan? expiryOverride = null, TimeSpan? waitTime = null, TimeSpan? retryTime = null);
        Task LockAsync(string resource, Func<ILockFacade, Task> callback, Func<string, Task> noLockCallback = null, TimeSpan? timeoutOverride = null, TimeSpan? expiryOverride = null, TimeSpan? waitTime = null, TimeSpan? retryTime = null);
    }
}
