using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IAccountCollectionRequestBuilder.
	/// </summary>
	public interface IAccountCollectionRequestBuilder
	{
		/// <summary>
		/// Gets the <see cref="IAccountRequestBuilder"/> for the specified account.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>The <see cref="IAccountRequestBuilder"/>.</returns>
		IAccountRequestBuilder this[string id] { get; }

		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <returns>The <see cref="IAccountCollectionRequest"/>.</returns>
		IAccountCollectionRequest Request();

		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>The <see cref="IAccountCollectionRequest"/>.</returns>
		IAccountCollectionRequest Request(QueryOptions options);

		/// <summary>
		/// Gets the account metadata.
		/// </summary>
		IAccountMetaDataRequest MetaData();
    }
}
