using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ITransactionArtefactRequestBuilder: builds requests for the artefacts of one Transaction.
	/// </summary>
	public interface ITransactionArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
