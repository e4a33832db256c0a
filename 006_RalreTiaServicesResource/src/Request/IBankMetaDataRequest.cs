using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IBankMetaDataRequest: the request for the field metadata of Bank.
	/// </summary>
	public interface IBankMetaDataRequest : IMetaDataRequest<Model.MetaData.Bank>
	{
	}
}
