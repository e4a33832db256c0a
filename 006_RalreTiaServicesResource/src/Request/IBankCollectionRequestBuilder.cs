using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IBankCollectionRequestBuilder.
	/// </summary>
	public interface IBankCollectionRequestBuilder
	{
		/// <summary>
		/// Gets the <see cref="IBankRequestBuilder"/> for the specified bank.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>The <see cref="IBankRequestBuilder"/>.</returns>
		IBankRequestBuilder this[string id] { get; }

		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <returns>The <see cref="IBankCollectionRequest"/>.</returns>
		IBankCollectionRequest Request();

		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>The <see cref="IBankCollectionRequest"/>.</returns>
		IBankCollectionRequest Request(QueryOptions options);

		/// <summary>
		/// Gets the bank metadata.
		/// </summary>
		IBankMetaDataRequest MetaData();
    }
}
