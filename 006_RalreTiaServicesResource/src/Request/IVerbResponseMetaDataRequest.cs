using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IVerbResponseMetaDataRequest: the request for the field metadata of VerbResponse.
	/// </summary>
	public interface IVerbResponseMetaDataRequest : IMetaDataRequest<Model.MetaData.VerbResponse>
	{
	}
}
