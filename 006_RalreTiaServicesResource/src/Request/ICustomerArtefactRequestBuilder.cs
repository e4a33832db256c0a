using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ICustomerArtefactRequestBuilder: builds requests for the artefacts of one Customer.
	/// </summary>
	public interface ICustomerArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
