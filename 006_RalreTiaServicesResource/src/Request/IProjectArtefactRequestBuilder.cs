using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IProjectArtefactRequestBuilder: builds requests for the artefacts of one Project.
	/// </summary>
	public interface IProjectArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
