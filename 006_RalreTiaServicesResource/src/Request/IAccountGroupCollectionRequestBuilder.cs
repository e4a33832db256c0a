using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IAccountGroupCollectionRequestBuilder.
	/// </summary>
	public interface IAccountGroupCollectionRequestBuilder
	{
		/// <summary>
		/// Gets the <see cref="IAccountGroupRequestBuilder"/> for the specified account group.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>The <see cref="IAccountGroupRequestBuilder"/>.</returns>
		IAccountGroupRequestBuilder this[string id] { get; }

		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <returns>The <see cref="IAccountGroupCollectionRequest"/>.</returns>
		IAccountGroupCollectionRequest Request();

		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>The <see cref="IAccountGroupCollectionRequest"/>.</returns>
		IAccountGroupCollectionRequest Request(QueryOptions options);

		/// <summary>
		/// Gets the account group metadata.
		/// </summary>
		IAccountGroupMetaDataRequest MetaData();
    }
}
