using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ICostMetaDataRequest: the request for the field metadata of Cost.
	/// </summary>
	public interface ICostMetaDataRequest : IMetaDataRequest<Model.MetaData.Cost>
	{
	}
}
