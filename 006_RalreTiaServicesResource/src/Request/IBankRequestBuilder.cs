using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	using System.Linq.Expressions;

	/// <summary>
	/// The interface IBankRequestBuilder.
	/// </summary>
	public interface IBankRequestBuilder
	{
		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <returns>The <see cref="IBankRequest"/>.</returns>
		IBankRequest Request();

		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>The <see cref="IBankRequest"/>.</returns>
		IBankRequest Request(QueryOptions options);		

		/// <summary>
		/// Gets the related artefacts builder.
		/// </summary>
		IBankArtefactRequestBuilder Artefacts { get;  }
    }
}
