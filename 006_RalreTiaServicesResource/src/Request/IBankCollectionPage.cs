using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface IBankCollectionPage.
    /// </summary>
    public interface IBankCollectionPage : ICollectionPage<Bank>
    {
        /// <summary>
        /// Gets the next page <see cref="IBankCollectionRequest"/> instance.
        /// </summary>
        IBankCollectionRequest NextPageRequest { get; }
    }
}
