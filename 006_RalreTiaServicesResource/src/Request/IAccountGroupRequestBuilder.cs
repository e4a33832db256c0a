using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	using System.Linq.Expressions;

	/// <summary>
	/// The interface IAccountGroupRequestBuilder.
	/// </summary>
	public interface IAccountGroupRequestBuilder
	{
		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <returns>The <see cref="IAccountGroupRequest"/>.</returns>
		IAccountGroupRequest Request();

		/// <summary>
		/// Builds the request.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>The <see cref="IAccountGroupRequest"/>.</returns>
		IAccountGroupRequest Request(QueryOptions options);		

		/// <summary>
		/// Gets the related artefacts builder.
		/// </summary>
		IAccountGroupRequestArtefactBuilder Artefacts { get;  }
    }
}
