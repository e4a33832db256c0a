using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IVerbRequestMetaDataRequest: the request for the field metadata of VerbRequest.
	/// </summary>
	public interface IVerbRequestMetaDataRequest : IMetaDataRequest<Model.MetaData.VerbRequest>
	{
	}
}
