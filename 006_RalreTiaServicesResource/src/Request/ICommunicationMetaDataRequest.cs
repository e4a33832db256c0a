using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ICommunicationMetaDataRequest: the request for the field metadata of Communication.
	/// </summary>
	public interface ICommunicationMetaDataRequest : IMetaDataRequest<Model.MetaData.Communication>
	{
	}
}
