using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ICostArtefactRequestBuilder: builds requests for the artefacts of one Cost.
	/// </summary>
	public interface ICostArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
