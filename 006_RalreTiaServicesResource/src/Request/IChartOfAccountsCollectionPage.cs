using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface IChartOfAccountsCollectionPage.
    /// </summary>
    public interface IChartOfAccountsCollectionPage : ICollectionPage<ChartOfAccounts>
    {
        /// <summary>
        /// Gets the next page <see cref="IChartOfAccountsCollectionRequest"/> instance.
        /// </summary>
        IChartOfAccountsCollectionRequest NextPageRequest { get; }
    }
}
