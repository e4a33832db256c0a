using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IDivisionMetaDataRequest: the request for the field metadata of Division.
	/// </summary>
	public interface IDivisionMetaDataRequest : IMetaDataRequest<Model.MetaData.Division>
	{
	}
}
