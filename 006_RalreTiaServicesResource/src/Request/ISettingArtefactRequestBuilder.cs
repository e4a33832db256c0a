using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ISettingArtefactRequestBuilder: builds requests for the artefacts of one Setting.
	/// </summary>
	public interface ISettingArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
