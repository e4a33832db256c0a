using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ICustomerMetaDataRequest: the request for the field metadata of Customer.
	/// </summary>
	public interface ICustomerMetaDataRequest : IMetaDataRequest<Model.MetaData.Customer>
	{
	}
}
