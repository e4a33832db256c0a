using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ITaxArtefactRequestBuilder: builds requests for the artefacts of one Tax.
	/// </summary>
	public interface ITaxArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
