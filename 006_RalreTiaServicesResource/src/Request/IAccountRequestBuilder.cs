using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	using System.Linq.Expressions;

	/// <summary>
	/// The interface IAccountRequestBuilder.
	/// </summary>
	public interface IAccountRequestBuilder
	{
		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <returns>The <see cref="IAccountRequest"/>.</returns>
		IAccountRequest Request();

		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>The <see cref="IAccountRequest"/>.</returns>
		IAccountRequest Request(QueryOptions options);		

		/// <summary>
		/// Gets the related artefacts builder.
		/// </summary>
		IAccountArtefactRequestBuilder Artefacts { get;  }
    }
}
