using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IBankArtefactRequestBuilder: builds requests for the artefacts of one Bank.
	/// </summary>
	public interface IBankArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
