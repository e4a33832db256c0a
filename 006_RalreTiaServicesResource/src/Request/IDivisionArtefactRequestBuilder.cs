using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IDivisionArtefactRequestBuilder: builds requests for the artefacts of one Division.
	/// </summary>
	public interface IDivisionArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
