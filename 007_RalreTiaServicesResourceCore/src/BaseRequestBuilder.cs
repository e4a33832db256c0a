using System;

namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// Base of the request builders: holds the client the built requests run through.
    /// </summary>
    public abstract class BaseRequestBuilder
    {
        public BaseRequestBuilder(IBaseClient client)
        {
            Client = client ?? throw new ArgumentNullException(nameof(client));
        }

        protected IBaseClient Client { get; private set; }
    }
}
