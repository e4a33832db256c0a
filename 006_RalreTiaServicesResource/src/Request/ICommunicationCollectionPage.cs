using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface ICommunicationCollectionPage.
    /// </summary>
    public interface ICommunicationCollectionPage : ICollectionPage<Communication>
    {
        /// <summary>
        /// Gets the next page <see cref="ICommunicationCollectionRequest"/> instance.
        /// </summary>
        ICommunicationCollectionRequest NextPageRequest { get; }
    }
}
