using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IVerbResponseArtefactRequestBuilder: builds requests for the artefacts of one VerbResponse.
	/// </summary>
	public interface IVerbResponseArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
