using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ISupplierMetaDataRequest: the request for the field metadata of Supplier.
	/// </summary>
	public interface ISupplierMetaDataRequest : IMetaDataRequest<Model.MetaData.Supplier>
	{
	}
}
