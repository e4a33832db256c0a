using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IContactMetaDataRequest: the request for the field metadata of Contact.
	/// </summary>
	public interface IContactMetaDataRequest : IMetaDataRequest<Model.MetaData.Contact>
	{
	}
}
