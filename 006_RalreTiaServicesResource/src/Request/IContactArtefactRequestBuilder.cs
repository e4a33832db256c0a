using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IContactArtefactRequestBuilder: builds requests for the artefacts of one Contact.
	/// </summary>
	public interface IContactArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
