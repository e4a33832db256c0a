using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ISettingMetaDataRequest: the request for the field metadata of Setting.
	/// </summary>
	public interface ISettingMetaDataRequest : IMetaDataRequest<Model.MetaData.Setting>
	{
	}
}
