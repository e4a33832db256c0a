using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IAccountArtefactRequestBuilder: builds requests for the artefacts of one Account.
	/// </summary>
	public interface IAccountArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
