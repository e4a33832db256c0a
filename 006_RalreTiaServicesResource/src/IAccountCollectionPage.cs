using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource
{
    /// <summary>
    /// The interface IAccountCollectionPage.
    /// </summary>
    public interface IAccountCollectionPage : ICollectionPage<Account>
    {
        /// <summary>
        /// Gets the next page <see cref="IAccountCollectionRequest"/> instance.
        /// </summary>
        IAccountCollectionRequest NextPageRequest { get; }
    }
}
