using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ISupplierArtefactRequestBuilder: builds requests for the artefacts of one Supplier.
	/// </summary>
	public interface ISupplierArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
