using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface INoteArtefactRequestBuilder: builds requests for the artefacts of one Note.
	/// </summary>
	public interface INoteArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
