using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ICommunicationArtefactRequestBuilder: builds requests for the artefacts of one Communication.
	/// </summary>
	public interface ICommunicationArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
