using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IChartOfAccountsCollectionRequestBuilder.
	/// </summary>
	public interface IChartOfAccountsCollectionRequestBuilder
	{
		/// <summary>
		/// Gets the <see cref="IChartOfAccountsRequestBuilder"/> for the specified chart of accounts.
		/// </summary>
		/// <param name="identifier">The identifier.</param>
		/// <returns>The <see cref="IChartOfAccountsRequestBuilder"/>.</returns>
		IChartOfAccountsRequestBuilder this[string identifier] { get; }

		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <returns>The <see cref="IChartOfAccountsCollectionRequest"/>.</returns>
		IChartOfAccountsCollectionRequest Request();

		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>The <see cref="IChartOfAccountsCollectionRequest"/>.</returns>
		IChartOfAccountsCollectionRequest Request(QueryOptions options);

		/// <summary>
		/// Gets the chart of accounts metadata.
		/// </summary>
		IChartOfAccountsMetaDataRequest MetaData();
    }
}
