using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IAccountMetaDataRequest: the request for the field metadata of Account.
	/// </summary>
	public interface IAccountMetaDataRequest : IMetaDataRequest<Model.MetaData.Account>
	{
	}
}
