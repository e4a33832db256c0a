/*
 * Disposable client with authentication that exposes a metadata provider.
 */
using System;
namespace RalreTia.Services.Resource.Core
{
    public interface IMetaDataClient : IBaseClient, IDisposable
    {
        IMetaDataProvider Provider
        {
            get;
        }
    }
}
