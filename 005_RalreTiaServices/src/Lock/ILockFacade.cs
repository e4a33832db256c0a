/*
 * Disposable handle that reports whether the lock was obtained and its identifier.
 */
using System;

namespace RalreTia.Services.Lock
{
    public interface ILockFacade : IDisposable
    {
        #region Properties

            bool IsAcquired
            {
                get;
            }

            string LockId
            {
                get;
            }
         #endregion
    }
}
