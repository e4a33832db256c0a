using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IAccountGroupMetaDataRequest: the request for the field metadata of AccountGroup.
	/// </summary>
	public interface IAccountGroupMetaDataRequest : IMetaDataRequest<Model.MetaData.AccountGroup>
	{
	}
}
