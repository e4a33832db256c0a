/*
 * Disposable client with authentication that exposes an entity provider.
 */
using System;

namespace RalreTia.Services.Resource.Core
{
    public interface IEntityClient : IBaseClient, IDisposable
    {
        IEntityProvider Provider
        {
            get;
        }
    }
}
