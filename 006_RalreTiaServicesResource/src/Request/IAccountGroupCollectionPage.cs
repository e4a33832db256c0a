using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface IAccountGroupCollectionPage.
    /// </summary>
    public interface IAccountGroupCollectionPage : ICollectionPage<AccountGroup>
    {
        /// <summary>
        /// Gets the next page <see cref="IAccountGroupCollectionRequest"/> instance.
        /// </summary>
        IAccountGroupCollectionRequest NextPageRequest { get; }
    }
}
