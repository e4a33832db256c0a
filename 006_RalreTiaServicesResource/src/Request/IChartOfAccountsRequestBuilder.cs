using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	using System.Linq.Expressions;

	/// <summary>
	/// The interface IChartOfAccountsRequestBuilder.
	/// </summary>
	public interface IChartOfAccountsRequestBuilder
	{
		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <returns>The <see cref="IChartOfAccountsRequest"/>.</returns>
		IChartOfAccountsRequest Request();

		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>The <see cref="IChartOfAccountsRequest"/>.</returns>
		IChartOfAccountsRequest Request(QueryOptions options);		

		/// <summary>
		/// Gets the related artefacts builder.
		/// </summary>
		IChartOfAccountsArtefactRequestBuilder Artefacts { get;  }
    }
}
