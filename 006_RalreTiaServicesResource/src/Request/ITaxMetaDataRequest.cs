using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ITaxMetaDataRequest: the request for the field metadata of Tax.
	/// </summary>
	public interface ITaxMetaDataRequest : IMetaDataRequest<Model.MetaData.Tax>
	{
	}
}
