using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IVerbRequestArtefactRequestBuilder: builds requests for the artefacts of one VerbRequest.
	/// </summary>
	public interface IVerbRequestArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
