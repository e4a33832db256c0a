using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IProjectMetaDataRequest: the request for the field metadata of Project.
	/// </summary>
	public interface IProjectMetaDataRequest : IMetaDataRequest<Model.MetaData.Project>
	{
	}
}
