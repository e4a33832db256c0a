using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface INoteMetaDataRequest: the request for the field metadata of Note.
	/// </summary>
	public interface INoteMetaDataRequest : IMetaDataRequest<Model.MetaData.Note>
	{
	}
}
